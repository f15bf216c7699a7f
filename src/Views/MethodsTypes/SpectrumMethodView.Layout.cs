/*
 * Builds this view's visual tree in code: a scrolling column of data-bound details fills a
 * RelativeLayout, and a red floating button is pinned near its bottom-right corner.
 * InitializeComponent assembles everything and finally sets Content, using CreateHeader and
 * AddDetail for the repeated pieces. AddDetail reads colors and a converter from the application's
 * resources, so those keys must exist before the view is built. Every binding path resolves
 * against the BindingContext the view receives.
 */
using System;
using System.Collections.Generic;

using SuaveControls.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views.MethodsTypes
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class SpectrumMethodView : ContentView
	{
		private FloatingActionButton FAB;

		private void InitializeComponent ()
		{
			// Offsets pull the button back from the parent's right and bottom edges: 70 units on
			// iOS, 100 on Android.
			var xConstant = new OnPlatform<double> { iOS = -70d, Android = -100d };
			var yConstant = new OnPlatform<double> { iOS = -70d, Android = -100d };

			var layout = new RelativeLayout ();
			layout.Resources = new ResourceDictionary ();
			layout.Resources.Add ("XConstant", xConstant);
			layout.Resources.Add ("YConstant", yConstant);

			var content = new StackLayout { Margin = new Thickness (20, 20, 20, 0) };

			var accessory = new StackLayout ();
			// The whole accessory section, header included, is hidden when IsAccessoryAvailable is
			// false.
			accessory.SetBinding (IsVisibleProperty, "IsAccessoryAvailable");
			accessory.Children.Add (CreateHeader ("Accessory"));
			AddDetail (accessory, "Accessory.AccessoryType", "Accessory Type");
			AddDetail (accessory, "Accessory.CellChangerProperties.ManualCuvetteSelected", "Manual Cuvette Selected");
			AddDetail (accessory, "Accessory.CellChangerProperties.DwellTime", "Dwell Time");
			AddDetail (accessory, "Accessory.CellChangerProperties.ManualOperation", "Manual Operation");
			AddDetail (accessory, "Accessory.MaxCuvettes", "Max Cuvettes");
			// Only the first turret is shown.
			AddDetail (accessory, "Accessory.Turrets[0].CycleCount", "Turrets CycleCount");
			AddDetail (accessory, "Accessory.Turrets[0].CuvetteStates", "Turrets Cuvette States");
			content.Children.Add (accessory);

			content.Children.Add (CreateHeader ("Parameters"));
			AddDetail (content, "Interval", "Interval");
			AddDetail (content, "ParameterMeasurementMode", "Measurement Mode");
			AddDetail (content, "StartWaveLength", "Start Wavelength");
			AddDetail (content, "EndWaveLength", "End Wavelength");

			var scroll = new ScrollView { Content = content };
			RelativeLayout.SetWidthConstraint (scroll, Constraint.RelativeToParent (parent => parent.Width));
			RelativeLayout.SetHeightConstraint (scroll, Constraint.RelativeToParent (parent => parent.Height));
			((ICollection<View>)layout.Children).Add (scroll);

			// Converting OnPlatform to double picks the running platform's value once, so the
			// constraint lambdas capture plain numbers.
			double xOffset = xConstant;
			double yOffset = yConstant;

			FAB = new FloatingActionButton {
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Image = "ic_delete"
			};
			FAB.SetBinding (IsVisibleProperty, "FabVisible");
			// For example, on Android with a parent 400 wide, X is 300, leaving the button's left
			// edge 100 units from the right edge.
			RelativeLayout.SetXConstraint (FAB, Constraint.RelativeToParent (parent => parent.Width + xOffset));
			RelativeLayout.SetYConstraint (FAB, Constraint.RelativeToParent (parent => parent.Height + yOffset));
			FAB.Clicked += Handle_Clicked;
			FAB.SetValue (FloatingActionButton.ButtonColorProperty, Color.Red);
			((ICollection<View>)layout.Children).Add (FAB);

			Content = layout;
		}

		static Label CreateHeader (string text)
		{
			return new Label {
				Text = text,
				FontAttributes = FontAttributes.Bold,
				FontSize = 22,
				TextColor = Color.Black
			};
		}

		/// <summary>
		/// Appends three views per detail, in this order: the bound value, its caption, then a
		/// 1-unit silver separator.
		/// </summary>
		static void AddDetail (StackLayout parent, string path, string caption)
		{
			// An indexer lookup fails if PrimaryColor, NullToNAConverter or TextGreyActive is
			// missing from the application's resources.
			var resources = Application.Current.Resources;

			var value = new Label {
				FontSize = 22,
				TextColor = (Color)resources ["PrimaryColor"]
			};
			value.SetBinding (Label.TextProperty, new Binding (path, converter: (IValueConverter)resources ["NullToNAConverter"]));
			parent.Children.Add (value);

			parent.Children.Add (new Label {
				FontSize = 16,
				Text = caption,
				TextColor = (Color)resources ["TextGreyActive"]
			});

			parent.Children.Add (new BoxView {
				Color = Color.Silver,
				HeightRequest = 1,
				Margin = new Thickness (0, 10, 0, 10)
			});
		}
	}
}

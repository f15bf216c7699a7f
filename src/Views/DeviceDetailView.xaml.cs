/*
 * Code-behind for a page without a navigation bar that hands taps on the back element and finished
 * text in the device entry to commands of the DeviceDetailViewModel held in BindingContext, and
 * gives that view model to the carousel whenever the binding context changes.
 */
using Melvavel.Models;
using Melvavel.Renderers;
using Melvavel.ViewModels;
using System;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;


namespace Melvavel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeviceDetailView : ContentPage
	{
		/// <summary>
		/// Null when BindingContext is not a DeviceDetailViewModel.
		/// </summary>
		private DeviceDetailViewModel ViewModel => BindingContext as DeviceDetailViewModel;
		public DeviceDetailView ()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
            _back.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ViewModel.GoBackCommand.Execute();
                }),
                NumberOfTapsRequired = 1
            });
            SelectedDeviceEntry.Completed += SelectedDeviceEntryCompleted;
		}


        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Unlike ViewModel, this is a direct cast, so a context of another type throws here.
            Carousel.BindableBase = (DeviceDetailViewModel)this.BindingContext;
            // Called after BindableBase is set, so the carousel works from the new view model.
            Carousel.ItemsSourceChanged();
        }

        private void SelectedDeviceEntryCompleted(object sender, EventArgs e)
        {
            var entry = (Entry)sender;
            // Completed fires when the user finishes editing; the entry's text is the command
            // parameter.
            ViewModel.UpdateDeviceIDCommand.Execute(entry.Text);
        }
		
	}
}

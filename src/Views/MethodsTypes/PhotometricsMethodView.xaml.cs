/*
 * Xamarin.Forms view for a photometrics method that sizes its floating button per platform and
 * routes clicks to the bound view model's delete command.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Melvavel.ViewModels;

namespace Melvavel.Views.MethodsTypes
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PhotometricsMethodView : ContentView
	{
        /// <summary>
        /// Yields null when BindingContext is another type.
        /// </summary>
        MethodDetailsViewModel ViewModel => BindingContext as MethodDetailsViewModel;

        public PhotometricsMethodView()
		{
			InitializeComponent();
            // iOS gets 60x60; other platforms 80 wide by 90 tall.
            FAB.HeightRequest = Device.RuntimePlatform == Device.iOS ? 60 : 90;
            FAB.WidthRequest = Device.RuntimePlatform == Device.iOS ? 60 : 80;
        }

        void Handle_Clicked(object sender, EventArgs e)
        {
            ViewModel.DeleteMethodCommand.Execute();
        }
    }
}

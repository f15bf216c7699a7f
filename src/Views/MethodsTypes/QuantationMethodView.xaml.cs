/*
 * Sizes the floating button for the platform at construction, then hands its clicks to the delete
 * command of the MethodDetailsViewModel found in the binding context.
 */
using System;
using System.Net.Http;
using Prism.Navigation;
using Plugin.Connectivity;
using Melvavel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Melvavel.Models;
using Syncfusion.SfChart.XForms;
using Acr.UserDialogs;

namespace Melvavel.Views.MethodsTypes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuantationMethodView : ContentView
    {
        /// <summary>
        /// Re-read on every access, so it follows the current binding context; it is null when that
        /// context is another type.
        /// </summary>
        private Melvavel.ViewModels.MethodDetailsViewModel ViewModel => BindingContext as MethodDetailsViewModel;

        public QuantationMethodView()
        {
            // Must run before FAB is used, because it builds the named XAML elements.
            InitializeComponent();

            // Only iOS gets the smaller 60x60 size; every other platform gets 80 wide by 90
            // high.
            FAB.HeightRequest = Device.RuntimePlatform == Device.iOS ? 60 : 90;
            FAB.WidthRequest = Device.RuntimePlatform == Device.iOS ? 60 : 80;
        }

        private void Handle_Clicked(object sender, EventArgs e)
        {
            // Deletion itself lives in the view model; this handler only forwards the click.
            ViewModel.DeleteMethodCommand.Execute();
        }
    }
}

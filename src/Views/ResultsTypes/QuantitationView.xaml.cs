/*
 * Code-behind for a compiled XAML view that sizes its FAB element per platform and routes clicks
 * to the bound view model's delete command.
 */
using System;
using Melvavel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views.ResultsTypes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuantitationView : ContentView
    {
        /// <summary>
        /// Yields null whenever BindingContext is not a ResultDetailsViewModel.
        /// </summary>
        private ResultDetailsViewModel ViewModel => BindingContext as ResultDetailsViewModel;
        public QuantitationView()
        {
            InitializeComponent();
            // iOS gets 60 by 60; every other platform gets 90 tall by 80 wide.
            FAB.HeightRequest = Device.RuntimePlatform == Device.iOS ? 60 : 90;
            FAB.WidthRequest = Device.RuntimePlatform == Device.iOS ? 60 : 80;
        }

        private void Handle_Clicked(object sender, EventArgs e)
        {
            ViewModel.DeleteResultCommand.Execute();
        }
    }
}

/*
 * Code-behind for a results view that sizes its floating action button per platform and routes
 * Handle_Clicked to the bound view model's delete-result command.
 */
using Melvavel.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views.ResultsTypes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiWaveView : ContentView
    {
        /// <summary>
        /// Yields null when BindingContext is unset or of another type.
        /// </summary>
        ResultDetailsViewModel ViewModel => BindingContext as ResultDetailsViewModel;

        public MultiWaveView()
        {
            InitializeComponent();

            //FAB
            FAB.HeightRequest = Device.RuntimePlatform == Device.iOS ? 60 : 90;
            FAB.WidthRequest = Device.RuntimePlatform == Device.iOS ? 60 : 80;
        }

        void Handle_Clicked(object sender, EventArgs e)
        {
            // A null ViewModel makes this line throw, so a ResultDetailsViewModel must be bound
            // before the click.
            ViewModel.DeleteResultCommand.Execute();
        }
    }
}

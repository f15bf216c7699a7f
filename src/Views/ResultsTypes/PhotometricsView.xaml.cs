/*
 * Sizes its floating button per platform after the XAML loads, and on click runs the delete-result
 * command of its bound results view model.
 */
using Xamarin.Forms;

namespace Melvavel.Views.ResultsTypes
{
    public partial class PhotometricsView : ContentView
    {
        private ViewModels.ResultDetailsViewModel ViewModel => BindingContext as ViewModels.ResultDetailsViewModel;

        public PhotometricsView()
        {
            InitializeComponent();

            // iOS gets a 60 by 60 button; other platforms get 80 wide by 90 tall.
            FAB.HeightRequest = Device.RuntimePlatform == Device.iOS ? 60 : 90;
            FAB.WidthRequest = Device.RuntimePlatform == Device.iOS ? 60 : 80;
        }

        void Handle_Clicked(object sender, System.EventArgs e)
        {
            ViewModel.DeleteResultCommand.Execute();
        }
    }
}

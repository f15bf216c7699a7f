using Xamarin.Forms;

namespace Melvavel.Views.MethodsTypes
{
    public partial class ConcentrationMethodView : ContentView
    {
        /// <summary>
        /// Null when the binding context is not a MethodDetailsViewModel, so the click handler
        /// would then throw.
        /// </summary>
        private ViewModels.MethodDetailsViewModel ViewModel => BindingContext as ViewModels.MethodDetailsViewModel;

        public ConcentrationMethodView()
        {
            InitializeComponent();
            // Any platform other than iOS, including Android, gets the larger 90 by 80 button;
            // only iOS gets 60 by 60.
            FAB.HeightRequest = Device.RuntimePlatform == Device.iOS ? 60 : 90;
            FAB.WidthRequest = Device.RuntimePlatform == Device.iOS ? 60 : 80;
        }

        void Handle_Clicked(object sender, System.EventArgs e)
        {
            ViewModel.DeleteMethodCommand.Execute();
        }
    }
}

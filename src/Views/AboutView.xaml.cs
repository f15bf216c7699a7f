/*
 * Sets up a page that hides its navigation bar, opens the side menu on a single tap of the menu
 * element, and picks a background color by platform.
 */
using Melvavel.ViewModels;
using Xamarin.Forms;

namespace Melvavel.Views
{
    public partial class AboutView : ContentPage
    {
        /// <summary>
        /// Null whenever BindingContext is not an AboutViewModel.
        /// </summary>
        AboutViewModel ViewModel => BindingContext as AboutViewModel;
        public AboutView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            menu.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    MasterDetial.Menu.IsPresented = true;
                }),
                NumberOfTapsRequired = 1
            });


            // Runs after InitializeComponent, which sets Content; iOS gets a light grey, other
            // platforms white.
            Content.BackgroundColor = Device.RuntimePlatform == Device.iOS ? Color.FromHex("#f7f8f9") : Color.White;

        }
    }
}

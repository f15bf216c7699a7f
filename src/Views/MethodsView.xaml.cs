/*
 * Code-behind for a page with a selectable list. The constructor sizes a busy indicator by
 * platform and makes a hamburger tap open a menu. The selection handlers clear the list's
 * highlight and pass the chosen Method to the view model's command.
 */
using Melvavel.Models;
using Melvavel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MethodsView : ContentPage
    {
        /// <summary>
        /// This is null unless BindingContext is a MethodsViewModel, which Handle_ItemSelected
        /// relies on.
        /// </summary>
        MethodsViewModel ViewModel => BindingContext as MethodsViewModel;
        protected override void OnAppearing()
        {
            // Clearing the selection lets the same item be picked again, since ItemSelected fires
            // only when the selection changes.
            MethodsList.SelectedItem = null;
        }
        public MethodsView()
        {
            InitializeComponent();
            Padding = new Thickness(0, 35, 0, 0);
            NavigationPage.SetHasNavigationBar(this, false);

            // iOS gets a 150-unit box and other platforms get 75.
            busyindicator.ViewBoxWidth = Device.RuntimePlatform == Device.iOS ? 150 : 75;
            busyindicator.ViewBoxHeight = Device.RuntimePlatform == Device.iOS ? 150 : 75;
            busyindicator.BackgroundColor = Color.Transparent;

            hamburger.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    MasterDetial.Menu.IsPresented = true;
                }),
                NumberOfTapsRequired = 1
            });
        }
        private void MethodSelected(object sender, SelectedItemChangedEventArgs e)
        {
            MethodsList.SelectedItem = null;
        }

        private void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Resetting SelectedItem to null raises the event again with a null item, which this
            // check skips.
            if (e.SelectedItem != null)
            {
                ViewModel.MethodClickedCommand.Execute((Method)e.SelectedItem);
            }
        }
    }
}

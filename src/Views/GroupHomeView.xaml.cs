/*
 * Code-behind for a page listing device groups: the constructor sizes the busy indicator per
 * platform and makes a tap on the menu element open the side menu, each appearance clears the
 * selection and refreshes through the view model, and a selected group string goes to the view
 * model's click command.
 */
using Melvavel.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupHomeView : ContentPage
    {
        /// <summary>
        /// Yields null when BindingContext is not a GroupHomeViewModel, so OnAppearing would then
        /// throw.
        /// </summary>
        GroupHomeViewModel ViewModel => BindingContext as GroupHomeViewModel;

        public GroupHomeView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            busyindicator.ViewBoxWidth = Device.RuntimePlatform == Device.iOS ? 150 : 75;
            busyindicator.ViewBoxHeight = Device.RuntimePlatform == Device.iOS ? 150 : 75;
            busyindicator.BackgroundColor = Color.Transparent;
            menu.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => { MasterDetial.Menu.IsPresented = true; }), NumberOfTapsRequired = 1 });
            Content.BackgroundColor = Device.RuntimePlatform == Device.iOS ? Color.FromHex("#f7f8f9") : Color.White;
        }

        protected override void OnAppearing()
        {
            // Clearing the selection lets the same group be picked again after returning, since
            // ItemSelected fires only when the selection changes.
            GroupList.SelectedItem = null;
            ViewModel.DoRefreshCommand.Execute();
        }

        void DevicesList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem != null)
                {
                    // The cast expects string items; an exception from the cast or the command is
                    // caught and ignored below.
                    ViewModel.DeviceGroupClickedCommand.Execute((string)e.SelectedItem);
                }
            }
            catch (Exception)
            {

            }

        }
    }
}

/*
 * Code-behind for a device-list home page that passes user actions to the HomeViewModel found in
 * BindingContext. The constructor sets iOS or other-platform sizes and colours, and hooks up the
 * filter picker and the menu tap. OnAppearing clears the list selection before refreshing, and
 * filter or item selections run view-model commands.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using iOS = Xamarin.Forms.PlatformConfiguration.iOS;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Picker = Xamarin.Forms.Picker;
using Xamarin.Forms.Xaml;

using Melvavel.Models;
using Melvavel.ViewModels;

namespace Melvavel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView
    {
        /// <summary>
        /// Casts BindingContext on every access and gives null when it is not a HomeViewModel.
        /// </summary>
        private HomeViewModel ViewModel => BindingContext as HomeViewModel;

        public HomeView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            busyindicator.ViewBoxWidth = Device.RuntimePlatform == Device.iOS ? 150 : 75;
            busyindicator.ViewBoxHeight = Device.RuntimePlatform == Device.iOS ? 150 : 75;
            busyindicator.BackgroundColor = Color.Transparent;

            if (Device.RuntimePlatform == Device.iOS)
            {
                // With WhenFinished, iOS reports a selection only after the picker closes, so
                // filtering runs once rather than while scrolling.
                FilterPicker.On<iOS>().SetUpdateMode(UpdateMode.WhenFinished);
            }

            // A single tap opens the flyout menu by setting IsPresented.
            menu.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { MasterDetial.Menu.IsPresented = true; }), NumberOfTapsRequired = 1 });
            Content.BackgroundColor = Device.RuntimePlatform == Device.iOS
                ? Color.FromHex("#f7f8f9")
                : Color.White;

            FilterPicker.SelectedIndexChanged += FilterPickerSelectedIndexChanged;
        }

        protected override void OnAppearing()
        {
            // ItemSelected fires only on a change, so clearing here lets the same device be tapped
            // again.
            DevicesList.SelectedItem = null;
            ViewModel.DoRefreshCommand.Execute();
        }

        void FilterPickerSelectedIndexChanged(object sender, System.EventArgs e)
        {
            var p = sender as Picker;
            // SelectedIndex is -1 when no filter is selected.
            ViewModel.DoFilterDeviceListCommand.Execute(p.SelectedIndex);
        }

        void DevicesList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing the selection raises ItemSelected with null, and this check ignores it.
                if (e.SelectedItem != null)
                {
                    ViewModel.DeviceClickedCommand.Execute(e.SelectedItem as MelvavelDevice);
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}

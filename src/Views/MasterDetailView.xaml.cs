/*
 * Runs the side menu of a Prism master-detail page, where each of seven tappable menu items
 * highlights itself and then triggers a matching view-model command. The chosen item's index, 0 to
 * 6, is kept in SettingsPlugin under "SelectedTabIndex". The constructor reads it back to restore
 * the highlight, and every highlight method writes it again. On each tap, one of the seven
 * TabSelected methods repaints the menu first, and only then does the command run on the
 * MasterDetailViewModel taken from BindingContext.
 */
using Melvavel.Helpers;
using Melvavel.ViewModels;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views
{
    public partial class MasterDetailView : MasterDetailPage, Prism.Navigation.IMasterDetailPageOptions
    {
        /// <summary>
        /// Null whenever BindingContext is not a MasterDetailViewModel, so a binding context of
        /// that type must be set before any menu item is tapped, or the tap handlers below throw on
        /// the command call.
        /// </summary>
        private MasterDetailViewModel ViewModel => BindingContext as MasterDetailViewModel;


        /// <summary>
        /// Restores the previous highlight from settings before wiring the taps, so the menu shows
        /// the last choice as soon as the page is built.
        /// </summary>
        public MasterDetailView()
        {
            // Must come before everything else here, because the named menu elements used below
            // (Results, Devices and the rest) are created by the XAML load.
            InitializeComponent();
            IsPresented = false;
            // SplitOnLandscape shows the menu beside the detail in landscape, but as a sliding
            // flyout in portrait, so the IsPresented value above only applies when it is a flyout.
            MasterBehavior = MasterBehavior.SplitOnLandscape;
            MasterDetial.Menu = this;
            NavigationPage.SetHasNavigationBar(this, false);
            // The default of 0 means a first run highlights Devices. Each case calls a method that
            // stores the same index again, so reading 3 highlights Results and writes 3 back
            // unchanged.
            switch (SettingsPlugin.Instance.GetValueOrDefault("SelectedTabIndex", 0))
            {
                case 0:
                    DevicesTabSelected();
                    break;
                case 1:
                    GroupDevicesTabSelected();
                    break;
                case 2:
                    MethodsTabSelected();
                    break;
                case 3:
                    ResultsTabSelected();
                    break;
                case 4:
                    UsersTabSelected();
                    break;
                case 5:
                    AboutTabSelected();
                    break;
                case 6:
                    LogoutTabSelected();
                    break;
                // A stored value outside 0 to 6 matches no case, so no item is highlighted and the
                // stored value stays as it was until the next tap.
                default:
                    break;
            }

            // Each recognizer below follows the same order: highlight and persist the index, then
            // execute the view-model command. The highlight is therefore saved even if the command
            // itself fails.
            Results.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    ResultsTabSelected();
                    ViewModel.GoToResultsCommand.Execute();
                }),
                NumberOfTapsRequired = 1
            });

            Devices.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    DevicesTabSelected();
                    ViewModel.GoToDevicesCommand.Execute();
                }),
                NumberOfTapsRequired = 1
            });

            GroupDevices.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    GroupDevicesTabSelected();
                    ViewModel.GoToGroupDevicesCommand.Execute();
                }),
                NumberOfTapsRequired = 1
            });

            Methods.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    MethodsTabSelected();
                    ViewModel.GoToMethodsCommand.Execute();
                }),
                NumberOfTapsRequired = 1
            });

            Users.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    UsersTabSelected();
                    ViewModel.GoToUsersCommand.Execute();
                }),
                NumberOfTapsRequired = 1
            });

            About.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    AboutTabSelected();
                    ViewModel.GoToAboutCommand.Execute();
                }),
                NumberOfTapsRequired = 1
            });


            // Unlike the other items, this one runs LogoutCommand rather than a GoTo command.
            Logout.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    LogoutTabSelected();
                    // Logout also goes through the index store, but DoLogout then removes the
                    // saved value, so the next sign-in highlights Devices again.
                    ViewModel.LogoutCommand.Execute();
                }),
                NumberOfTapsRequired = 1
            });
        }

        /// <summary>
        /// Persists index 0 and repaints the menu. The other six items are cleared to transparent
        /// so that exactly one item carries the accent, whatever was highlighted before.
        /// </summary>
        private void DevicesTabSelected()
        {
            SettingsPlugin.Instance.AddOrUpdateValue("SelectedTabIndex", 0);
            Users.BackgroundColor = Color.Transparent;
            Logout.BackgroundColor = Color.Transparent;
            Methods.BackgroundColor = Color.Transparent;
            Results.BackgroundColor = Color.Transparent;
            GroupDevices.BackgroundColor = Color.Transparent;
            About.BackgroundColor = Color.Transparent;
            // The PrimaryColor resource must exist in the application resources and hold a Color;
            // otherwise the lookup or the cast throws, and the index has already been saved.
            Devices.BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"];
        }


        /// <summary>
        /// Same pattern as DevicesTabSelected, with index 1 and GroupDevices as the accented item.
        /// </summary>
        private void GroupDevicesTabSelected()
        {
            SettingsPlugin.Instance.AddOrUpdateValue("SelectedTabIndex", 1);
            Users.BackgroundColor = Color.Transparent;
            Logout.BackgroundColor = Color.Transparent;
            Methods.BackgroundColor = Color.Transparent;
            Results.BackgroundColor = Color.Transparent;
            Devices.BackgroundColor = Color.Transparent;
            About.BackgroundColor = Color.Transparent;
            GroupDevices.BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"];
        }

        /// <summary>
        /// Same pattern with index 2 and Methods accented. The stored index must stay equal to the
        /// matching case in the constructor's switch.
        /// </summary>
        private void MethodsTabSelected()
        {
            SettingsPlugin.Instance.AddOrUpdateValue("SelectedTabIndex", 2);
            Devices.BackgroundColor = Color.Transparent;
            Logout.BackgroundColor = Color.Transparent;
            Users.BackgroundColor = Color.Transparent;
            Results.BackgroundColor = Color.Transparent;
            GroupDevices.BackgroundColor = Color.Transparent;
            About.BackgroundColor = Color.Transparent;
            Methods.BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"];
        }
        /// <summary>
        /// Same pattern with index 3 and Results accented. Tapping Results both calls this method
        /// and runs GoToResultsCommand.
        /// </summary>
        private void ResultsTabSelected()
        {
            SettingsPlugin.Instance.AddOrUpdateValue("SelectedTabIndex", 3);
            Devices.BackgroundColor = Color.Transparent;
            Logout.BackgroundColor = Color.Transparent;
            Methods.BackgroundColor = Color.Transparent;
            Users.BackgroundColor = Color.Transparent;
            GroupDevices.BackgroundColor = Color.Transparent;
            About.BackgroundColor = Color.Transparent;
            Results.BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"];
        }

        /// <summary>
        /// Same pattern with index 4 and Users accented.
        /// </summary>
        private void UsersTabSelected()
        {
            SettingsPlugin.Instance.AddOrUpdateValue("SelectedTabIndex", 4);
            Devices.BackgroundColor = Color.Transparent;
            Logout.BackgroundColor = Color.Transparent;
            Methods.BackgroundColor = Color.Transparent;
            Results.BackgroundColor = Color.Transparent;
            GroupDevices.BackgroundColor = Color.Transparent;
            About.BackgroundColor = Color.Transparent;
            Users.BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"];
        }


        /// <summary>
        /// Same pattern with index 5 and About accented.
        /// </summary>
        private void AboutTabSelected()
        {
            SettingsPlugin.Instance.AddOrUpdateValue("SelectedTabIndex", 5);
            Devices.BackgroundColor = Color.Transparent;
            Logout.BackgroundColor = Color.Transparent;
            Methods.BackgroundColor = Color.Transparent;
            Results.BackgroundColor = Color.Transparent;
            GroupDevices.BackgroundColor = Color.Transparent;
            Users.BackgroundColor = Color.Transparent;
            About.BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"];
        }


        /// <summary>
        /// Same pattern with index 6 and Logout accented. Reached from the Logout tap, and from the
        /// constructor when 6 is the stored value.
        /// </summary>
        private void LogoutTabSelected()
        {
            SettingsPlugin.Instance.AddOrUpdateValue("SelectedTabIndex", 6);
            Devices.BackgroundColor = Color.Transparent;
            Users.BackgroundColor = Color.Transparent;
            Methods.BackgroundColor = Color.Transparent;
            Results.BackgroundColor = Color.Transparent;
            GroupDevices.BackgroundColor = Color.Transparent;
            About.BackgroundColor = Color.Transparent;
            // Each TabSelected method clears all the other items, so adding a new menu item means
            // a transparent line in all seven methods, plus its own method, index and switch case.
            Logout.BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"];

        }

        //IMasterDetailPageOptions
        public bool IsPresentedAfterNavigation => false;

    }
}

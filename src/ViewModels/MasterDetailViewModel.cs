/*
 * Backs the side menu: each menu command navigates to one page, and logout clears the stored
 * credentials before returning to the login page. Menu targets use absolute paths under
 * /Index/Navigation, so each choice rebuilds the navigation stack rather than pushing onto it. The
 * file also holds CP_Device, a bindable record of a device's name, serial number and status.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Melvavel.Helpers;
using Melvavel.Interfaces;
using Xamarin.Essentials;

namespace Melvavel.ViewModels
{
    public class MasterDetailViewModel : BaseViewModel
    {
        public MasterDetailViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            
            GoToGroupDevicesCommand = new DelegateCommand(NavigateToGroupDevices);
            GoToResultsCommand = new DelegateCommand(NavigateToResults);
            GoToDevicesCommand = new DelegateCommand(NavigateToDevices);
            GoToUsersCommand = new DelegateCommand(NavigateToUsers);
            GoToAboutCommand = new DelegateCommand(NavigateToAbout);
            GoToMethodsCommand = new DelegateCommand(NavigateToMethods);
            LogoutCommand = new DelegateCommand(DoLogout);
            // The greeting reads the LoggedUser key once, at construction. A missing value leaves
            // just "Welcome ".
            UserName = "Welcome " + Helpers.SettingsPlugin.Instance.GetValueOrDefault("LoggedUser", null);
        }

        /// <summary>
        /// Removes both copies of the password, from settings and from SecureStorage, along with
        /// the username and tab index. A later automatic sign-in then has no saved credentials to
        /// use.
        /// </summary>
        void DoLogout()
        {
            Interfaces.SettingsPlugin.Instance.Remove("username");
            Interfaces.SettingsPlugin.Instance.Remove("password");
            SecureStorage.Remove("password");
            Interfaces.SettingsPlugin.Instance.Remove("SelectedTabIndex");
           _navigationService.NavigateAsync("app:///LoginPage");
        }

        void NavigateToMethods()
        {
           _navigationService.NavigateAsync("/Index/Navigation/MethodsView");
        }
        
        void NavigateToUsers()
        {
            _navigationService.NavigateAsync("/Index/Navigation/UsersView");
        }

        void NavigateToAbout()
        {
           _navigationService.NavigateAsync("/Index/Navigation/AboutView");
        }

        void NavigateToDevices()
        {
           _navigationService.NavigateAsync("/Index/Navigation/HomeView");

        }

        void NavigateToGroupDevices()
        {
            _navigationService.NavigateAsync("/Index/Navigation/GroupHomeView");

        }
        
        void NavigateToResults()
        {
           _navigationService.NavigateAsync("/Index/Navigation/ResultsView");
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }
        
        public DelegateCommand GoToResultsCommand { get; set; }
        public DelegateCommand GoToDevicesCommand { get; set; }
        public DelegateCommand GoToGroupDevicesCommand { get; set; }
        public DelegateCommand GoToUsersCommand { get; set; }
        public DelegateCommand GoToMethodsCommand { get; set; }
        public DelegateCommand LogoutCommand { get; set; }
        public DelegateCommand GoToAboutCommand { get; set; }
    }

    /// <summary>
    /// Each setter goes through SetProperty, which stores the value and raises change notification
    /// only when it differs from the current one.
    /// </summary>
    public class CP_Device : BindableBase
    {
        private string _deviceName;

        public string DeviceName
        {
            get { return _deviceName; }
            set { SetProperty(ref _deviceName, value); }
        }

        private string _serialNumber;

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { SetProperty(ref _serialNumber, value); }
        }

        private Enums.Status _status;

        public Enums.Status Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value); }
        }
    }
}

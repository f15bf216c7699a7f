/*
 * Signs the user in with a username and password, stores the credentials on success and navigates
 * to the device list. The constructor starts an automatic sign-in when a username was saved
 * earlier. The username is kept in the settings store and the password in SecureStorage, with the
 * settings value read as a fallback. AnimationOpacity is 1 only while a sign-in request is in
 * flight.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using Melvavel.Interfaces;
using Melvavel.Models;
using Xamarin.Essentials;

namespace Melvavel.ViewModels
{
    public class LoginPageViewModel : BaseViewModel
    {
        IAuthenticationService _authSvc;

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }

        private string _password;
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        private double _animationOpacity;
        public double AnimationOpacity
        {
            get { return _animationOpacity; }
            set { SetProperty(ref _animationOpacity, value); }
        }

        public DelegateCommand LoginCommand { get; set; }
        public DelegateCommand ForgotPasswordCommand { get; set; }

        public LoginPageViewModel(INavigationService navigationService,
            IAuthenticationService authSvc)
            : base(navigationService)
        {
            _authSvc = authSvc;

            LoginCommand = new DelegateCommand(DoLogin);
            ForgotPasswordCommand = new DelegateCommand(DoForgot);

            // Auto login if possible
            bool hasLogin = !String.IsNullOrEmpty(
                SettingsPlugin.Instance.GetValueOrDefault("username", null));

            AnimationOpacity = 0;

            if (hasLogin)
            {
                UserName = SettingsPlugin.Instance.GetValueOrDefault("username", null);
                // AutoLogin is not awaited, so the constructor returns before the sign-in
                // finishes.
                AutoLogin();
            }
        }

        private async void AutoLogin()
        {
            string storedPassword = null;
            try
            {
                // Any exception from SecureStorage is treated as no stored password, which sends
                // the lookup on to the settings fallback.
                storedPassword = await SecureStorage.GetAsync("password");
            }
            catch (Exception)
            {
                storedPassword = null;
            }

            if (String.IsNullOrEmpty(storedPassword))
                storedPassword = SettingsPlugin.Instance.GetValueOrDefault("password", null);

            Password = storedPassword;
            DoLogin();
        }

        private async void DoLogin()
        {
            IsBusy = true;
            AnimationOpacity = 1;

            bool loginAuthorized =
              await _authSvc.GetLoginToken(UserName, Password);

            if (loginAuthorized)
            {
                // On each successful sign-in, the cached devices entry and the settings copy of
                // the password are cleared. The password is then kept only in SecureStorage, and a
                // failed write there is ignored so navigation still goes ahead.
                SettingsPlugin.Instance.Remove("devices", null);
                SettingsPlugin.Instance.AddOrUpdateValue("username", UserName);
                SettingsPlugin.Instance.Remove("password", null);
                if (!String.IsNullOrEmpty(Password))
                {
                    try
                    {
                        await SecureStorage.SetAsync("password", Password);
                    }
                    catch (Exception)
                    {
                    }
                }
                // The tab index is reset to 0 first. The leading slash makes the navigation
                // absolute, so the home view replaces the login page rather than stacking on it.
                SettingsPlugin.Instance.AddOrUpdateValue("SelectedTabIndex", 0);
                await _navigationService.NavigateAsync("/Index/Navigation/HomeView");
            }
            // Runs after both success and rejection, so a failed sign-in leaves the user on this
            // page with the fields unchanged.
            AnimationOpacity = 0;
            IsBusy = false;
        }

        private void DoForgot()
        {
            _authSvc.RequestPasswordReset(UserName);
        }
    }
}

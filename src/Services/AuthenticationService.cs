/*
 * Logs a user in and holds the token and user profile that the other services read for their API
 * calls. GetLoginToken checks connectivity, posts a password-grant form to the token endpoint and
 * stores the token with a "bearer " prefix and a local expiry time. It then calls DoLogin, which
 * loads the user, saves a short display name in settings, stops on a suspended account, and
 * publishes a push-registration event when push is enabled. RequestPasswordReset opens a prompt,
 * and OnResult sends the entered address to the API. Token must be set by a successful login
 * before GetLoggedUser or any other service uses Token.AccessToken, or that access throws on a
 * null Token.
 */
using Acr.UserDialogs;
using Prism.Events;
using Refit;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Melvavel.Helper;
using Melvavel.Interfaces;
using Melvavel.Messages;
using Melvavel.Models;
using System.Collections.Generic;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.Messaging;
using Xamarin.Forms;

namespace Melvavel.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// Written by GetLoginToken: AccessToken holds "bearer " plus the token, Raw holds the
        /// token without the prefix. Services pass AccessToken as it is.
        /// </summary>
        public Token Token { get; set; }
        /// <summary>
        /// Set only after the token request succeeds; when an exception ends GetLoginToken, the
        /// previous value stays.
        /// </summary>
        public bool LoggedInSuccessfully { get; set; }

        IEventAggregator _eventAggregator { get; }
        IUserDialogs _dialogService { get; }
        IMessaging _messagingSvc { get; }

        /// <summary>
        /// Starts as an empty User instead of null. DoLogin replaces it, and it does so for
        /// suspended accounts too.
        /// </summary>
        public User LoggedUser { get; set; }

        public AuthenticationService(IUserDialogs _dialog, IEventAggregator eventAggregator, IMessaging messaging)
        {
            _dialogService = _dialog;
            _messagingSvc = messaging;
            _eventAggregator = eventAggregator;
            LoggedUser = new User();
        }

        public async Task<bool> GetLoginToken(string username, string password)
        {
            // Offline, the alert is awaited and no request is made.
            if (!DoIHaveInternet())
            {
                await _dialogService.AlertAsync(StringResources.InternetConnectionNeeded, StringResources.GeneralErrorTitle);
                return false;
            }
            try
            {
                // Every call builds its own HttpClient on the token base URI, and Refit generates
                // the IDataAPI client over it.
                using (var client = new HttpClient(new HttpClientHandler()))
                {
                    client.BaseAddress = new Uri(ApiConstant.BaseTokenUri);
                    var service = RestService.For<IDataAPI>(client);
                    Dictionary<string, object> tokenForm = new Dictionary<string, object>()
                    {
                        { "grant_type", "password" },
                        { "username", username },
                        { "password", password }
                    };
                    Token = await service.GetToken(tokenForm);
                    // Raw must be copied before the prefix is added, or it would hold "bearer "
                    // too.
                    Token.Raw = Token.AccessToken;
                    Token.AccessToken = "bearer " + Token.AccessToken;
                    // The expiry is local time plus ExpiresIn seconds; for example, 3600 gives one
                    // hour from now.
                    Token.ExpirationDateTime = DateTime.Now.AddSeconds(Token.ExpiresIn);

                    // DoLogin returns false for a suspended account, so a valid token can still
                    // end in a failed login.
                    var logged = await DoLogin(username);
                    if(logged)
                    {
                        LoggedInSuccessfully = true;
                        return true;
                    }
                    else
                    {
                        LoggedInSuccessfully = false;
                        return false;
                    }
                }
            }
            catch (ApiException apiEx)
            {
                // Only an invalid-login error is shown to the user. Other API errors, or errors
                // without a body or with one that is no error JSON, return false silently.
                if (apiEx.HasContent)
                {
                    var error = ApiError.Parse(apiEx.Content);
                    if (error?.Error == ErrorCodes.InvalidLogin)
                    {
                        await _dialogService.AlertAsync(error.ErrorDescription, StringResources.LoginErrorTitle);
                    }
                }
                return false;
            }
            catch (Exception)
            {
                // Every other exception, including any thrown inside DoLogin, is reported as a
                // connection problem.
                await _dialogService.AlertAsync(StringResources.InternetConnectionNeeded, StringResources.GeneralErrorTitle);
                return false;
            }
            
        }

        /// <summary>
        /// Uses the data base URI, not the token one, and needs Token to be set already.
        /// </summary>
        public async Task<User> GetLoggedUser(string username)
        {
            using (var client = new HttpClient(new HttpClientHandler()))
            {
                client.BaseAddress = new Uri(ApiConstant.BaseUri);
                var service = RestService.For<IDataAPI>(client);
                return await service.GetUserByUsername(username, Token.AccessToken);
            }
        }

        /// <summary>
        /// Because this is async void, the method returns as soon as the prompt is shown. The
        /// answer arrives later in OnResult, and no caller can await the outcome.
        /// </summary>
        public async void RequestPasswordReset(string email)
        {
            if (!DoIHaveInternet())
            {
                await _dialogService.AlertAsync(StringResources.InternetConnectionNeeded, StringResources.GeneralErrorTitle);
                return;
            }
            PromptConfig promptConfig = new PromptConfig
            {
                Message = StringResources.ForgotEmailMessage,
                Title = StringResources.ForgotEmailTitle,
                IsCancellable = true
            };
            promptConfig.OnAction += OnResult;

            // A non-blank email fills the prompt in advance; otherwise the field starts empty.
            if(!String.IsNullOrWhiteSpace(email))
            {
                promptConfig.Text = email;
            }

            _dialogService.Prompt(promptConfig);
        }

        /// <summary>
        /// This is async void, so failures must be caught here. It sends a request only when the
        /// user pressed OK and entered non-blank text. A successful request shows no message.
        /// </summary>
        private async void OnResult(PromptResult promptResult)
        {
            try
            {
                if (promptResult.Ok && !String.IsNullOrWhiteSpace(promptResult.Text))
                {
                    using (var client = new HttpClient(new HttpClientHandler()))
                    {
                        client.BaseAddress = new Uri(ApiConstant.BaseUri);
                        var service = RestService.For<IDataAPI>(client);
                        await service.RequestPasswordReset(new Models.PasswordRequest() { Email = promptResult.Text });
                    }
                }
            }
            catch (Exception)
            {
                _dialogService.Alert(StringResources.GeneralErrorMessage, StringResources.GeneralErrorTitle);
            }
        }

        async Task<bool> DoLogin(string UserName)
        {
            // The setting stores the first name plus the last initial, e.g. "Anna Smith" becomes
            // "Anna S.". An empty LastName leaves the first name alone.
            LoggedUser = await GetLoggedUser(UserName);
            SettingsPlugin.Instance.AddOrUpdateValue("LoggedUser", LoggedUser.FirstName + (String.IsNullOrEmpty(LoggedUser.LastName) ? "" : " " + LoggedUser.LastName[0] + "."));

            // For a suspended account, the OK button dials the company number if the device can
            // make calls, and Cancel opens the website. Both paths return false after LoggedUser
            // and the display-name setting have already been updated.
            if (LoggedUser.Account.IsSuspended)
            {
                var pageSuspendedConfirm = new ConfirmConfig()
                {
                    Title = StringResources.AccountSuspensionTitle,
                    Message = StringResources.AccountSuspensionMessage,
                    OkText = StringResources.CallUs,
                    CancelText = StringResources.GoToWebsite
                };

                var callUs = await _dialogService.ConfirmAsync(pageSuspendedConfirm);
                if (callUs)
                {
                    var phoneCall = _messagingSvc.PhoneDialer;

                    if (phoneCall.CanMakePhoneCall)
                        phoneCall.MakePhoneCall(StringResources.CompanyPhoneNumber);
                }
                else
                    Device.OpenUri(new Uri(StringResources.CompanyWebsiteURL));

               

                return false;
            }

            // The push tag is the user's Id as a string. When push is disabled, nothing is
            // published, so no event asks for push to be turned off.
            var pushTag = LoggedUser.Id.ToString();
            var isEnabled = LoggedUser.IsPushEnabled;
            if (isEnabled)
            {
                var pushMessage = new PushMessage()
                {
                    UserTag = pushTag,
                    PushEnabled = isEnabled
                };
                _eventAggregator.GetEvent<PushMessageEvent>().Publish(pushMessage);
            }
            return true;
        }

        /// <summary>
        /// Reports a connection when the plugin isn't supported on the platform. The finally block
        /// disposes CrossConnectivity after IsConnected has been read, so the value is still
        /// returned.
        /// </summary>
        public bool DoIHaveInternet()
        {
            if (!CrossConnectivity.IsSupported)
                return true;

            var connectivity = CrossConnectivity.Current;
            try
            {
                return connectivity.IsConnected;
            }
            finally
            {
                CrossConnectivity.Dispose();
            }
        }
    }
}

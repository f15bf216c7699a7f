/*
 * Drives a form that creates a user, edits another user, or lets a non-admin edit their own
 * profile, and saves it through IUserService. Navigation passes in a User, and OnNavigatingTo runs
 * Initialize. Initialize loads a dial-code list from an embedded JSON file, and LoadUser picks
 * which user the form shows. Many bound properties write straight through to SelectedUser, so
 * SelectedUser must exist before they are set. Saving runs ValidateFields, then SetFields, then an
 * add or an edit, and then navigates back. A password placeholder stands for an unchanged
 * password: it is stripped before sending and put back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Refit;
using Melvavel.Enums;
using Melvavel.Helper;
using Melvavel.Interfaces;
using Melvavel.Models;


namespace Melvavel.ViewModels
{
    public class AddEditUserViewModel : BaseViewModel
    {
        private readonly IUserService _userService;
        private readonly IUserDialogs _dialogService;
        /// <summary>
        /// User passed in by navigation; only its Id and whether its Account is null are read.
        /// </summary>
        private User CurrentUser;
        /// <summary>
        /// Signed-in user, read in the constructor and refreshed after editing oneself; it decides
        /// admin-only visibility.
        /// </summary>
        private User LoggedUser;
        private string _userPermission;
        private Permissions _permissions;
        private Permissions _currentPermissions;
        private string _userFullName;
        private string _selectedItem;
        private User _selectedUser;
        private List<Country> _countriesList;
        private List<string> _countriesListNames;
        /// <summary>
        /// Backing field used only for change notification; DialCode reads its value from
        /// SelectedUser.
        /// </summary>
        private string _dialCode;
        /// <summary>
        /// Same role as _dialCode: PhoneNumber's real value lives in SelectedUser.PhoneNumber.
        /// </summary>
        private string phoneNumber;
        private bool _isSmsAdded;
        private bool _isAdmin;
        private bool _isAdminCheckboxVisble;
        private bool _isDeleteVisble;
        private bool _emailSelected;
        private bool _pushSelected;
        private bool _smsSelected;



        /// <summary>
        /// SelectedUser starts as an empty User so that write-through setters and the DialCode
        /// getter have an object before Initialize replaces it.
        /// </summary>
        public AddEditUserViewModel(INavigationService navigationService, IUserService usrService,
            IUserDialogs idialogService) : base(navigationService)
        {
            SelectedUser = new User();
            _dialogService = idialogService;
            _userService = usrService;
            Permissions = Permissions.User;

            HandleCountryCode = new DelegateCommand(DoAddOrEditUser);
            EditSaveCommand = new DelegateCommand(DoAddOrEditUser);
            CancelCommand = new DelegateCommand(Cancel);
            DeleteCommand = new DelegateCommand(Delete);
            ShowCountriesListCommand = new DelegateCommand(DoShowCountriesList);
            LoggedUser = _userService.GetLoggedUser();
        }

        public DelegateCommand HandleCountryCode { get; }
        public DelegateCommand EditSaveCommand { get; }
        public DelegateCommand DeleteCommand { get; }
        public DelegateCommand CancelCommand { get; }
        public DelegateCommand ShowCountriesListCommand { get; }

        /// <summary>
        /// Builds one action-sheet entry per country, labelled with its name, and choosing one sets
        /// DialCode. CountriesList must already be loaded by LoadUser for the loop to run. The
        /// cancel button only closes the sheet and leaves DialCode as it was.
        /// </summary>
        private async void DoShowCountriesList()
        {
            var config = new ActionSheetConfig
            {
                Title = "Select a country"
            };

            foreach (var country in CountriesList)
            {
                config.Add(country.name, CountryCodeSelected(country.dial_code));
            }

            config.SetCancel("Cancel");

            _dialogService.ActionSheet(config);
        }

        /// <summary>
        /// Returns a closure over this call's dialCode, so each action-sheet entry sets its own
        /// code.
        /// </summary>
        private Action CountryCodeSelected(string dialCode)
        {
            return () =>
                DialCode = dialCode;
        }

        /// <summary>
        /// Loading happens only when a "User" parameter is present. Without it, the form keeps the
        /// constructor's empty User and has no country list.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("User"))
            {
                CurrentUser = (User)parameters["User"];
                await Initialize();
            }
        }

        private async Task Initialize()
        {
            try
            {
                // A user without an Account is treated as new and marked with Id -1, which
                // LoadUser reads as the create case.
                if (CurrentUser.Account == null)
                {
                    CurrentUser.Id = -1;
                }

                IsBusy = true;
                await LoadUser(CurrentUser.Id);

            }
            catch (ApiException exception)
            {
                // For API failures, the server's ErrorDescription replaces the generic message
                // when the body parses and the description is not blank. Any other exception shows
                // a general error instead.
                var errorMessage = StringResources.ApiErrorMessage;

                if (exception.HasContent)
                {
                    var apiError = ApiError.Parse(exception.Content);

                    if (!string.IsNullOrWhiteSpace(apiError?.ErrorDescription))
                    {
                        errorMessage = apiError.ErrorDescription;
                    }
                }

                await _dialogService.AlertAsync(errorMessage, StringResources.ApiErrorTitle);
            }
            catch (Exception)
            {
                await _dialogService.AlertAsync(StringResources.GeneralErrorMessage, StringResources.GeneralErrorTitle);
            }
            finally
            {
                // Runs on every path, so the busy indicator clears after both success and failure.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Chooses the user to show, and only admins get a choice. A non-admin always edits their
        /// own LoggedUser whatever the id. An admin with id -1 gets a blank user in their own
        /// account with dial code +1. Any other id is fetched from the service.
        /// </summary>
        private async Task LoadUser(int id)
        {
            //Load countries codes from embedded json file to list "CountriesList"
            var countriesListJson = ResourceLoader.GetEmbeddedResourceString(typeof(ResourceLoader).GetTypeInfo().Assembly, "countriesCodes.json");
            CountriesList = JsonConvert.DeserializeObject<List<Country>>(countriesListJson);

            // Only admins see the admin checkbox.
            IsAdminCheckboxVisble = LoggedUser.IsAdmin;

            if (_userService.GetUserPermissions() != Permissions.Admin)
            {
                // SelectedUser becomes the same object as LoggedUser, so the placeholder and later
                // form edits apply to LoggedUser as well.
                SelectedUser = LoggedUser;
                SelectedUser.Password = StringResources.CensoredPassword;
                SelectedUser.ConfirmPassword = StringResources.CensoredPassword;
            }
            else if (id == -1)
            {
                SelectedUser = new User
                {
                    Account = _userService.GetLoggedUser().Account,
                    AccountId = _userService.GetLoggedUser().AccountId
                };
                DialCode = "+1";
            }
            else
            {
                // Fetched users get the placeholder too, so ValidateFields and SetFields treat an
                // untouched password field as unchanged.
                SelectedUser = await _userService.GetUser(id);

                SelectedUser.Password = StringResources.CensoredPassword;
                SelectedUser.ConfirmPassword = StringResources.CensoredPassword;

                // Uses the stored country code; a null code makes ValidateFields expect a 10-digit
                // phone number.
                DialCode = SelectedUser.CountryCode;
            }

            // Delete shows only when an admin views another user who already exists. For example,
            // an admin opening their own record or a new user (id -1) sees no delete button.
            IsDeleteVisble = LoggedUser.IsAdmin && SelectedUser.Id != LoggedUser.Id && !(id == -1);
            // Setting Permissions also refreshes the UserPermission label.
            Permissions = SelectedUser.IsAdmin ? Permissions.Admin : Permissions.User;
            IsAdmin = SelectedUser.IsAdmin;
            // These setters write back into SelectedUser, so they must run after SelectedUser has
            // been chosen.
            EmailSelected = SelectedUser.IsEmailEnabled;
            PushSelected = SelectedUser.IsPushEnabled;
            SmsSelected = SelectedUser.IsSmsEnabled;
            UserFullName = SelectedUser.FullName;
            // Reassigns the raw number. This raises a change notification when it differs from the
            // last value set, so the bound field re-reads the formatted getter.
            PhoneNumber = SelectedUser.PhoneNumber;

            // IsSmsAdded changes only when the account carries an SMS flag; otherwise it keeps its
            // previous value.
            if (SelectedUser.Account?.IsSmsEnabled != null)
            {
                IsSmsAdded = SelectedUser.Account.IsSmsEnabled.Value;
            }
        }

        /// <summary>
        /// Validation alerts and stops at the first bad field. Otherwise SetFields copies form
        /// values into SelectedUser, the user is added or edited, and the page closes. On failure
        /// an alert shows and the page stays open.
        /// </summary>
        private async void DoAddOrEditUser()
        {
            if (!ValidateFields())
                return;

            // Set only after validation passes, so a failed check never touches the busy flag.
            IsBusy = true;

            try
            {
                SetFields();
                // Id 0 is taken as not yet saved: such a user gets an empty preference list and is
                // added. Any other Id is edited in place.
                if (SelectedUser.Id == 0)
                {
                    SelectedUser.UserPreferences = new List<UserPreference>();

                    await _userService.AddNewUser(SelectedUser);
                }
                else
                {
                    await _userService.EditUser(SelectedUser);

                    // Refreshes LoggedUser after editing oneself, so later admin and identity
                    // checks use the saved data.
                    if (LoggedUser.Id == SelectedUser.Id)
                    {
                        LoggedUser = await _userService.GetCurrentUser();
                    }
                }
                await _navigationService.GoBackAsync();
            }
            catch (ApiException ex)
            {
                var errorMessage = StringResources.ApiErrorMessage;

                if (ex.HasContent)
                {
                    var apiError = ApiError.Parse(ex.Content);

                    if (!string.IsNullOrWhiteSpace(apiError?.ErrorDescription))
                    {
                        errorMessage = apiError.ErrorDescription;
                    }
                }

                await _dialogService.AlertAsync(errorMessage, StringResources.ApiErrorTitle);
            }
            catch (Exception)
            {
                await _dialogService.AlertAsync(StringResources.TryAgain, StringResources.GeneralErrorTitle);
            }
            finally
            {
                // After a failed save the form stays open, so the placeholder SetFields took out
                // goes back in and the next save still leaves the password unchanged.
                if (SelectedUser.Password == null)
                {
                    SelectedUser.Password = StringResources.CensoredPassword;
                    SelectedUser.ConfirmPassword = StringResources.CensoredPassword;
                }
                IsBusy = false;
            }
        }

        /// <summary>
        /// Copies bound values into SelectedUser before sending. Several of them already write
        /// through in their setters, so this makes the object match the form however each field was
        /// bound.
        /// </summary>
        private void SetFields()
        {
            SelectedUser.PhoneNumber = PhoneNumber;
            SelectedUser.CountryCode = DialCode;
            SelectedUser.IsAdmin = IsAdmin;
            SelectedUser.IsEmailEnabled = EmailSelected;
            SelectedUser.IsPushEnabled = PushSelected;
            SelectedUser.IsSmsEnabled = SmsSelected;

            // The placeholder means the password was left unchanged. Nulling it keeps the
            // placeholder text from being sent as a password; DoAddOrEditUser puts it back.
            if (SelectedUser.Password == StringResources.CensoredPassword)
            {
                SelectedUser.Password = null;
                SelectedUser.ConfirmPassword = null;
            }
        }

        /// <summary>
        /// Checks fields in a fixed order and reports only the first failure. Password rules apply
        /// only when the password is not the placeholder. They require at least 6 characters, a
        /// digit, one listed special character, a letter and a matching confirmation. For example
        /// "abc12!" passes, while "abcdef" fails the digit check.
        /// </summary>
        private bool ValidateFields()
        {
            if (string.IsNullOrEmpty(SelectedUser.FirstName))
            {
                _dialogService.AlertAsync(StringResources.FirstNameError, StringResources.GeneralErrorMessage);
                return false;
            }

            if (string.IsNullOrEmpty(SelectedUser.LastName))
            {
                _dialogService.AlertAsync(StringResources.LastNameError, StringResources.GeneralErrorMessage);
                return false;
            }

            // An empty password fails even for an existing user, who keeps the placeholder to mean
            // unchanged.
            if (string.IsNullOrEmpty(SelectedUser.Password))
            {
                _dialogService.AlertAsync(StringResources.PasswordError, StringResources.GeneralErrorMessage);
                return false;
            }

            if (SelectedUser.Password != StringResources.CensoredPassword && string.IsNullOrEmpty(SelectedUser.ConfirmPassword))
            {
                _dialogService.AlertAsync(StringResources.ConfirmError, StringResources.GeneralErrorMessage);
                return false;
            }

            if (SelectedUser.Password != StringResources.CensoredPassword && SelectedUser.Password.Length < 6)
            {
                _dialogService.AlertAsync(StringResources.PasswordLengthError, StringResources.GeneralErrorMessage);
                return false;
            }

            if (SelectedUser.Password != StringResources.CensoredPassword && !SelectedUser.Password.ToCharArray().Any(char.IsNumber))
            {
                _dialogService.AlertAsync(StringResources.PasswordNumberError, StringResources.GeneralErrorMessage);
                return false;
            }

            // Only these characters count as special; a space or a quote mark, for example, does
            // not.
            List<char> specials = "!@#$%^&*(){}[]-_=+`~,<.>?".ToCharArray().ToList();
            if (SelectedUser.Password != StringResources.CensoredPassword && !SelectedUser.Password.ToCharArray().Any(x => specials.Contains(x)))
            {
                _dialogService.AlertAsync(StringResources.PasswordSpecialCharError, StringResources.GeneralErrorMessage);
                return false;
            }

            if (SelectedUser.Password != StringResources.CensoredPassword && !SelectedUser.Password.ToCharArray().Any(Char.IsLetter))
            {
                _dialogService.AlertAsync(StringResources.PasswordLetterError, StringResources.GeneralErrorMessage);
                return false;
            }

            if (SelectedUser.Password != StringResources.CensoredPassword && SelectedUser.Password != SelectedUser.ConfirmPassword)
            {
                _dialogService.AlertAsync(StringResources.MatchingPassword, StringResources.GeneralErrorMessage);
                return false;
            }

            if (string.IsNullOrEmpty(SelectedUser.Email))
            {
                _dialogService.AlertAsync(StringResources.EmailError, StringResources.GeneralErrorMessage);
                return false;
            }

            if (!SelectedUser.Email.IsEmailVaild(true))
            {
                _dialogService.AlertAsync(StringResources.EmailFormatMessage, StringResources.GeneralErrorMessage);
                return false;
            }

            // Codes +1 and +44, and a missing code, require exactly 10 digits once non-digits are
            // removed. For example "(555) 123-4567" becomes "5551234567", which has length 10 and
            // passes. Any other code skips the length check.
            if (SelectedUser.CountryCode == "+1" || SelectedUser.CountryCode == "+44" || SelectedUser.CountryCode == null)
            {
                if (Regex.Replace(SelectedUser.PhoneNumber ?? string.Empty, @"\D", "").Length != 10)
                {
                    _dialogService.AlertAsync(StringResources.PhoneFormatMessage, StringResources.GeneralErrorTitle);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Leaves without saving; the navigation task is not awaited.
        /// </summary>
        private void Cancel()
        {
            _navigationService.GoBackAsync();
        }

        /// <summary>
        /// Asks for confirmation first. On yes it deletes SelectedUser by Id and closes the page;
        /// on failure it alerts and stays.
        /// </summary>
        private async void Delete()
        {
            var isAgree = await _dialogService.ConfirmAsync(StringResources.DeleteMessage, StringResources.DeleteTitle, StringResources.Yes, StringResources.No);

            if (!isAgree)
            {
                return;
            }

            try
            {
                IsBusy = true;
                await _userService.DeleteUser(SelectedUser.Id);
                await _navigationService.GoBackAsync();
            }
            catch (ApiException exception)
            {
                var errorMessage = StringResources.ApiErrorMessage;

                if (exception.HasContent)
                {
                    var apiError = ApiError.Parse(exception.Content);

                    if (!string.IsNullOrWhiteSpace(apiError?.ErrorDescription))
                    {
                        errorMessage = apiError.ErrorDescription;
                    }
                }

                await _dialogService.AlertAsync(errorMessage, StringResources.ApiErrorTitle);
            }
            catch (Exception)
            {
                await _dialogService.AlertAsync(StringResources.TryAgain, StringResources.GeneralErrorTitle);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public List<Country> CountriesList
        {
            get => _countriesList;
            set => SetProperty(ref _countriesList, value);
        }

        public List<string> CountriesListNames
        {
            get => _countriesListNames;
            set => SetProperty(ref _countriesListNames, value);
        }

        /// <summary>
        /// SelectedUser.CountryCode is the real store, and _dialCode only lets SetProperty decide
        /// whether to notify. The setter needs a non-null SelectedUser.
        /// </summary>
        public string DialCode
        {
            get => SelectedUser?.CountryCode;
            set
            {
                SelectedUser.CountryCode = value;
                SetProperty(ref _dialCode, value);
            }
        }

        /// <summary>
        /// Shows a masked number when SelectedUser.PhoneNumber has exactly 10 digits. It sets a
        /// missing dial code to +1, which writes to SelectedUser, then finds that country's mask
        /// and formats the number as a long with it. If the stored string has non-digits, such as
        /// "555-123-4567", Convert.ToInt64 throws and the raw string is returned. A null number or
        /// an unmatched dial code also ends in the catch.
        /// </summary>
        public string PhoneNumber
        {
            get
            {
                try
                {
                    if (Regex.Replace(SelectedUser.PhoneNumber, @"\D", "").Length == 10)
                    {
                        if (DialCode == null)
                        {
                            DialCode = "+1";
                        }
                        var selectedMask = CountriesList.FirstOrDefault(x => x.dial_code == DialCode).mask;
                        long val = Convert.ToInt64(SelectedUser.PhoneNumber);
                        return val.ToString(selectedMask);
                    }
                    // Numbers with any digit count other than 10 are shown as stored.
                    return SelectedUser.PhoneNumber;
                }
                catch (Exception)
                {
                    return SelectedUser?.PhoneNumber;
                }

            }
            set
            {
                SelectedUser.PhoneNumber = value;
                SetProperty(ref phoneNumber, value);
            }
        }

        public string SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public User SelectedUser
        {
            get { return _selectedUser; }
            set { SetProperty(ref _selectedUser, value); }
        }

        public string UserFullName
        {
            get => _userFullName;
            set => SetProperty(ref _userFullName, value);
        }

        public string UserPermission
        {
            get => _userPermission;
            set => SetProperty(ref _userPermission, value);
        }

        public Permissions CurrentPermission
        {
            get => _currentPermissions;
        }

        /// <summary>
        /// Keeps the UserPermission label in step with the value. Admin maps to the admin label,
        /// User and None map to the user label, and Demo leaves the label unchanged.
        /// </summary>
        public Permissions Permissions
        {
            get => _permissions;
            set
            {
                SetProperty(ref _permissions, value);
                switch (_permissions)
                {
                    case Permissions.Admin:
                        UserPermission = StringResources.Admin;
                        break;
                    case Permissions.User:
                    case Permissions.None:
                        UserPermission = StringResources.User;
                        break;
                    case Permissions.Demo:
                        break;
                    default:
                        break;
                }
            }
        }

        public bool IsSmsAdded
        {
            get => _isSmsAdded;
            set => SetProperty(ref _isSmsAdded, value);
        }

        public bool IsAdmin
        {
            get => _isAdmin;
            set => SetProperty(ref _isAdmin, value);
        }

        public bool IsAdminCheckboxVisble
        {
            get => _isAdminCheckboxVisble;
            set => SetProperty(ref _isAdminCheckboxVisble, value);
        }

        public bool IsDeleteVisble
        {
            get => _isDeleteVisble;
            set => SetProperty(ref _isDeleteVisble, value);
        }

        /// <summary>
        /// Writes through to SelectedUser, so a toggle takes effect even before SetFields runs.
        /// </summary>
        public bool EmailSelected
        {
            get => _emailSelected;
            set
            {
                SetProperty(ref _emailSelected, value);
                SelectedUser.IsEmailEnabled = value;
            }
        }

        public bool PushSelected
        {
            get => _pushSelected;
            set
            {
                SetProperty(ref _pushSelected, value);
                SelectedUser.IsPushEnabled = value;
            }
        }

        public bool SmsSelected
        {
            get => _smsSelected;
            set
            {
                SetProperty(ref _smsSelected, value);
                SelectedUser.IsSmsEnabled = value;
            }
        }

        private void DoRefresh()
        {
        }

        /// <summary>
        /// Navigates back and awaits it, unlike Cancel.
        /// </summary>
        public async void Close()
        {
            await _navigationService.GoBackAsync();
        }
    }
}

/*
 * Bindable user record. Nearly every property stores into a private field and raises
 * PropertyChanged with its own name through BindableModel, so bound forms refresh on each
 * assignment. Id is a plain auto-property, Edit is kept out of Newtonsoft JSON, and FullName is
 * computed from the name fields on each read. The record also carries the user's account,
 * locations and unit preferences.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Melvavel.Models
{
    public class User : BindableModel
    {
        /// <summary>
        /// Raises on every set, even when the value is unchanged; each setter below follows the
        /// same two steps.
        /// </summary>
        public int AccountId
        {
            get => this._accountId;
            set
            {
                this._accountId = value;
                this.RaisePropertyChanged(() => this.AccountId);
            }
        }

        public string Email
        {
            get => this._email;
            set
            {
                this._email = value;
                this.RaisePropertyChanged(() => this.Email);
            }
        }

        public bool IsAdmin
        {
            get => this._isAdmin;
            set
            {
                this._isAdmin = value;
                this.RaisePropertyChanged(() => this.IsAdmin);
            }
        }

        public string Username
        {
            get => this._username;
            set
            {
                this._username = value;
                this.RaisePropertyChanged(() => this.Username);
            }
        }

        public bool IsSmsEnabled
        {
            get => this._isSmsEnabled;
            set
            {
                this._isSmsEnabled = value;
                this.RaisePropertyChanged(() => this.IsSmsEnabled);
            }
        }
        public bool IsPushEnabled
        {
            get => this._isPushEnabled;
            set
            {
                this._isPushEnabled = value;
                this.RaisePropertyChanged(() => this.IsPushEnabled);
            }
        }
        public bool IsEmailEnabled
        {
            get => this._isEmailEnabled;
            set
            {
                this._isEmailEnabled = value;
                this.RaisePropertyChanged(() => this.IsEmailEnabled);
            }
        }

        public string FirstName
        {
            get => this._firstName;
            set
            {
                this._firstName = value;
                this.RaisePropertyChanged(() => this.FirstName);
            }
        }

        public string LastName
        {
            get => this._lastName;
            set
            {
                this._lastName = value;
                this.RaisePropertyChanged(() => this.LastName);
            }
        }

        /// <summary>
        /// Password and ConfirmPassword are separate fields, and nothing in this class compares
        /// them.
        /// </summary>
        public string Password
        {
            get => this._password;
            set
            {
                this._password = value;
                this.RaisePropertyChanged(() => this.Password);
            }
        }

        public string ConfirmPassword
        {
            get => this._confirmPassword;
            set
            {
                this._confirmPassword = value;
                this.RaisePropertyChanged(() => this.ConfirmPassword);
            }
        }

        public string CountryCode
        {
            get => this._countryCode;
            set
            {
                this._countryCode = value;
                this.RaisePropertyChanged(() => this.CountryCode);
            }
        }

        public string PhoneNumber
        {
            get => this._phoneNumber;
            set
            {
                this._phoneNumber = value;
                this.RaisePropertyChanged(() => this.PhoneNumber);
            }
        }

        /// <summary>
        /// Only replacing the Account raises; changes made inside the Account object raise nothing
        /// on the user.
        /// </summary>
        public Account Account
        {
            get => this._account;
            set
            {
                this._account = value;
                this.RaisePropertyChanged(() => this.Account);
            }
        }

        /// <summary>
        /// Replacing the list raises an event, but adding to or removing from it does not;
        /// UserPreferences below behaves the same way.
        /// </summary>
        public List<Location> UserLocations
        {
            get => this._userLocations;
            set
            {
                this._userLocations = value;
                this.RaisePropertyChanged(() => this.UserLocations);
            }
        }

        public List<UserPreference> UserPreferences
        {
            get => this._userPreferences;
            set
            {
                this._userPreferences = value;
                this.RaisePropertyChanged(() => this.UserPreferences);
            }
        }
        /// <summary>
        /// Plain auto-property: setting Id raises no event.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// JsonIgnore keeps Edit out of Newtonsoft JSON in both directions.
        /// </summary>
        [JsonIgnore]
        public bool Edit { get; set; }
        /// <summary>
        /// Built on each read as first name, a space, then last name. FirstName "Ann" with a null
        /// LastName gives "Ann ", and two nulls give " ". Setting either name raises only that
        /// name's event, never one for FullName.
        /// </summary>
        [JsonIgnore]
        public string FullName => $"{this.FirstName} {this.LastName}";

        /// <summary>
        /// Backing fields; writing to them directly skips the notification.
        /// </summary>
        private int _accountId;
        private string _email;
        private bool _isAdmin;
        private string _username;
        private bool _isSmsEnabled;
        private bool _isPushEnabled;
        private bool _isEmailEnabled;
        private string _firstName;
        private string _lastName;
        private string _password;
        private string _confirmPassword;
        private string _countryCode;
        private string _phoneNumber;
        private Account _account;
        private List<Location> _userLocations;
        private List<UserPreference> _userPreferences;
    }
}

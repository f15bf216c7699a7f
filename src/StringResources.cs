/*
 * Holds the app's fixed English texts as compile-time constants, grouped by topic: about, account
 * suspension and contact, roles and yes/no answers, errors, password masking, password reset, user
 * deletion, form validation and report sending. Being const, each value is copied into every
 * assembly that reads it, so changing one takes effect there only after that assembly is rebuilt.
 */
namespace Melvavel
{
    /// <summary>
    /// Texts the services, view models and views show. About_VersionFormat and About_BuildFormat
    /// are formats with {0}.
    /// </summary>
    public static class StringResources
    {
        /// <summary>
        /// With string.Format, a value of 1.2 gives "Version 1.2", and BuildFormat with 57 gives
        /// "Build 57"; a format call with no argument throws rather than leaving {0} in place.
        /// </summary>
        public const string About_VersionFormat = "Version {0}";
        public const string About_BuildFormat = "Build {0}";

        public const string AccountSuspensionTitle = "Account suspended";
        public const string AccountSuspensionMessage = "Your account has been suspended. Please contact us to reactivate it.";
        public const string CallUs = "Call us";
        public const string GoToWebsite = "Go to website";
        public const string CompanyPhoneNumber = "+15550100";
        public const string CompanyWebsiteURL = "https://www.labcloud.example";

        public const string Admin = "Admin";
        public const string User = "User";
        public const string Yes = "Yes";
        public const string No = "No";

        public const string ApiErrorTitle = "Server error";
        public const string ApiErrorMessage = "The server could not complete the request.";
        public const string GeneralErrorTitle = "Error";
        public const string GeneralErrorMessage = "Something went wrong. Please try again.";
        public const string TryAgain = "Please try again.";
        public const string InternetConnectionNeeded = "An internet connection is needed.";
        public const string LoginErrorTitle = "Login error";

        /// <summary>
        /// A fixed eight asterisks stands for any password, so the shown length says nothing about
        /// the real one.
        /// </summary>
        public const string CensoredPassword = "********";

        public const string ForgotEmailTitle = "Forgot password";
        public const string ForgotEmailMessage = "Enter your e-mail to receive a password reset link.";

        public const string DeleteTitle = "Delete user";
        public const string DeleteMessage = "Do you want to delete this user?";

        public const string FirstNameError = "Please enter a first name.";
        public const string LastNameError = "Please enter a last name.";
        public const string PasswordError = "Please enter a password.";
        public const string ConfirmError = "Please confirm the password.";
        /// <summary>
        /// The 6 here and the 10 in PhoneFormatMessage are only text: nothing in this class ties
        /// them to a rule, so changing a limit means editing the message by hand.
        /// </summary>
        public const string PasswordLengthError = "The password must have at least 6 characters.";
        public const string PasswordNumberError = "The password must contain a digit.";
        public const string PasswordSpecialCharError = "The password must contain a special character.";
        public const string PasswordLetterError = "The password must contain a letter.";
        /// <summary>
        /// Unlike the other validation texts, which end in Error, the key names here
        /// (MatchingPassword, PasswordEmpty, EmailMessage and the two FormatMessage keys) don't say
        /// they are errors, so search by text rather than by suffix when looking for validation
        /// messages.
        /// </summary>
        public const string MatchingPassword = "The passwords do not match.";
        public const string PasswordEmpty = "Please enter a password for the secured PDF.";
        public const string EmailError = "Please enter an e-mail.";
        public const string EmailTitle = "E-mail";
        public const string EmailMessage = "Please enter at least one e-mail.";
        public const string EmailFormatMessage = "Please enter a valid e-mail.";
        public const string PhoneFormatMessage = "Please enter a phone number of 10 digits.";

        public const string ReportSuccessTitle = "Report sent";
        public const string ReportSuccessMessage = "The report was sent to the e-mail list.";
    }
}

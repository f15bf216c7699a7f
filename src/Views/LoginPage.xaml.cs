/*
 * Code-behind for the login page that routes keyboard completion and a tap to commands on the
 * bound view model. The view model is read from BindingContext each time a handler runs, so
 * BindingContext must hold a LoginPageViewModel before the user acts.
 */
using Prism.Mvvm;
using Melvavel.ViewModels;

using Xamarin.Forms;

namespace Melvavel.Views
{
    /// <summary>
    /// Login page.
    /// </summary>
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Gets the view model.
        /// </summary>
        /// <value>The view model.</value>
        private LoginPageViewModel ViewModel => BindingContext as LoginPageViewModel;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="T:Melvavel.Views.LoginPage"/> class.
        /// </summary>
        public LoginPage()
        {
            InitializeComponent();
            BackgroundColor = Color.White;

            if (Device.RuntimePlatform == Device.iOS)
            {
                // Only iOS gets the fixed 140-unit width; other platforms keep the XAML sizing.
                ForgotPasswordButton.WidthRequest = 140;
            }

            EmailEntry.Completed += (sender, e) =>
            {
                // Pressing return in the email field moves the cursor to the password field.
                EmailEntry.Unfocus();
                PasswordEntry.Focus();
            };

            PasswordEntry.Completed += (sender, e) =>
            {
                // Pressing return in the password field submits the login without a button tap.
                PasswordEntry.Unfocus();
                ViewModel.LoginCommand.Execute();
            };

            // A single tap on this element runs the view model's forgot-password command.
            ForgotPassword.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => ViewModel.ForgotPasswordCommand.Execute()),
                NumberOfTapsRequired = 1
            });
        }
    }
}

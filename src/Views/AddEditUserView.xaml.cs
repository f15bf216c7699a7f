/*
 * Code-behind for a page that adds or edits a user. It hides the navigation bar, sizes the busy
 * indicator per platform, and wires taps, picker changes, entry completion and button clicks to
 * commands and properties on the view model taken from the binding context. The keyboard's
 * Completed events move focus from first name through last name, email, password and confirm
 * password to phone. Nothing here validates or saves; every action goes through the view model, so
 * BindingContext must be an AddEditUserViewModel before any handler fires.
 */
using System;
using Melvavel.Models;
using Melvavel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEditUserView : ContentPage {

        /// <summary>
        /// This is read anew on each use, so handlers act on whatever view model is bound at the
        /// moment they fire.
        /// </summary>
        AddEditUserViewModel ViewModel => BindingContext as AddEditUserViewModel;

        public AddEditUserView() {
			InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            Padding=new Thickness(0, 35, 0, 0);

            // iOS gets a 150-unit view box and other platforms get 75, so the indicator is sized
            // differently on each platform.
            busyindicator.ViewBoxWidth = Device.RuntimePlatform == Device.iOS ? 150 : 75;
            busyindicator.ViewBoxHeight = Device.RuntimePlatform == Device.iOS ? 150 : 75;
            busyindicator.BackgroundColor = Color.Transparent;

            _back.GestureRecognizers.Add(new TapGestureRecognizer {
                Command = new Command(() => {
                    ViewModel.CancelCommand.Execute();
                }),
                NumberOfTapsRequired = 1
            });
            // Tapping the country-code label focuses the picker, which opens its selector.
            CountryCodeLabel.GestureRecognizers.Add(new TapGestureRecognizer {
                Command = new Command(() => {
                    DialCodePicker.Focus();
                }),
                NumberOfTapsRequired = 1
            });

            DialCodePicker.SelectedIndexChanged += (sender, e) => {
                // The picker items are expected to be Country objects; the chosen one's dial_code
                // is copied into the view model.
                var country = ((Picker)sender).SelectedItem as Country;
                ViewModel.DialCode = country.dial_code;
            };

            // Each of the three channel labels flips its own flag on every single tap.
            EmailSelected.GestureRecognizers.Add(new TapGestureRecognizer {
                Command = new Command(() => { ViewModel.EmailSelected = !ViewModel.EmailSelected; }),
                NumberOfTapsRequired = 1
            });

            PushSelected.GestureRecognizers.Add(new TapGestureRecognizer {
                Command = new Command(() => {
                    ViewModel.PushSelected = !ViewModel.PushSelected;
                }),
                NumberOfTapsRequired = 1
            });
            SmsSelected.GestureRecognizers.Add(new TapGestureRecognizer {
                Command = new Command(() => {
                    ViewModel.SmsSelected = !ViewModel.SmsSelected;
                }),
                NumberOfTapsRequired = 1
            });

            firstNameEntry.Completed += (sender, e) => {
                firstNameEntry.Unfocus();
                lastName.Focus();
            };
            lastName.Completed += (sender, e) => {
                lastName.Unfocus();
                emailEntry.Focus();
            };
            emailEntry.Completed += (sender, e) => {
                emailEntry.Unfocus();
                passwordEntry.Focus();
            };
            passwordEntry.Completed += (sender, e) => {
                passwordEntry.Unfocus();
                confirmPasswordEntry.Focus();
            };
            confirmPasswordEntry.Completed += (sender, e) => {
                confirmPasswordEntry.Unfocus();
                phoneEntry.Focus();
            };
            // Cancel and the back tap both run CancelCommand.
            cancel.Clicked += close;
            saveButton.Clicked += save;
            delete.Clicked += (sender, e) => {
                ViewModel.DeleteCommand.Execute();
            };
        }
        private void close(object sender, EventArgs e) {
            ViewModel.CancelCommand.Execute();
        }

        private void save(object sender, EventArgs e) {
            ViewModel.EditSaveCommand.Execute();
        }
    }
}

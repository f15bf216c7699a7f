/*
 * A user-list page that wires its controls to the UsersViewModel held in BindingContext. The list
 * shows Users, and tapping an item passes that User to SelectUser. The add button and the
 * AddNewUser tap both run AddNewUser, and segment changes set SelectedSegment. Each time the page
 * appears, it clears the selection and runs RefreshCommand.
 */
using System;
using Melvavel.Models;
using Melvavel.ViewModels;
using Xamarin.Forms;
using SegmentedControl.FormsPlugin.Abstractions;
using Prism.Navigation;
using Acr.UserDialogs;

namespace Melvavel.Views
{
    public partial class UsersView : ContentPage
    {
        UsersViewModel ViewModel => BindingContext as UsersViewModel;
        protected override void OnAppearing()
        {
            // Clearing the selection first means that tapping the same user again after coming
            // back still raises ItemSelected.
            UsersList.SelectedItem = null;
            ViewModel.RefreshCommand.Execute();
        }

        public UsersView ()
        {
            try { InitializeComponent(); }
            catch(Exception) { }
            NavigationPage.SetHasNavigationBar(this, false);

            Padding = new Thickness(0, 35, 0, 0);

            // On iOS the button is 60 by 60; on other platforms it is 80 wide and 90 high.
            FAB.HeightRequest = Device.RuntimePlatform == Device.iOS ? 60 : 90;
            FAB.WidthRequest = Device.RuntimePlatform == Device.iOS ? 60 : 80;

            UsersList.SetBinding(ListView.ItemsSourceProperty, new Binding("Users"));
            UsersList.ItemSelected += OnItemSelected;
            UsersList.SetBinding(ListView.SelectedItemProperty, new Binding("SelectUser"));

            busyindicator.ViewBoxWidth = Device.RuntimePlatform == Device.iOS ? 150 : 75;
            busyindicator.ViewBoxHeight = Device.RuntimePlatform == Device.iOS ? 150 : 75;
            busyindicator.BackgroundColor = Color.Transparent;

            hamburger.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { MasterDetial.Menu.IsPresented = true; }), NumberOfTapsRequired = 1 });
            AddNewUser.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { ViewModel.AddNewUser.Execute(); }), NumberOfTapsRequired = 1 });

            SegControl.ValueChanged += SegmentValueChanged;
        }

        void SegmentValueChanged(object sender, EventArgs e)
        {
            // Any exception thrown while setting the segment is discarded, so a failed change does
            // not stop the page.
            try { ViewModel.SelectedSegment = SegControl.SelectedSegment; }
            catch(Exception){ }

        }

        void Handle_Clicked(object sender, System.EventArgs e)
        {
            ViewModel.AddNewUser.Execute();
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A null item comes from clearing the selection, as OnAppearing does, so no User is
            // passed on for it.
            if (e.SelectedItem != null)
            {
                ViewModel.SelectUser.Execute((User)e.SelectedItem);
            }

        }
    }
}

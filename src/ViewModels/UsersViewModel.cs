/*
 * Loads users from the user service and exposes them to a Prism view, filtered by a segment index.
 * The constructor starts a refresh: GetUsers fetches every user for Admin permission or only the
 * current user otherwise, caches them in _allUsers, and FilterUsers then narrows Users by
 * _selectedSegment. Changing SelectedSegment re-filters the cached list without fetching again.
 * Selecting or adding a user navigates to AddEditUsersView with a "User" parameter, though
 * selection is refused for Demo permission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Melvavel.Enums;
using Melvavel.Interfaces;
using Melvavel.Models;
using Syncfusion.Licensing;
using Xamarin.Forms;
using Prism.Navigation;
using Melvavel.Views;
using Prism.Services;
using Acr.UserDialogs;
using Prism.Events;

namespace Melvavel.ViewModels
{
    public class UsersViewModel : BaseViewModel
    {
        private readonly IUserService _userService;

        private readonly IPageDialogService _dialogService;

        /// <summary>
        /// Unfiltered cache from the last successful fetch; FilterUsers derives Users from it, so
        /// it stays null until a fetch succeeds and filtering does nothing before then.
        /// </summary>
        private List<User> _allUsers;
        private bool _isRefreshing;
        private List<User> _users;

        private bool _addButtonVisible;


        public DelegateCommand<User> SelectUser { get; }
        public DelegateCommand RefreshCommand { get; }
        public DelegateCommand AddNewUser { get; }
        /// <summary>
        /// Segment index read by FilterUsers: 0 shows all, 1 admins only, 2 non-admins; starting at
        /// 1 means the first load shows admins.
        /// </summary>
        private int _selectedSegment = 1;

        public UsersViewModel(INavigationService navigationService, IUserService usrService, IPageDialogService dialogService) : base(navigationService)
        {

            _dialogService = dialogService;
            _userService = usrService;

            DoRefresh();
            SelectUser = new DelegateCommand<User>(DoSelectUser);
            AddNewUser = new DelegateCommand(DoAddNewUser);
            RefreshCommand = new DelegateCommand(DoRefresh);
        }

        private async void DoAddNewUser()
        {
            var param = new NavigationParameters();
            // A new User goes under the same "User" key that DoSelectUser uses, so the edit page
            // receives one parameter shape for both adding and editing.
            param.Add("User", new User());
            await _navigationService.NavigateAsync("AddEditUsersView", param);
        }

        private async void DoSelectUser(User u)
        {
            // Demo permission gets an alert and no navigation.
            if (_userService.GetUserPermissions() == Permissions.Demo)
            {
                await _dialogService.DisplayAlertAsync("Permission Denied", "You can't edit Demo user!", "OK");
                return;
            }

            var param = new NavigationParameters();
            param.Add("User", u);
            await _navigationService.NavigateAsync("AddEditUsersView", param);
        }

        private async Task GetUsers()
        {
            try
            {
                IsBusy = true;
                // Users is emptied while loading; if the fetch throws, Users stays empty while
                // _allUsers keeps its earlier value.
                Users = new List<User>();

                var permission = _userService.GetUserPermissions();

                AddButtonVisible = permission == Permissions.Admin;
                
                // Non-admins get a one-item list holding only themselves; under segment 1 a
                // current user with IsAdmin false is then filtered out, leaving an empty list.
                _allUsers = permission == Permissions.Admin ? await _userService.GetAllUsers() : new List<User>(){await _userService.GetCurrentUser()};

                Users = _allUsers;


            }
            catch (Refit.ApiException ex)
            {
                var msg = StringResources.ApiErrorMessage;
                // A response body whose parsed ErrorDescription is not blank replaces the generic
                // API message.
                if (ex.HasContent)
                {
                    var contentObj = ApiError.Parse(ex.Content);
                    if (!string.IsNullOrWhiteSpace(contentObj?.ErrorDescription))
                        msg = contentObj.ErrorDescription;
                }

                await _dialogService.DisplayAlertAsync(StringResources.ApiErrorTitle, msg, "OK");
            }
            catch (Exception)
            {
                await _dialogService.DisplayAlertAsync(StringResources.GeneralErrorTitle,
                    StringResources.GeneralErrorMessage, "OK");
            }
            finally
            {
                // Runs after success and after either error path, so the busy flag is cleared in
                // every case.
                IsBusy = false;
            }
        }

        public void FilterUsers()
        {
            if (_allUsers != null)
            {
                // Values outside 0 to 2 match no case and leave Users as it was.
                switch (_selectedSegment)
                {
                    case 0:
                        Users = _allUsers;
                        break;
                    case 1:
                        Users = _allUsers.Where(x => x.IsAdmin).ToList();
                        break;
                    case 2:
                        Users = _allUsers.Where(x => x.IsAdmin == false).ToList();
                        break;
                }
            }
        }

        private async void DoRefresh()
        {

            IsRefreshing = true;
            IsRefreshing = false;

            // Filtering waits for the fetch because GetUsers assigns the unfiltered list to Users.
            await GetUsers();
            FilterUsers();

        }
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        public List<User> Users
        {
            get => _users;
            set => SetProperty(ref _users, value);
        }

        public bool AddButtonVisible
        {
            get => _addButtonVisible;
            set => SetProperty(ref _addButtonVisible, value);
        }

        public int SelectedSegment
        {
            get => _selectedSegment;
            set
            {

                // Negative values such as -1 are ignored, keeping the previous segment and filter.
                if (value > -1)
                {
                    SetProperty(ref _selectedSegment, value);

                    FilterUsers();
                }
            }
        }
    }
}

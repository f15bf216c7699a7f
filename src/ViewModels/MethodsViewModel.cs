using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Melvavel.Interfaces;
using Melvavel.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvavel.ViewModels
{
    /// <summary>
    /// Lists the available methods and opens the details page for the one tapped.
    /// </summary>
    public class MethodsViewModel : BaseViewModel
    {
        #region fields
        IMethodService _methodSvc;
        IUserDialogs _usrDialog;

        List<Method> _methods;
        private bool _noMethods;
        private bool _thereIsMethod;
        #endregion

        #region properties
        public DelegateCommand<Method> MethodClickedCommand { get; set; }
        public DelegateCommand DoRefreshCommand { get; set; }
        #endregion

        #region constructor
        public MethodsViewModel(INavigationService navigationService, IMethodService methodService, IUserDialogs dilg) : base(navigationService)
        {
            _usrDialog = dilg;
            MethodClickedCommand = new DelegateCommand<Method>(DoMethodSelected);
            DoRefreshCommand = new DelegateCommand(DoRefresh);
            _methodSvc = methodService;
        }
        #endregion

        #region methods
        /// <summary>
        /// Clears the list before loading so bound views drop the stale items while the fetch runs.
        /// ThereIsMethod and NoMethods are always set as opposites. A failed fetch is shown here,
        /// since no caller can catch it.
        /// </summary>
        private async void DoRefresh()
        {
            IsBusy = true;
            try
            {
                Methods = null;
                Methods = await _methodSvc.GetAllMethods();
                // Raised again explicitly after the assignment so the list is refreshed even when the
                // setter sees no change.
                RaisePropertyChanged("Methods");
                if (Methods.Any())
                {
                    ThereIsMethod = true;
                    NoMethods = false;
                }
                else
                {
                    ThereIsMethod = false;
                    NoMethods = true;
                }
            }
            catch (Exception e)
            {
                await _usrDialog.AlertAsync(e.Message, StringResources.ApiErrorTitle);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// DoRefresh is async void and is not awaited, so an exception after its first await is not
        /// caught by this handler; DoRefresh shows those itself.
        /// </summary>
        public async override void OnNavigatingTo(NavigationParameters parameters)
        {
            try
            {
                DoRefresh();
            }
            catch (Exception e)
            {
                await _usrDialog.AlertAsync(e.Message, StringResources.ApiErrorTitle);
            }
        }

        private async void DoMethodSelected(Method method)
        {
            NavigationParameters param = new NavigationParameters();
            // The details page reads the method under the key "CurrentMethod"; the two must match.
            param.Add("CurrentMethod", method);
            await _navigationService.NavigateAsync(nameof(Views.MethodsTypes.MethodDetailsView), param);
        }
        #endregion

        #region Public Properties
        public List<Method> Methods
        {
            get { return _methods; }
            set { SetProperty(ref _methods, value); }
        }

        public bool NoMethods
        {
            get { return _noMethods; }
            set { SetProperty(ref _noMethods, value); }
        }
        public bool ThereIsMethod
        {
            get { return _thereIsMethod; }
            set { SetProperty(ref _thereIsMethod, value); }
        }
        #endregion
    }
}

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
    /// Lists all stored results and switches between the list view and the empty view.
    /// </summary>
    public class ResultsViewModel : BaseViewModel
    {
        #region Fields
        private IResultService _resultSvc;
        private IUserDialogs _usrDialog;
        private Boolean _noResults;
        private Boolean _thereIsResults;
        private List<Result> _resultsList;

        #endregion
        #region Commands
        public DelegateCommand<Result> ResultClickedCommand { get; set; }
        public DelegateCommand DoRefreshCommand { get; set; }
        #endregion

        #region CTOR
        public ResultsViewModel(INavigationService _navigationService, IResultService resultService, IUserDialogs dilg) :base(_navigationService)
        {
            _usrDialog = dilg;
            this._resultSvc = resultService;
            ResultClickedCommand = new DelegateCommand<Result>(DoResultSelected);
            DoRefreshCommand = new DelegateCommand(DoRefresh);
        }
        #endregion
        #region Click Command Methods
        /// <summary>
        /// async void means exceptions from GetAllResults are not caught by the caller's try block,
        /// so they are shown here. Setting the list to null first makes the binding drop the old
        /// items before the new list arrives.
        /// </summary>
        private async void DoRefresh()
        {
            IsBusy = true;
            try
            {
                ResultsList = null;
                ResultsList = await _resultSvc.GetAllResults();
                // The setter above skips notification when the same instance comes back, so this raise
                // forces the view to rebind.
                RaisePropertyChanged("ResultsList");

                // ThereIsResults and NoResults are always opposite, and both are updated together.
                if (ResultsList.Any())
                {
                    ThereIsResults = true;
                    NoResults = false;
                }
                else
                {
                    ThereIsResults = false;
                    NoResults = true;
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
        /// DoRefresh is async void and is not awaited, so this catch sees only exceptions thrown
        /// before its first await; DoRefresh shows the later ones itself.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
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

        /// <summary>
        /// The key "CurrentResult" must match what ResultDetailsViewModel reads in OnNavigatingTo.
        /// </summary>
        private async void DoResultSelected(Result result)
        {
            var nav = new NavigationParameters();
            nav.Add("CurrentResult", result);
            await this._navigationService.NavigateAsync("ResultDetailsView", nav);
        }
        #endregion

        #region Properties

        public Boolean NoResults
        {
            get { return this._noResults; }
            set { this.SetProperty(ref _noResults, value); }
        }
        public Boolean ThereIsResults
        {
            get => _thereIsResults;
            set => this.SetProperty(ref _thereIsResults, value);
        }
        public List<Result> ResultsList
        {
            get => _resultsList;
            set => this.SetProperty(ref _resultsList, value);
        }
        #endregion
    }
}

/*
 * Lets the user request a report on one result by email, optionally protected by a password.
 * Navigation hands in the result and prefills the recipient from the logged-in user; SubmitReport
 * then validates the input, builds a ReportParameters and calls the result service. On success it
 * alerts and navigates back, and every failure ends in an alert rather than an exception.
 */
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Refit;
using Melvavel.Enums;
using Melvavel.Helper;
using Melvavel.Interfaces;
using Melvavel.Models;
using System;
using System.Collections.Generic;

namespace Melvavel.ViewModels
{
    public class ReportViewModel : BaseViewModel
    {
        #region fields
        IAuthenticationService _authSvc;
        IResultService _resultSvc;
        IUserDialogs _dialogService;

        String _emailList;
        ReportFormat _selectedreportFormat;

        string _reportPassword;
        string _reportConfirmPassword;


        Result _selectedResult;
        #endregion

        #region properties
        public DelegateCommand SubmitReport { get; }
        public DelegateCommand GoBackCommand { get; }
        #endregion

        #region constructor
        public ReportViewModel( INavigationService _navigationService,
                                IAuthenticationService _authSvcs,
                                IResultService _resultSvcs,
                                IUserDialogs idgSvc) : base(_navigationService)
        {
            _authSvc = _authSvcs;
            _resultSvc = _resultSvcs;
            _dialogService = idgSvc;

            SubmitReport = new DelegateCommand(DoSubmit);
            GoBackCommand = new DelegateCommand(GoBack);
            // Starts on the plain PDF format, so the password checks in DoSubmit are skipped until
            // the user picks SecuredPDF.
            SelectedReportFormat = ReportFormat.MelvavelPdfReport;
        }
        #endregion

        #region methods

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // SelectedResult stays unset when the parameter is missing; DoSubmit then throws on
            // reading its Id and shows the general error alert.
            if (parameters.ContainsKey("SelectedResult"))
            {
                SelectedResult = (Result)parameters["SelectedResult"];
            }
            // Runs on every navigation to the page, so any address the user typed is replaced by
            // the logged-in user's email.
            EmailList = _authSvc.LoggedUser.Email;
        }

        private void GoBack()
        {
            _navigationService.GoBackAsync();
        }

        private async void DoSubmit()
        {
            // A local copy, so the format swap below changes what is sent without changing the
            // bound SelectedReportFormat.
            var reportFormat = SelectedReportFormat;
            if (String.IsNullOrWhiteSpace(EmailList))
            {
                await _dialogService.AlertAsync(StringResources.EmailMessage, StringResources.EmailTitle, "OK");
                return;
            }

            if (!Validation.IsEmailVaild(EmailList, false))
            {
                await _dialogService.AlertAsync(StringResources.EmailFormatMessage, StringResources.EmailTitle, "OK");
                return;
            }

            // The mismatch is checked before emptiness, so two different passwords get the
            // matching alert even if one is blank.
            if (ReportPassword != ReportConfirmPassword && reportFormat == ReportFormat.SecuredPDF)
            {
                await _dialogService.AlertAsync(StringResources.MatchingPassword, StringResources.GeneralErrorTitle, "OK");
                return;
            }

            if (reportFormat == ReportFormat.SecuredPDF && String.IsNullOrWhiteSpace(ReportPassword))
            {
                await _dialogService.AlertAsync(StringResources.PasswordEmpty, StringResources.GeneralErrorTitle, "OK");
                return;
            }


            var currentUser = _authSvc.LoggedUser;
            try
            {
                // A secured request goes out as MelvavelPdfReport carrying a password. For
                // example, SecuredPDF with password "x" sends ReportType MelvavelPdfReport and
                // Password "x".
                if (reportFormat == ReportFormat.SecuredPDF)
                {
                    reportFormat = ReportFormat.MelvavelPdfReport;
                }
                else
                {
                    // Clears any password typed earlier so a non-secured report is sent without
                    // one. This also empties the bound field.
                    ReportPassword = "";
                }
                //Create report parameters
                var reportParameters = new ReportParameters()
                {
                    SerialNumber = new List<string> { SelectedResult.Id },
                    Recipients = EmailList,
                    RequestCreated = DateTime.Now.ToLocalTime(),
                    Requestor = currentUser.Username,
                    ReportType = reportFormat,
                    Password = ReportPassword
                };

                var result = await _resultSvc.GenerateReport(reportParameters);
                // A false result ends the submit with no alert, leaving the user on the page.
                if (!result)
                    return;

                await _dialogService.AlertAsync(StringResources.ReportSuccessMessage, StringResources.ReportSuccessTitle, "OK");
                await _navigationService.GoBackAsync();
            }
            catch (ApiException)
            {
                await _dialogService.AlertAsync(StringResources.ApiErrorMessage, StringResources.ApiErrorTitle, "OK");
            }
            catch (Exception)
            {
                await _dialogService.AlertAsync(StringResources.GeneralErrorMessage, StringResources.GeneralErrorTitle, "OK");
            }
        }
        #endregion

        #region Public Properties
        public String EmailList
        {
            get { return _emailList; }
            set { SetProperty(ref _emailList, value); }
        }

        public ReportFormat SelectedReportFormat
        {
            get { return _selectedreportFormat; }
            set { SetProperty(ref _selectedreportFormat, value); }
        }


        public String ReportPassword
        {
            get { return _reportPassword; }
            set { SetProperty(ref _reportPassword, value); }
        }

        public String ReportConfirmPassword
        {
            get { return _reportConfirmPassword; }
            set { SetProperty(ref _reportConfirmPassword, value); }
        }


        public Result SelectedResult
        {
            get { return _selectedResult; }
            set { SetProperty(ref _selectedResult, value); }
        }
        #endregion
    }
}

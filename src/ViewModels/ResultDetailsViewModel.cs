/*
 * Backs a detail screen for one stored measurement result and its method. When the screen is
 * navigated to, OnNavigatingTo takes the Result passed under "CurrentResult", fills the carousel
 * with a results view and a method view chosen by the result's mode plus a device information
 * view, and copies method settings into bindable properties. UpdateScreenTitle maps the carousel
 * position to the title and to which of the three tab bars is highlighted. The commands go back,
 * open Reports with the same Result, or delete the result after a confirmation dialog and then go
 * back.
 */
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Melvavel.Interfaces;
using Melvavel.Models;
using Melvavel.Views.MethodsTypes;
using Melvavel.Views.ResultsTypes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Melvavel.ViewModels
{
    /// <summary>
    /// Every value the page shows comes from CurrentResult, so the rest of the class expects
    /// OnNavigatingTo to have run first.
    /// </summary>
    public class ResultDetailsViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Used only to delete the current result.
        /// </summary>
        private IResultService _resultSvc;
        private IUserDialogs _dialogService;
        private string _equationType;
        private string _equationFactors;
        private string _waveLengths;
        /// <summary>
        /// Set from the navigation parameter and read by every later step of OnNavigatingTo and by
        /// the delete and report commands.
        /// </summary>
        private Result _currentResult;
        private Color _resultsDataBarColor;
        private Color _deviceInformationBarColor;
        private Color _methodsTabBarColor;
        private string _screenTitle;
        private string _interval;
        private string _factor;
        private string _reread;
        private string _unit;
        private double _readingValue;
        private string _readingMeasurementMode;
        private string _parameterMeasurementMode;
        private double _concentrationValue;
        private string _concentrationUnit;
        private int _curveFit;
        private bool _automaticReplicates;
        private bool _isAccessoryAvailable;
        private bool _isStandardsAvailable;
        private bool _fabVisible;
        private int _replicateCount;
        private string _startOnValue;
        private string _runTime;
        private string _lagTime;
        private string _startWaveLength;
        private string _endWaveLength;
        private int _waveLength;
        /// <summary>
        /// Replaced with empty placeholder objects when the stored accessory data is incomplete, so
        /// bindings into it still find objects to read.
        /// </summary>
        private AccessoryVm _accessory;
        /// <summary>
        /// Replaced with a new collection on each navigation, so pages from an earlier visit never
        /// pile up.
        /// </summary>
        private ObservableCollection<View> _caroueselItemsSource;
        private ObservableCollection<DataPoint> _spectrumGraphDataPoints;
        #endregion
        /// <summary>
        /// Created once in the constructor and never replaced, so bindings to them stay valid.
        /// </summary>
        public DelegateCommand GoBackCommand { get; }
        public DelegateCommand GoReportsCommand { get; }
        public DelegateCommand DeleteResultCommand { get; }
        /// <summary>
        /// The starting title and bar colors match what UpdateScreenTitle(0) sets, so the first
        /// carousel page and the header agree before any swipe.
        /// </summary>
        public ResultDetailsViewModel(INavigationService _navigationService, IResultService resultService, IUserDialogs _dialog) :base(_navigationService)
        {
            _resultSvc = resultService;
            _dialogService = _dialog;
            GoBackCommand = new DelegateCommand(GoBack);
            GoReportsCommand = new DelegateCommand(GoReports);
            DeleteResultCommand = new DelegateCommand(DeleteResult);
            ScreenTitle = "Result Data";
            // The cast requires the PrimaryColor application resource to hold a Color.
            ResultsDataBarColor = (Color)Xamarin.Forms.Application.Current.Resources["PrimaryColor"];
            DeviceInformationBarColor = Color.Gray;
            MethodsTabBarColor = Color.Gray;
            // Both availability flags start true, and the view model only ever sets them to false,
            // in OnNavigatingTo.
            IsAccessoryAvailable = true;
            IsStandardsAvailable = true;
            FabVisible = false;
        }

        /// <summary>
        /// Only shows the dialog; the deletion itself runs in doDelete, which the dialog calls with
        /// the user's choice.
        /// </summary>
        private void DeleteResult()
        {
            ConfirmConfig confirmConfig = new ConfirmConfig();
            confirmConfig.Title = "Warning";
            confirmConfig.Message = "You are going to delete this result, Continue?";
            confirmConfig.OkText = "Yes";
            confirmConfig.CancelText = "Cancel";
            // The dialog calls this with true for the Yes button and false for Cancel.
            confirmConfig.OnAction = doDelete;
            _dialogService.Confirm(confirmConfig);
        }

        /// <summary>
        /// Cancel does nothing. On Yes, GoBackAsync runs only after DeleteResult has completed, so
        /// the earlier screen is shown after the record has been removed.
        /// </summary>
        private async void doDelete(bool confirmed)
        {
            if (confirmed)
            {
                await _resultSvc.DeleteResult(this.CurrentResult.Id);
                await _navigationService.GoBackAsync();
            }
        }

        /// <summary>
        /// The Reports page gets the same Result instance under the key "SelectedResult", which
        /// differs from the key this screen reads.
        /// </summary>
        private async void GoReports()
        {
            var nav = new NavigationParameters();
            nav.Add("SelectedResult", this.CurrentResult);
            await this._navigationService.NavigateAsync("Reports", nav);
        }

        /// <summary>
        /// Any exception while reading the result is shown as an error, and a step that throws leaves
        /// every later property at its previous or default value.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            try
            {

                // Built before CurrentResult is read, so even when a later step throws, the
                // carousel is a fresh collection.
                CaroueselItemsSource = new ObservableCollection<View>();
                // Without the key, CurrentResult keeps its earlier value. If that is still null,
                // the switch below throws and the catch shows the general error.
                if (parameters.ContainsKey("CurrentResult"))
                {
                    CurrentResult = (Result)parameters["CurrentResult"];
                }
                // Each known mode adds its results page and then its method page, so the carousel
                // holds three pages in the order 0, 1 and 2 that UpdateScreenTitle expects. An
                // unmatched mode adds no pages here, and the carousel then holds only the device
                // information page.
                switch (CurrentResult.MethodModeName)
                {
                    case "concentration_result":
                        CaroueselItemsSource.Add(new ConcentrationView());
                        CaroueselItemsSource.Add(new ConcentrationMethodView());
                        break;
                    case "photometrics_result":
                        CaroueselItemsSource.Add(new PhotometricsView());
                        CaroueselItemsSource.Add(new PhotometricsMethodView());
                        break;
                    case "quantitation_result":
                        CaroueselItemsSource.Add(new QuantitationView());
                        CaroueselItemsSource.Add(new QuantationMethodView());
                        break;
                    case "kinetics_result":
                        CaroueselItemsSource.Add(new KineticsView());
                        CaroueselItemsSource.Add(new KineticsMethodView());
                        break;
                    case "spectrum_result":
                        CaroueselItemsSource.Add(new SpectrumView());
                        CaroueselItemsSource.Add(new SpectrumMethodView());
                        break;
                    case "multiwavelength_result":
                        CaroueselItemsSource.Add(new MultiWaveView());
                        CaroueselItemsSource.Add(new MultiWaveMethodView());
                        break;
                }
                // Always added last, after any mode pages.
                CaroueselItemsSource.Add(new DeviceInformationView());
                // The Y values are scaled by 100 on copies, so the shared Result keeps its own
                // values and navigating to it again shows the same curve (0.5 becomes 50).
                if (CurrentResult.Curve != null)
                {
                    // When Curve is null, SpectrumGraphDataPoints is not assigned and keeps
                    // whatever value it had before.
                    SpectrumGraphDataPoints = new ObservableCollection<DataPoint>(CurrentResult.Curve.Points.Select(p => new DataPoint { XValue = p.XValue, YValue = p.YValue * 100 }));
                }
                //Accessory Methods Determination
                Accessory = CurrentResult.Method.Accessory;
                // The null checks come before the member reads, and || short-circuits, so a null
                // Accessory never has its members touched. An empty turret list or an empty
                // accessory type counts as having no accessory.
                if (Accessory == null || Accessory.CellChangerProperties == null || Accessory.Turrets == null || Accessory.Turrets.Count == 0
                    || string.IsNullOrEmpty(Accessory.AccessoryType))
                {
                    // The placeholder holds exactly one default turret, so a binding to the first
                    // turret still resolves.
                    IsAccessoryAvailable = false;
                    this.Accessory = new AccessoryVm()
                    {
                        CellChangerProperties = new CellChangerProperties(),
                        SipperPumpProperties = new SipperPumpProperties(),
                        Turrets = new List<TurretState>(){new TurretState()}
                    };
                }
                //Standard Curves
                if (!CurrentResult.Method.StandardCurves.Any())
                {
                    // Any() needs StandardCurves to be non-null. A null list throws, and the catch
                    // reports it.
                    IsStandardsAvailable = false;
                }
                //WaveLength
                if (CurrentResult.Method.Wavelengths != null)
                {
                    // FirstOrDefault gives the element type's default, 0 for a number, when the
                    // list is empty.
                    this.WaveLength = CurrentResult.Method.Wavelengths.FirstOrDefault();
                }
                // Each parameter is looked up by an exact, case-sensitive key, and the first entry
                // with that key is used. All eight lookups read the same Parameters collection in
                // turn.
                this.Factor = this.CurrentResult.Method.Parameters.FirstOrDefault(x => x.Key == "Factor").Value;
                this.Interval = this.CurrentResult.Method.Parameters.FirstOrDefault(x => x.Key == "Interval").Value;
                this.Reread = this.CurrentResult.Method.Parameters.FirstOrDefault(x => x.Key == "Reread Replicates").Value;
                this.Unit = this.CurrentResult.Method.Parameters.FirstOrDefault(x => x.Key == "Concentration Units").Value;
                this.ParameterMeasurementMode = this.CurrentResult.Method.Parameters.FirstOrDefault(x => x.Key == "Measurement Mode").Value;
                this.StartOnValue = this.CurrentResult.Method.Parameters.FirstOrDefault(x => x.Key == "Start On Value").Value;
                this.LagTime = this.CurrentResult.Method.Parameters.FirstOrDefault(x => x.Key == "Lag Time").Value;
                this.RunTime = this.CurrentResult.Method.Parameters.FirstOrDefault(x => x.Key == "Run Time").Value;
                // Missing wavelengths show as "--". For example, [254] gives a start of "254" and
                // an end of "--", and [254, 365] gives "254" and "365".
                this.StartWaveLength = CurrentResult.Method.Wavelengths != null && CurrentResult.Method.Wavelengths.Count > 0 ? CurrentResult.Method.Wavelengths[0].ToString() : "--";
                this.EndWaveLength = CurrentResult.Method.Wavelengths != null && CurrentResult.Method.Wavelengths.Count > 1 ? CurrentResult.Method.Wavelengths[1].ToString() : "--";

                //Parameters available in standards
                if ((CurrentResult.MethodModeName == "concentration_result" || CurrentResult.MethodModeName == "quantitation_result")
                    && CurrentResult.Method.StandardCurves.Count > 0)
                {
                    // Only the first standard curve is shown. The Count check in the condition
                    // above makes indexing [0] safe. For other modes, these properties keep their
                    // earlier values.
                    this.ConcentrationValue = CurrentResult.Method.StandardCurves[0].ConcentrationValue;
                    this.ConcentrationUnit = CurrentResult.Method.StandardCurves[0].ConcentrationUnits;
                    this.CurveFit = CurrentResult.Method.StandardCurves[0].CurveFit;
                    this.AutomaticReplicates = CurrentResult.Method.StandardCurves[0].AutomaticReplicates;
                    this.ReplicateCount = CurrentResult.Method.StandardCurves[0].ReplicateCount;
                    // The ?. makes a null Readings list compare as null > 0, which is false, so
                    // this block is skipped rather than throwing.
                    if (CurrentResult.Method.StandardCurves[0].Readings?.Count > 0)
                    {
                        this.ReadingValue = CurrentResult.Method.StandardCurves[0].Readings[0].Value;
                        this.ReadingMeasurementMode = CurrentResult.Method.StandardCurves[0].Readings[0].MeasurementMode;
                    }
                }

                //Multiwave Specifics
                if (CurrentResult.Method.MethodMode == "multiwavelength_method")
                {
                    // This branch is chosen by the method's MethodMode rather than the result's
                    // MethodModeName.
                    this.EquationType = CurrentResult.Method.Equation.EquationType;
                    // Reset to empty first, so the loop does not append to text from an earlier
                    // visit.
                    this.WaveLengths = "";
                    foreach (var element in CurrentResult.Method.Wavelengths)
                    {
                        // Every entry gets a trailing ", ", and only the last one is removed
                        // afterwards. So 254, 365 first becomes "254, 365, " and then "254, 365".
                        this.WaveLengths += element + ", ";
                    }
                    // An empty list leaves the string empty: LastIndexOf finds nothing, and
                    // ReplaceLastOccurrence returns its input unchanged.
                    this.WaveLengths = ReplaceLastOccurrence(this.WaveLengths, ", ", "");
                    this.EquationFactors = "";
                    foreach (var element in CurrentResult.Method.Equation.Factors)
                    {
                        // Each factor is turned into text by string concatenation, which formats
                        // numbers with the current culture, so the decimal separator can differ
                        // between devices.
                        this.EquationFactors += element + ", ";
                    }
                    // For example, factors 1.2 and 0.8 become "1.2, 0.8, " and then "1.2, 0.8".
                    this.EquationFactors = ReplaceLastOccurrence(this.EquationFactors, ", ", "");
                }
            }
            catch (Exception)
            {
                // The alert is not awaited, so OnNavigatingTo returns while it is still shown.
                _dialogService.Alert(StringResources.GeneralErrorMessage, StringResources.GeneralErrorTitle);
            }

        }

        /// <summary>
        /// Replace The last Coincidence
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Find"></param>
        /// <param name="Replace"></param>
        /// <returns></returns>
        private string ReplaceLastOccurrence(string Source, string Find, string Replace)
        {
            // Returns -1 when Find does not occur, including when Source is empty.
            int place = Source.LastIndexOf(Find);

            if (place == -1)
                return Source;

            // Cuts Find out at its last position and puts Replace in the same place. For "254,
            // 365, " the last ", " is at index 8, so removing two characters and inserting ""
            // gives "254, 365".
            return Source.Remove(place, Find.Length).Insert(place, Replace);
        }

        private void GoBack()
        {
            // The task returned by GoBackAsync is not awaited, so GoBack returns before navigation
            // finishes.
            this._navigationService.GoBackAsync();
        }

        /// <summary>
        /// Index 0 selects the results page and 1 the method page. Any other value, including a
        /// negative one, selects device information. In every branch exactly one bar gets the
        /// primary color and the other two are gray.
        /// </summary>
        public void UpdateScreenTitle(int index)
        {
            if (index == 0)
            {
                ScreenTitle = "Result Data";
                ResultsDataBarColor = (Color)Xamarin.Forms.Application.Current.Resources["PrimaryColor"];
                DeviceInformationBarColor = Color.Gray;
                MethodsTabBarColor = Color.Gray;
            }
            else if (index == 1)
            {
                ScreenTitle = "Method";
                MethodsTabBarColor = (Color)Xamarin.Forms.Application.Current.Resources["PrimaryColor"];
                DeviceInformationBarColor = Color.Gray;
                ResultsDataBarColor = Color.Gray;
            }
            else
            {
                ScreenTitle = "Device Information";
                DeviceInformationBarColor = (Color)Xamarin.Forms.Application.Current.Resources["PrimaryColor"];
                ResultsDataBarColor = Color.Gray;
                MethodsTabBarColor = Color.Gray;
            }
        }

        #region Properties
        /// <summary>
        /// Like the other properties that use SetProperty, this raises a change notification only
        /// when the new value differs from the stored one.
        /// </summary>
        public string EquationType
        {
            get => _equationType;
            set => this.SetProperty(ref _equationType, value);
        }
        public string EquationFactors
        {
            get => _equationFactors;
            set => this.SetProperty(ref _equationFactors, value);
        }
        public string WaveLengths
        {
            get => _waveLengths;
            set => this.SetProperty(ref _waveLengths, value);
        }
        /// <summary>
        /// Assigned in OnNavigatingTo and read by the delete and reports commands, so it must be
        /// set before either of them runs.
        /// </summary>
        public Result CurrentResult
        {
            get => _currentResult;
            set => this.SetProperty(ref _currentResult, value);
        }
        public Color ResultsDataBarColor
        {
            get => _resultsDataBarColor;
            set => this.SetProperty(ref _resultsDataBarColor, value);
        }
        public Color DeviceInformationBarColor
        {
            get => _deviceInformationBarColor;
            set => this.SetProperty(ref _deviceInformationBarColor, value);
        }
        public Color MethodsTabBarColor
        {
            get => _methodsTabBarColor;
            set => this.SetProperty(ref _methodsTabBarColor, value);
        }
        public string ScreenTitle
        {
            get => _screenTitle;
            set => this.SetProperty(ref _screenTitle, value);
        }
        public string Interval
        {
            get => _interval;
            set => this.SetProperty(ref _interval, value);
        }
        public string Factor
        {
            get => _factor;
            set => this.SetProperty(ref _factor, value);
        }
        public string Reread
        {
            get => _reread;
            set => this.SetProperty(ref _reread, value);
        }
        public string Unit
        {
            get => _unit;
            set => this.SetProperty(ref _unit, value);
        }
        public double ReadingValue
        {
            get => _readingValue;
            set => this.SetProperty(ref _readingValue, value);
        }
        public string ReadingMeasurementMode
        {
            get => _readingMeasurementMode;
            set => this.SetProperty(ref _readingMeasurementMode, value);
        }
        public string ParameterMeasurementMode
        {
            get => _parameterMeasurementMode;
            set => this.SetProperty(ref _parameterMeasurementMode, value);
        }
        public double ConcentrationValue
        {
            get => _concentrationValue;
            set => this.SetProperty(ref _concentrationValue, value);
        }
        public string ConcentrationUnit
        {
            get => _concentrationUnit;
            set => this.SetProperty(ref _concentrationUnit, value);
        }
        public int CurveFit
        {
            get => _curveFit;
            set => this.SetProperty(ref _curveFit, value);
        }
        public bool AutomaticReplicates
        {
            get => _automaticReplicates;
            set => this.SetProperty(ref _automaticReplicates, value);
        }
        public bool IsAccessoryAvailable
        {
            get => _isAccessoryAvailable;
            set => this.SetProperty(ref _isAccessoryAvailable, value);
        }
        public bool IsStandardsAvailable
        {
            get => _isStandardsAvailable;
            set => this.SetProperty(ref _isStandardsAvailable, value);
        }
        /// <summary>
        /// Set to false in the constructor and not changed anywhere else in this class.
        /// </summary>
        public bool FabVisible {
            get => _fabVisible;
            set => this.SetProperty(ref _fabVisible, value);
        }
        public int ReplicateCount
        {
            get => _replicateCount;
            set => this.SetProperty(ref _replicateCount, value);
        }
        public string StartOnValue
        {
            get => _startOnValue;
            set => this.SetProperty(ref _startOnValue, value);
        }
        public string RunTime
        {
            get => _runTime;
            set => this.SetProperty(ref _runTime, value);
        }
        public string LagTime
        {
            get => _lagTime;
            set => this.SetProperty(ref _lagTime, value);
        }
        public string StartWaveLength
        {
            get => _startWaveLength;
            set => this.SetProperty(ref _startWaveLength, value);
        }
        public string EndWaveLength {
            get => _endWaveLength;
            set => this.SetProperty(ref _endWaveLength, value);
        }
        public int WaveLength {
            get => _waveLength;
            set => this.SetProperty(ref _waveLength, value);
        }
        public AccessoryVm Accessory {
            get => _accessory;
            set => this.SetProperty(ref _accessory, value);
        }
        public ObservableCollection<View> CaroueselItemsSource
        {
            get => _caroueselItemsSource;

            // This setter raises a change notification on every assignment, even for the same
            // instance, unlike the SetProperty-based setters.
            set
            {
                _caroueselItemsSource = value;
                RaisePropertyChanged(nameof(CaroueselItemsSource));
            }
        }
        /// <summary>
        /// Holds scaled copies of the curve points, built in OnNavigatingTo only when the result
        /// has a curve.
        /// </summary>
        public ObservableCollection<DataPoint> SpectrumGraphDataPoints {
            get => _spectrumGraphDataPoints;
            set => this.SetProperty(ref _spectrumGraphDataPoints, value);
        }
        #endregion

    }
}

namespace Melvavel.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using Acr.UserDialogs;
    using Prism.Commands;
    using Prism.Navigation;
    using Melvavel.Interfaces;
    using Melvavel.Models;
    using Melvavel.Services;
    using System;
    using Xamarin.Forms;
    using Views.MethodsTypes;
    using System.Collections.Generic;

    /// <summary>
    /// Method details view model.
    /// </summary>
    public class MethodDetailsViewModel : BaseViewModel
    {
        private IMethodService _methodSvc;
        private IUserDialogs _dialogService;
        private bool _isStandardsAvailable;
        private double _readingValue;
        private string _equationType;
        private string _readingMeasurementMode;
        private double _concentrationValue;
        private string _equationFactors;
        private string _waveLengths;
        private string _concentrationUnit;
        private bool _fabVisible;
        private int _curveFit;
        private bool _automaticReplicates;
        private bool _isAccessoryAvailable;
        private string _startWaveLength;
        private string _endWaveLength;
        private int _replicateCount;
        private AccessoryVm _accessory;
        private Result _currentResult;
        private Method _currentMethod;
        /// <summary>
        /// The _results data bar color.
        /// </summary>
        private Color _resultsDataBarColor;
        /// <summary>
        /// The _device information bar color.
        /// </summary>
        private Color _deviceInformationBarColor;
        /// <summary>
        /// The _screen title.
        /// </summary>
        private string _screenTitle;
        /// <summary>
        /// The _wave length.
        /// </summary>
        private int _waveLength;
        /// <summary>
        /// The _factor.
        /// </summary>
        private string _factor;
        /// <summary>
        /// The _unit.
        /// </summary>
        private string _unit;
        /// <summary>
        /// The _reread.
        /// </summary>
        private string _reread;
        /// <summary>
        /// The _interval.
        /// </summary>
        private string _interval;
        /// <summary>
        /// The _start on value.
        /// </summary>
        private string _startOnValue;
        /// <summary>
        /// The _parameter measurement.
        /// </summary>
        private string _parameterMeasurement;
        /// <summary>
        /// The _run time.
        /// </summary>
        private string _runTime;
        /// <summary>
        /// The _lag time.
        /// </summary>
        private string _lagTime;
        /// <summary>
        /// The _carouesel item source.
        /// </summary>
        private ObservableCollection<View> _caroueselItemsSource;
        /// <summary>
        /// The spectrumGraphDataPoints
        /// </summary>
        private ObservableCollection<DataPoint> _spectrumGraphDataPoints;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MethodDetailsViewModel"/> class.
        /// </summary>
        /// <param name="_navigationService">
        /// Navigation service.
        /// </param>
        /// <param name="methodService">
        /// Method svc.
        /// </param>
        public MethodDetailsViewModel(INavigationService _navigationService,IMethodService methodService,IUserDialogs _dialog) : base(_navigationService)
        {
            // The initial title and bar colours match UpdateScreenTitle(0), so the first page
            // looks the same before and after the first swipe. The availability flags start true,
            // and OnNavigatingTo can only clear them.
            _methodSvc = methodService;
            _dialogService = _dialog;
            GoBackCommand = new DelegateCommand(GoBack);
            DeleteMethodCommand = new DelegateCommand(DeleteMethod);
            ScreenTitle = "Parameters";
            // The "PrimaryColor" key must exist in the application resources; the
            // ResourceDictionary indexer throws for a missing key.
            ResultsDataBarColor = (Color)Application.Current.Resources["PrimaryColor"];
            DeviceInformationBarColor = Color.Gray;
            IsStandardsAvailable = true;
            IsAccessoryAvailable = true;
            FabVisible = true;
        }

        /// <summary>
        /// The delete method.
        /// </summary>
        private void DeleteMethod()
        {
            // The confirm dialog does not block. doDelete is invoked later with the user's choice.
            ConfirmConfig confirmConfig = new ConfirmConfig();
            confirmConfig.Title = "Warning";
            confirmConfig.Message = "You are going to delete this method, Continue?";
            confirmConfig.OkText = "Yes";
            confirmConfig.CancelText = "Cancel";
            confirmConfig.OnAction = doDelete;
            _dialogService.Confirm(confirmConfig);
        }

        /// <summary>
        /// Cancelling does nothing. On "Yes" the page navigates back only after the delete call has
        /// completed.
        /// </summary>
        private async void doDelete(bool confirmed) {
            if (confirmed) {
                await _methodSvc.DeleteMethod(CurrentMethod.Id);
                await _navigationService.GoBackAsync();
            }
        }

        /// <summary>
        /// The delete method command.
        /// </summary>
        public DelegateCommand DeleteMethodCommand { get; }

        /// <summary>
        /// The on navigating to.
        /// </summary>
        /// <param name="parameters">
        /// Parameters.
        /// </param>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // The carousel is replaced before the key check, so a navigation without
            // "CurrentMethod" still leaves it empty rather than showing the previous method's
            // view.
            CaroueselItemsSource = new ObservableCollection<View>();
            if (parameters.ContainsKey("CurrentMethod"))
            {
                CurrentMethod = (Method)parameters["CurrentMethod"];
                try
                {

                    if (CurrentMethod != null)
                    {
                        // Exactly one view is added per known mode; any other MethodMode string
                        // leaves the carousel with no items.
                        switch (CurrentMethod.MethodMode)
                        {
                            case "concentration_method":
                                CaroueselItemsSource.Add(
                                    new ConcentrationMethodView());
                                break;
                            case "photometrics_method":
                                CaroueselItemsSource.Add(
                                    new PhotometricsMethodView());
                                break;
                            case "quantitation_method":
                                CaroueselItemsSource.Add(
                                    new QuantationMethodView());
                                break;
                            case "kinetics_method":
                                CaroueselItemsSource.Add(
                                    new KineticsMethodView());
                                break;
                            case "spectrum_method":
                                CaroueselItemsSource.Add(
                                    new SpectrumMethodView());
                                break;
                            case "multiwavelength_method":
                                CaroueselItemsSource.Add(
                                    new MultiWaveMethodView());
                                break;
                        }
                    }

                    // Any exception thrown from here to the end of the block is caught below and
                    // shown, and the remaining assignments are skipped, so later properties keep
                    // their earlier values.
                    CurrentResult = new Result();
                    CurrentResult.Method = CurrentMethod;
                    Accessory = CurrentResult.Method.Accessory;

                    // Any missing piece of accessory setup marks the accessory as unavailable.
                    // Accessory is then swapped for a placeholder with empty property objects and
                    // one default turret, so bindings still have objects to read.
                    if (Accessory == null || Accessory.CellChangerProperties == null || Accessory.Turrets == null || Accessory.Turrets.Count == 0 || string.IsNullOrEmpty(Accessory.AccessoryType)) {
                        IsAccessoryAvailable = false;
                        Accessory = new AccessoryVm() {
                            CellChangerProperties = new CellChangerProperties(),
                            SipperPumpProperties = new SipperPumpProperties(),
                            Turrets = new List<TurretState>(){
                                new TurretState()
                            }
                        };
                    }

                    // IsStandardsAvailable starts true in the constructor and is only ever lowered
                    // here, never raised back.
                    if (!CurrentMethod.StandardCurves.Any())
                    {
                        IsStandardsAvailable = false;
                    }
                    
                    // Shows "--" when there are too few wavelengths: [260, 280] gives "260" and
                    // "280", while [260] gives "260" and "--".
                    StartWaveLength = CurrentMethod.Wavelengths != null &&  CurrentMethod.Wavelengths.Count > 0 ? CurrentResult.Method.Wavelengths[0].ToString() : "--";
                    EndWaveLength = CurrentMethod.Wavelengths != null && CurrentMethod.Wavelengths.Count > 1 ? CurrentResult.Method.Wavelengths[1].ToString() : "--";

                    // A missing or empty list yields 0.
                    WaveLength = CurrentMethod.Wavelengths?.FirstOrDefault() ?? 0;
                    // Each lookup takes the first parameter whose key matches exactly; string ==
                    // is ordinal and case-sensitive, so "factor" would not match "Factor".
                    Factor = CurrentMethod.Parameters.FirstOrDefault(
                        x => x.Key == "Factor").Value;
                    Reread = CurrentMethod.Parameters.FirstOrDefault(
                        x => x.Key == "Reread Replicates").Value;
                    ParameterMeasurementMode = CurrentMethod.Parameters.FirstOrDefault(
                        x => x.Key == "Measurement Mode").Value;
                    StartOnValue = CurrentMethod.Parameters.FirstOrDefault(
                        x => x.Key == "Start On Value").Value;
                    Interval = CurrentMethod.Parameters.FirstOrDefault(
                        x => x.Key == "Interval").Value;
                    LagTime = CurrentMethod.Parameters.FirstOrDefault(
                        x => x.Key == "Lag Time").Value;
                    RunTime = CurrentMethod.Parameters.FirstOrDefault(
                        x => x.Key == "Run Time").Value;
                    Unit = CurrentMethod.Parameters.FirstOrDefault(
                        x => x.Key == "Concentration Units").Value;
                    // Every occurrence of the text decoded from this two-byte table is removed
                    // from the unit; a null unit is left as is.
                    if(Unit != null) {
                        Unit = Unit.Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 176, 67 }), "");
                    }

                    if (CurrentMethod.MethodMode == "concentration_method"||CurrentMethod.MethodMode == "quantitation_method")
                    {
                        // Only the first standard curve, and the first reading of that curve, feed
                        // these fields.
                        if (CurrentResult.Method.StandardCurves.Count > 0)
                        {
                            ConcentrationValue = CurrentResult.Method.StandardCurves[0].ConcentrationValue;
                            ConcentrationUnit = CurrentResult.Method.StandardCurves[0].ConcentrationUnits;
                            CurveFit = CurrentResult.Method.StandardCurves[0].CurveFit;
                            AutomaticReplicates = CurrentResult.Method.StandardCurves[0].AutomaticReplicates;
                            ReplicateCount = CurrentResult.Method.StandardCurves[0].ReplicateCount;
                            if (CurrentResult.Method.StandardCurves[0].Readings?.Count > 0)
                            {
                                ReadingValue = CurrentResult.Method.StandardCurves[0].Readings[0].Value;
                                ReadingMeasurementMode = CurrentResult.Method.StandardCurves[0].Readings[0].MeasurementMode;
                            }
                        }
                    }
                    if (CurrentMethod.MethodMode == "multiwavelength_method")
                    {
                        EquationType = CurrentMethod.Equation.EquationType;
                        WaveLengths = "";
                        // Builds "w1, w2, ..., " and then drops the last ", ": [260, 280, 320]
                        // becomes "260, 280, 320". An empty list stays "".
                        foreach (int wl in CurrentMethod.Wavelengths)
                        {
                            WaveLengths = WaveLengths + wl + ", ";
                        }

                        WaveLengths = ReplaceLastOccurrence(WaveLengths, 
                                                            ", ", 
                                                            "");
                        EquationFactors = "";
                        // Same joining as the wavelengths: factors [1.5, 2] become "1.5, 2".
                        foreach (double factor in CurrentMethod.Equation.Factors)
                        {
                            EquationFactors = EquationFactors + factor+ ", ";
                        }
                        EquationFactors = ReplaceLastOccurrence(EquationFactors, ", ", "");
                    }

                }
                catch (Exception)
                {
                    _dialogService.Alert(StringResources.GeneralErrorMessage, StringResources.GeneralErrorTitle);
                }

            }



        }
        
        /// <summary>
        /// Replaces only the last match of Find. Returns Source unchanged when Find is not found:
        /// ("a, b, ", ",", "") gives "a, b ". LastIndexOf(string) compares using the current
        /// culture.
        /// </summary>
        private string ReplaceLastOccurrence(string Source, string Find, string Replace)
        {
            int place = Source.LastIndexOf(Find);
            if (place == -1)
                return Source;
            return Source.Remove(place, Find.Length).Insert(place, Replace);
        }

        /// <summary>
        /// The go back command.
        /// </summary>
        public DelegateCommand GoBackCommand { get; }

        /// <summary>
        /// The go back.
        /// </summary>
        private void GoBack()
        {
            // The returned task is not awaited, so the command returns before navigation finishes.
            _navigationService.GoBackAsync();
        }

        /// <summary>
        /// The update screen title.
        /// </summary>
        /// <param name="index">
        /// Index.
        /// </param>
        public void UpdateScreenTitle(int index)
        {
            // Index 0 is the parameters page; every other index, including negative ones, shows
            // "Method Information". The two bars swap between the primary colour and gray so that
            // exactly one of them is highlighted.
            if (index == 0)
            {
                ScreenTitle = "Parameters";
                ResultsDataBarColor =(Color)Application.Current.Resources["PrimaryColor"];
                DeviceInformationBarColor = Color.Gray;
            }
            else
            {
                ScreenTitle = "Method Information";
                DeviceInformationBarColor = (Color)Application.Current.Resources["PrimaryColor"];
                ResultsDataBarColor = Color.Gray;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance
        /// is standards available.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is standards
        /// available; otherwise, <c>false</c>.
        /// </value>
        public bool IsStandardsAvailable
        {
            get => _isStandardsAvailable;
            set => SetProperty(ref _isStandardsAvailable, value);
        }
        
        public double ReadingValue
        {
            get => _readingValue;
            set => SetProperty(ref _readingValue, value);
        }
        public string EquationType
        {
            get => _equationType;
            set => SetProperty(ref _equationType, value);
        }
        public string ReadingMeasurementMode
        {
            get => _readingMeasurementMode;
            set => SetProperty(ref _readingMeasurementMode, value);
        }
        public double ConcentrationValue
        {
            get => _concentrationValue;
            set => SetProperty(ref _concentrationValue, value);
        }
        public string EquationFactors
        {
            get => _equationFactors;
            set => SetProperty(ref _equationFactors, value);
        }
        public string WaveLengths
        {
            get => _waveLengths;
            set => SetProperty(ref _waveLengths, value);
        }
        public string ConcentrationUnit
        {
            get => _concentrationUnit;
            set => SetProperty(ref _concentrationUnit, value);
        }

        public bool FabVisible
        {
            get => _fabVisible;
            set => SetProperty(ref _fabVisible, value);
        }
        public int CurveFit
        {
            get => _curveFit;
            set => SetProperty(ref _curveFit, value);
        }
        public bool  AutomaticReplicates
        {
            get => _automaticReplicates;
            set => SetProperty(ref _automaticReplicates, value);
        }
        public bool IsAccessoryAvailable
        {
            get => _isAccessoryAvailable;
            set => SetProperty(ref _isAccessoryAvailable, value);
        }
        public string StartWaveLength
        {
            get => _startWaveLength;
            set => SetProperty(ref _startWaveLength, value);
        }
        public string EndWaveLength
        {
            get => _endWaveLength;
            set => SetProperty(ref _endWaveLength, value);
        }
        public int ReplicateCount
        {
            get => _replicateCount;
            set => SetProperty(ref _replicateCount, value);
        }
        public AccessoryVm Accessory
        {
            get => _accessory;
            set => SetProperty(ref _accessory, value);
        }
        public Result CurrentResult
        {
            get => _currentResult;
            set => SetProperty(ref _currentResult, value);
        }
        
        public Method CurrentMethod {
            get => _currentMethod;
            set => SetProperty(ref _currentMethod, value);
        }
        
        /// <summary>
        /// Gets or sets the results data bar color.
        /// </summary>
        /// <value>
        /// The results data bar color.
        /// </value>
        public Color ResultsDataBarColor
        {
            get => _resultsDataBarColor;

            set => SetProperty(ref _resultsDataBarColor, value);
        }

        /// <summary>
        /// Gets or sets the color of the device information bar.
        /// </summary>
        /// <value>
        /// The color of the device information bar.
        /// </value>
        public Color DeviceInformationBarColor
        {
            get => _deviceInformationBarColor;

            set => SetProperty(ref _deviceInformationBarColor, value);
        }

        /// <summary>
        /// Gets or sets the screen title.
        /// </summary>
        /// <value>
        /// The screen title.
        /// </value>
        public string ScreenTitle
        {
            get => _screenTitle;

            set => SetProperty(ref _screenTitle, value);
        }

        /// <summary>
        /// Gets or sets the length of the wave.
        /// </summary>
        /// <value>
        /// The length of the wave.
        /// </value>
        public int WaveLength
        {
            get => _waveLength;

            set => SetProperty(ref _waveLength, value);
        }

        /// <summary>
        /// Gets or sets the factor.
        /// </summary>
        /// <value>
        /// The factor.
        /// </value>
        public string Factor
        {
            get => _factor;

            set => SetProperty(ref _factor, value);
        }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        public string Unit
        {
            get => _unit;

            set => SetProperty(ref _unit, value);
        }

        /// <summary>
        /// Gets or sets the reread.
        /// </summary>
        /// <value>
        /// The reread.
        /// </value>
        public string Reread
        {
            get => _reread;

            set => SetProperty(ref _reread, value);
        }

        /// <summary>
        /// Gets or sets the interval.
        /// </summary>
        /// <value>
        /// The interval.
        /// </value>
        public string Interval
        {
            get => _interval;

            set => SetProperty(ref _interval, value);
        }

        /// <summary>
        /// Gets or sets the start on value.
        /// </summary>
        /// <value>
        /// The start on value.
        /// </value>
        public string StartOnValue
        {
            get => _startOnValue;

            set => SetProperty(ref _startOnValue, value);
        }

        /// <summary>
        /// Gets or sets the parameter measurement mode.
        /// </summary>
        /// <value>
        /// The parameter measurement.
        /// </value>
        public string ParameterMeasurementMode
        {
            get { return _parameterMeasurement; }

            set { SetProperty(ref _parameterMeasurement, value); }
        }

        /// <summary>
        /// Gets or sets the run time.
        /// </summary>
        /// <value>
        /// The run time.
        /// </value>
        public string RunTime
        {
            get => _runTime;

            set => SetProperty(ref _runTime, value);
        }

        /// <summary>
        /// Gets or sets the lag time.
        /// </summary>
        /// <value>
        /// The lag time.
        /// </value>
        public string LagTime
        {
            get => _lagTime;

            set => SetProperty(ref _lagTime, value);
        }

        /// <summary>
        /// Gets or sets the caroueselites collection.
        /// </summary>
        /// <value>
        /// The caroueselites collection.
        /// </value>
        public ObservableCollection<View> CaroueselItemsSource
        {
            get => _caroueselItemsSource;

            // Unlike the SetProperty-based properties, this setter raises PropertyChanged even
            // when the same instance is assigned again.
            set
            {
                _caroueselItemsSource = value;
                RaisePropertyChanged("CaroueselItemsSource");
            }
        }

        /// <summary>
        /// Gets or sets the spectrum graph data points.
        /// </summary>
        /// <value>
        /// The spectrum graph data points.
        /// </value>
        public ObservableCollection<DataPoint> SpectrumGraphDataPoints
        {
            get => _spectrumGraphDataPoints;

            set => SetProperty(ref _spectrumGraphDataPoints, value);
        }
    }
}

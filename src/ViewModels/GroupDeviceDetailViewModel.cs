/*
 * View model for a group page that shows a group's methods, results and devices in three swipeable
 * views. Navigating to the page copies the device lists it was given and picks one device to name
 * the group. On the first arrival it loads every method and result from the services and keeps
 * those whose serial number matches a group device, then sets pairs of visibility flags from the
 * outcome. The commands open detail pages with the tapped item, or write a new group id on the
 * picked device through the device service. UpdateScreenTitle takes the index of the view being
 * shown and sets the title and bar colours to match.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using Melvavel.Interfaces;
using Melvavel.Models;
using Melvavel.Services;
using Melvavel.Views;
using Xamarin.Forms;

namespace Melvavel.ViewModels
{
    public class GroupDeviceDetailViewModel : BaseViewModel
    {
        IMethodService _methodSvc;
        IResultService _resultSvc;
        IMelvavelService _melvavelSvc;
        /// <summary>
        /// The commands are created before Init runs, so all five exist when the page binds to
        /// them. Init puts the page into its first-view state.
        /// </summary>
        public GroupDeviceDetailViewModel(INavigationService navigationService, IMethodService methodService, IResultService resultSvc, IMelvavelService melvavelService) : base(navigationService)
        {
            _methodSvc = methodService;
            _resultSvc = resultSvc;
            _melvavelSvc = melvavelService;

            GoBackCommand = new DelegateCommand(GoBack);
            MethodClickedCommand = new DelegateCommand<Method>(GoToMethod);
            ResultClickedCommand = new DelegateCommand<Result>(GoToResult);
            DeviceClickedCommand = new DelegateCommand<MelvavelDevice>(DoDeviceSelected);
            UpdateGroupIDCommand = new DelegateCommand<object>(DoUpdateGroupID);

            Init();
        }

        void Init()
        {
            // The order of these three views sets their indexes, 0 methods, 1 results and 2
            // devices, which is the same mapping UpdateScreenTitle uses.
            MyItemsSource = new ObservableCollection<Xamarin.Forms.View>
            {
                new GroupDeviceMethodsView(),
                new GroupDeviceResultsView(),
                new GroupDeviceListView()
            };

            // This is the same state UpdateScreenTitle(0) sets, so the page opens on the methods
            // view with its bar highlighted.
            ScreenTitle = "Methods";
            MethodsBarColor = Color.Black;
            ResultsBarColor = Color.Gray;
            StatusBarColor = Color.Gray;
        }

        /// <summary>
        /// The page name and parameter key are plain strings, so they must match what the target
        /// page looks up. The same holds for the other two navigation methods.
        /// </summary>
        async void GoToResult(Result CurrentResult)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("CurrentResult", CurrentResult);
            await _navigationService.NavigateAsync("ResultDetailsView", parameters);
        }

        async void GoToMethod(Method method)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("CurrentMethod", method);
            await _navigationService.NavigateAsync("MethodDetailsView", parameters);
        }

        async void DoDeviceSelected(MelvavelDevice selectedDevice)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("SelectedDevice", selectedDevice);
            // The whole Devices list goes along with the tapped device. Devices stays null if no
            // navigation so far has passed "PersistedDevices".
            parameters.Add("PersistedDeviecList", Devices);
            await _navigationService.NavigateAsync("DeviceDetailView", parameters);
        }

        void GoBack()
        {
            // GoBackAsync is not awaited, so GoBack returns before the back navigation finishes.
            _navigationService.GoBackAsync();

        }
        /// <summary>
        /// Because this is async void, the page can appear before the awaited service calls return.
        /// The method and result flags are set only after their lists are built.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {

            if (parameters.ContainsKey("PersistedDevices"))
            {
                // Copies the passed list, so later adds or removes on the caller's list don't
                // reach this page. The devices inside are the same objects. The cast throws if the
                // value isn't a List<MelvavelDevice>.
                Devices = new List<MelvavelDevice>((List<MelvavelDevice>)(parameters["PersistedDevices"]));
            }

            if (parameters.ContainsKey("SelectedMelvavels"))
            {
                // If this key is missing, MelvavelGroup keeps the list from an earlier navigation.
                // With no list ever passed, the Any call below runs on null and throws.
                MelvavelGroup = new List<MelvavelDevice>((List<MelvavelDevice>)parameters["SelectedMelvavels"]);
            }

            //for now, we get melvavel device filtered by group id from home page device list

            //check if MelvavelGroup is empty
            if (MelvavelGroup.Any())
            {
                // The two device flags are always set as opposites, and the method and result
                // pairs below follow the same rule.
                ThereAreDevices = true;
                ThereIsNoDevices = false;
            }
            else
            {
                ThereAreDevices = false;
                ThereIsNoDevices = true;
            }

            // The first device with a DeviceModelId is preferred, then the first device of any
            // kind, and SelectedDevice is null for an empty group.
            var devicesWithModelId = MelvavelGroup.Where(o => o.DeviceModelId != null);
            // For example, a group of A with no DeviceModelId and B with one gives B. A group of
            // only A gives A.
            if (devicesWithModelId.Count() > 0)
            {
                SelectedDevice = devicesWithModelId.FirstOrDefault();
            }
            else
            {
                SelectedDevice = MelvavelGroup.FirstOrDefault();
            }

			// An empty group or a device with no GroupId leaves GroupName null. A GroupId of
			// "north" becomes "NORTH", using the current culture's casing.
			GroupName =  SelectedDevice?.GroupId?.ToUpper();
            //if it is our first time creating methods list then we have to go to backend
            if (Methods == null)
            {
                // Methods is filled only while it is null. Later navigations to the same view
                // model keep the first list even if MelvavelGroup has changed since.
                Methods = new List<Method>();
                var allMethods = await _methodSvc.GetAllMethods();
                // With group serials S1 then S2, and methods m1(S2), m2(S1), m3(S1), the list
                // becomes m2, m3, m1. A device listed twice in the group adds its methods twice.
                foreach (var device in MelvavelGroup)
                {
                    // Methods are matched to group devices by serial number and appended in the
                    // order of MelvavelGroup, so the list is grouped device by device.
                    var deviceMethods = allMethods.FindAll(o => o.SerialNumber == device.SerialNumber);

                    if (deviceMethods.Any())
                    {
                        Methods.AddRange(deviceMethods);
                    }
                }
            }

            //we are setting whether we want the list to be visible or not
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

            //for results we have to do exactly the same thing as we did for methods
            if (ResultsList == null)
            {
                // The results list is loaded once and matched by serial number in the same way as
                // methods, so it is also grouped by device in MelvavelGroup order.
                ResultsList = new List<Result>();
                var allResults = await _resultSvc.GetAllResults();
                foreach (var device in MelvavelGroup)
                {
                    var deviceResults = allResults.FindAll(o => o.SerialNumber == device.SerialNumber);

                    if (deviceResults.Any())
                    {
                        ResultsList.AddRange(deviceResults);
                    }
                }
            }
            // This check runs on every navigation, even when the list was loaded earlier.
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

        /// <summary>
        /// Needs a non-null argument and a selected device, or ToString or the GroupId assignment
        /// throws. The device is changed in place, so the same object held in MelvavelGroup and
        /// Devices shows the new GroupId even before the save finishes.
        /// </summary>
        async void DoUpdateGroupID(object obj)
        {
            var deviceToSave = SelectedDevice;
            deviceToSave.GroupId = obj.ToString();
            // GroupName is not recomputed here, so the header keeps the old name until
            // OnNavigatingTo runs again.
            await _melvavelSvc.UpdateMelvavelDevice(deviceToSave);
        }

        /// <summary>
        /// Index 0 shows Methods and index 1 shows Results. Any other value, such as 2, -1 or 7,
        /// shows Devices. Each branch turns exactly one bar black and the other two gray.
        /// </summary>
        public void UpdateScreenTitle(int index)
        {
            if (index == 0)
            {
                ScreenTitle = "Methods";
                MethodsBarColor = Color.Black;
                ResultsBarColor = Color.Gray;
                StatusBarColor = Color.Gray;
            }
            else if (index == 1)
            {
                ScreenTitle = "Results";
                ResultsBarColor = Color.Black;
                MethodsBarColor = Color.Gray;
                StatusBarColor = Color.Gray;
            }
            else
            {
                ScreenTitle = "Devices";
                StatusBarColor = Color.Black;
                MethodsBarColor = Color.Gray;
                ResultsBarColor = Color.Gray;

            }
        }

        #region DelegateCommands

        /// <summary>
        /// The commands are get-only and set once in the constructor, so bindings never see them
        /// replaced.
        /// </summary>
        public DelegateCommand GoBackCommand { get; }
        public DelegateCommand<Method> MethodClickedCommand { get; }
        public DelegateCommand<Result> ResultClickedCommand { get; }
        public DelegateCommand<MelvavelDevice> DeviceClickedCommand { get; }
        public DelegateCommand<object> UpdateGroupIDCommand { get; }
        #endregion

        #region Private Vars
        Color _methodsBarColor;

        Color _resultsBarColor;

        Color _statusBarColor;

        string _screenTitle;

        MelvavelDevice _selectedDevice;

        List<MelvavelDevice> _devices;

        List<MelvavelDevice> _melvavelGroup;

        bool _thereIsNoDevices;

        bool _thereAreDevices;

        ObservableCollection<View> _myItemsSource;

        List<Method> _methods;

        bool _noMethods;
        
        bool _thereIsMethod;

        bool _noResults;

        bool _thereIsResults;

        List<Result> _resultsList;

        List<string> _groupIds;

        string _groupName;
        #endregion


        #region Properties
        /// <summary>
        /// SetProperty stores the value and raises PropertyChanged for MethodsBarColor only when
        /// the value differs. The next call then raises PropertyChanged under the backing field's
        /// name on every set. Most properties below follow this same pattern.
        /// </summary>
        public Color MethodsBarColor
        {
            get { return _methodsBarColor; }
            set
            {
                SetProperty(ref _methodsBarColor, value);
                RaisePropertyChanged(nameof(_methodsBarColor));
            }
        }

        public Color ResultsBarColor
        {
            get
            {
                return _resultsBarColor;
            }
            set
            {
                SetProperty(ref _resultsBarColor, value);
                RaisePropertyChanged(nameof(_resultsBarColor));
            }
        }

        public Color StatusBarColor
        {
            get
            {
                return _statusBarColor;
            }
            set
            {
                SetProperty(ref _statusBarColor, value);
                RaisePropertyChanged(nameof(_statusBarColor));
            }
        }

        public string ScreenTitle
        {
            get
            {
                return _screenTitle;
            }
            set
            {
                SetProperty(ref _screenTitle, value);
                RaisePropertyChanged(nameof(_screenTitle));
            }
        }

        public MelvavelDevice SelectedDevice
        {
            get { return _selectedDevice; }
            set
            {
                SetProperty(ref _selectedDevice, value);
                RaisePropertyChanged(nameof(_selectedDevice));
            }
        }

        /// <summary>
        /// Devices and MelvavelGroup are separate list copies, but they can hold the same device
        /// objects.
        /// </summary>
        public List<MelvavelDevice> Devices
        {
            get
            { return _devices; }
            set
            {
                SetProperty(ref _devices, value);
                RaisePropertyChanged(nameof(_devices));
            }
        }

        public List<MelvavelDevice> MelvavelGroup
        {
            get { return _melvavelGroup; }
            set
            {
                SetProperty(ref _melvavelGroup, value);
                RaisePropertyChanged(nameof(_melvavelGroup));
            }
        }

        public bool ThereIsNoDevices
        {
            get { return _thereIsNoDevices; }
            set
            {
                SetProperty(ref _thereIsNoDevices, value);
                RaisePropertyChanged(nameof(_thereIsNoDevices));
            }
        }

        public bool ThereAreDevices
        {
            get { return _thereAreDevices; }
            set
            {
                SetProperty(ref _thereAreDevices, value);
                RaisePropertyChanged(nameof(_thereAreDevices));
            }
        }

        public ObservableCollection<View> MyItemsSource
        {
            get { return _myItemsSource; }
            set
            {
                // SetProperty is not used here, so assigning the same collection still raises
                // PropertyChanged.
                _myItemsSource = value;
                RaisePropertyChanged(nameof(MyItemsSource));
            }
        }

        public List<Method> Methods
        {
            get { return _methods; }
            set
            {
                SetProperty(ref _methods, value);
                // When the value changes, PropertyChanged for Methods is raised twice, once by
                // SetProperty and once by this call. ResultsList behaves the same way.
                RaisePropertyChanged(nameof(Methods));
            }
        }

        public bool NoMethods
        {
            get { return _noMethods; }
            set
            {
                SetProperty(ref _noMethods, value);
                RaisePropertyChanged(nameof(_noMethods));
            }
        }
        public bool ThereIsMethod
        {
            get { return _thereIsMethod; }
            set
            {
                SetProperty(ref _thereIsMethod, value);
                RaisePropertyChanged(nameof(_thereIsMethod));
            }
        }


        public bool NoResults
        {
            get { return _noResults; }
            set
            {
                SetProperty(ref _noResults, value);
                RaisePropertyChanged(nameof(_noResults));
            }
        }

        public bool ThereIsResults
        {
            get { return _thereIsResults; }
            set
            {
                SetProperty(ref _thereIsResults, value);
                RaisePropertyChanged(nameof(_thereIsResults));
            }
        }

        public List<Result> ResultsList
        {
            get { return _resultsList; }
            set
            {
                SetProperty(ref _resultsList, value);
                RaisePropertyChanged(nameof(ResultsList));
            }
        }

        public List<string> GroupIds
        {
            get
            { return _groupIds; }
            set
            {
                SetProperty(ref _groupIds, value);
                RaisePropertyChanged(nameof(_groupIds));
            }
        }

        /// <summary>
        /// GroupName is set only in OnNavigatingTo, from the upper-cased GroupId of SelectedDevice.
        /// </summary>
        public string GroupName
        {
            get { return _groupName; }
            set
            {
                SetProperty(ref _groupName, value);
                RaisePropertyChanged(nameof(_groupName));
            }
        }
        #endregion

    }

}

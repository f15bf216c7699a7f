/*
 * View model for a device detail screen whose three pages list a device's methods, its results and
 * its information. OnNavigatingTo takes the selected device and a device list from the navigation
 * parameters, works out the group ids used by devices of the same model, then fetches methods and
 * results by serial number and sets paired empty/non-empty flags. The click commands open a method
 * or result detail page with the item as a parameter. The update commands write a new group id or
 * name onto SelectedDevice, save it through the device service, then rebuild GroupIds.
 * OnNavigatingTo has to run before those commands, since they read SelectedDevice, Devices,
 * PersistedDevices and GroupIds.
 */
using System;
using Prism.Navigation;
using Prism.Commands;
using Melvavel.Models;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Melvavel.Views;
using System.Collections.Generic;
using System.Linq;
using Melvavel.Interfaces;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace Melvavel.ViewModels
{
    /// <summary>
    /// State bound by the device detail page: the three page views, the title and tab bar colours,
    /// and the selected device's data and lists.
    /// </summary>
    public class DeviceDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Shows the model-mismatch alert in DoUpdateGroupID and the fetch error alert in
        /// OnNavigatingTo.
        /// </summary>
        private IUserDialogs _usrDialog;

        private IMethodService _methodSvc;
        private IResultService _resultSvc;
        private IMelvavelService _melvavelSvc;

        /// <summary>
        /// Of these three bar colours, the bar for the current page is black and the other two are
        /// gray, as set by the constructor and UpdateScreenTitle.
        /// </summary>
        private Color _methodsBarColor;
        private Color _resultsBarColor;
        private Color _statusBarColor;
        private string _screenTitle;
        private MelvavelDevice _selectedDevice;
        /// <summary>
        /// Filled from the "PersistedDeviecList" navigation parameter and read again by
        /// GetMelvavelGroupIds.
        /// </summary>
        private List<MelvavelDevice> _devices;
        /// <summary>
        /// A separate list built from Devices in OnNavigatingTo; DoUpdateGroupID checks group ids
        /// against all models in it.
        /// </summary>
        private List<MelvavelDevice> _persistedDevices;
        /// <summary>
        /// The pages in the order Methods, Results, Information, which matches the indexes 0, 1 and
        /// other used by UpdateScreenTitle.
        /// </summary>
        private ObservableCollection<View> _myItemsSource;
        private List<Method> _methods;
        /// <summary>
        /// After a successful fetch, NoMethods and ThereIsMethod are always opposite, and so are
        /// NoResults and ThereIsResults.
        /// </summary>
        private bool _noMethods;
        private bool _thereIsMethod;
        private bool _noResults;
        private bool _thereIsResults;
        private List<Result> _resultsList;
        /// <summary>
        /// Distinct, non-empty group ids of devices that share SelectedDevice's DeviceModelId.
        /// </summary>
        private List<string> _groupIds;

        public DelegateCommand GoBackCommand { get; }
        public DelegateCommand<Method> MethodClickedCommand { get; }
        public DelegateCommand<Result> ResultClickedCommand { get; }
        public DelegateCommand<object> UpdateGroupIDCommand { get; }
        public DelegateCommand<object> UpdateDeviceIDCommand { get; }

        public Color MethodsBarColor
        {
            get { return _methodsBarColor; }
            set
            {
                SetProperty(ref _methodsBarColor, value);
            }
        }

        public Color ResultsBarColor
        {
            get { return _resultsBarColor; }
            set
            {
                SetProperty(ref _resultsBarColor, value);
            }
        }

        public Color StatusBarColor
        {
            get { return _statusBarColor; }
            set
            {
                SetProperty(ref _statusBarColor, value);
            }
        }
        public string ScreenTitle
        {
            get { return _screenTitle; }
            set
            {
                SetProperty(ref _screenTitle, value);
            }
        }

        public MelvavelDevice SelectedDevice
        {
            get { return _selectedDevice; }
            set
            {
                SetProperty(ref _selectedDevice, value);
            }
        }

        public List<MelvavelDevice> Devices
        {
            get { return _devices; }
            set
            {
                SetProperty(ref _devices, value);
            }
        }

        public List<MelvavelDevice> PersistedDevices
        {
            get { return _persistedDevices; }
            set
            {
                SetProperty(ref _persistedDevices, value);
            }
        }

        public ObservableCollection<View> MyItemsSource
        {
            get { return _myItemsSource; }
            set
            {
                // Assigns the field directly and raises the change on every set, even when the
                // same collection is assigned again.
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
            }
        }
        public bool NoMethods
        {
            get { return _noMethods; }
            set
            {
                SetProperty(ref _noMethods, value);
            }
        }
        public bool ThereIsMethod
        {
            get { return _thereIsMethod; }
            set
            {
                SetProperty(ref _thereIsMethod, value);
            }
        }
        public bool NoResults
        {
            get { return _noResults; }
            set
            {
                SetProperty(ref _noResults, value);
            }
        }
        public bool ThereIsResults
        {
            get { return _thereIsResults; }
            set
            {
                SetProperty(ref _thereIsResults, value);
            }
        }
        public List<Result> ResultsList
        {
            get { return _resultsList; }
            set
            {
                SetProperty(ref _resultsList, value);
            }
        }

        public List<string> GroupIds
        {
            get { return _groupIds; }
            set
            {
                SetProperty(ref _groupIds, value);
            }
        }

        public DeviceDetailViewModel(INavigationService navigationService, IMethodService methodService, IResultService resultSvc
            , IMelvavelService melvavelService , IUserDialogs dilg   ) : base(navigationService)
        {
            _methodSvc = methodService;
            _resultSvc = resultSvc;
            _melvavelSvc = melvavelService;
            _usrDialog = dilg;

            GoBackCommand = new DelegateCommand(GoBack);
            MethodClickedCommand = new DelegateCommand<Method>(GoToMethod);
            ResultClickedCommand = new DelegateCommand<Result>(GoToResult);
            UpdateGroupIDCommand = new DelegateCommand<object>(DoUpdateGroupID);
            UpdateDeviceIDCommand = new DelegateCommand<object>(DoUpdateDeviceID);

            // The order of the views here sets which index UpdateScreenTitle gets for each page.
            MyItemsSource = new ObservableCollection<View>
            {
                new DeviceMethodsView(),
                new DeviceResultsView(),
                new DeviceInformationView()
            };

            // Starts in the same state UpdateScreenTitle(0) gives.
            ScreenTitle = "Methods";

            MethodsBarColor = Color.Black;
            ResultsBarColor = Color.Gray;
            StatusBarColor = Color.Gray;
            
        }

        /// <summary>
        /// Passes the tapped result to ResultDetailsView under the key "CurrentResult".
        /// </summary>
        private async void GoToResult(Result CurrentResult)
        {
            NavigationParameters parms = new NavigationParameters();
            parms.Add("CurrentResult", CurrentResult);
            await _navigationService.NavigateAsync("ResultDetailsView", parms);
        }


        /// <summary>
        /// Passes the tapped method to MethodDetailsView under the key "CurrentMethod".
        /// </summary>
        private async void GoToMethod(Method method)
        {
            NavigationParameters parms = new NavigationParameters();
            parms.Add("CurrentMethod", method);
            await _navigationService.NavigateAsync("MethodDetailsView", parms);
        }

        private void GoBack()
        {
            _navigationService.GoBackAsync();
        }

        /// <summary>
        /// A missing key leaves the earlier SelectedDevice or Devices as it was. Both must be set
        /// by the time the list copy and the model filter run, because those lines sit outside the
        /// try.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("SelectedDevice"))
            {
                SelectedDevice = (MelvavelDevice)parameters["SelectedDevice"];
            }

            if (parameters.ContainsKey("PersistedDeviecList"))
            {
                Devices = (List<MelvavelDevice>)parameters["PersistedDeviecList"];
            }

            PersistedDevices = new List<MelvavelDevice>(Devices);

            // Example: same-model devices with groups "A", "A", "", null and "B" give GroupIds
            // ["A", "B"]. GroupBy keeps the order in which keys first appear.
            List<MelvavelDevice> tempList = Devices.FindAll(x => x.DeviceModelId == SelectedDevice.DeviceModelId);
            GroupIds = tempList.GroupBy(x => x.GroupId).Where(o => !String.IsNullOrEmpty(o.Key)).Select(o => o.Key).ToList();

            try
            {
                // If this fetch throws, the results fetch below is skipped and only the alert is
                // shown.
                Methods = await _methodSvc.GetMethodsForSpeceficDevice(SelectedDevice.SerialNumber);
                // A null list from the service makes Any throw, and that lands in the catch below.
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

                ResultsList = await _resultSvc.GetResultsForSpecficDevice(SelectedDevice.SerialNumber);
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
                // A failed fetch is shown here, since no caller can catch it.
                await _usrDialog.AlertAsync(e.Message, StringResources.ApiErrorTitle);
            }
        }

        /// <summary>
        /// Moves the selected device to the group named by obj, unless that group holds devices but
        /// none of the selected device's model. Group ids are compared ignoring case, and the id is
        /// stored as obj.ToString() with its original casing.
        /// </summary>
        private async void DoUpdateGroupID(object obj)
        {
            // Except and Contains below ignore case, so groupId matches a group id in any casing.
            var groupId = obj.ToString().ToLower();



            // Unlike GroupIds, this takes non-empty group ids from PersistedDevices across every
            // model.
            List<string> allGroupIds = PersistedDevices.GroupBy(x => x.GroupId).
                Where(o => !String.IsNullOrEmpty(o.Key)).Select(o => o.Key).ToList();
             
            // This is the set of groups that have devices but none of the selected device's model,
            // taken before the Remove below, so every such group is refused.
            var diffList = allGroupIds.Except(GroupIds, StringComparer.OrdinalIgnoreCase).ToList();

           


            // With no group id at all there is nothing to remove.
            allGroupIds.Remove(allGroupIds.FirstOrDefault());

            // Example: group A holds models M and N and group B holds only N, with the selected
            // model M. diffList is ["B"], so "b" is refused while "A" and a new id "C" both go
            // through. An id no device has yet can therefore be assigned.
            if ( diffList.Contains(groupId, StringComparer.OrdinalIgnoreCase))
            {
                // The alert is not awaited, and the method returns without saving.
                _usrDialog.Alert( new AlertConfig()
                {
                    Title = "ALERT",
                    Message = "This group does not support this Device Model",
                    OkText = "OK"
                });

                return;
            }
          
            // The new group id is written onto SelectedDevice itself before the save.
            var deviceToSave = SelectedDevice;
            deviceToSave.GroupId = obj.ToString();
            await _melvavelSvc.UpdateMelvavelDevice(deviceToSave);

            // This recomputes GroupIds on the UI thread, where its property change must be raised.
            await GetMelvavelGroupIds();

        }

        /// <summary>
        /// Despite the command's name, this sets the selected device's Name to obj's text, saves
        /// it, then rebuilds GroupIds the same way DoUpdateGroupID does.
        /// </summary>
        private async void DoUpdateDeviceID(object obj)
        {
            var deviceToSave = SelectedDevice;
            deviceToSave.Name = obj.ToString();
            await _melvavelSvc.UpdateMelvavelDevice(deviceToSave);

            await GetMelvavelGroupIds();

        }

        /// <summary>
        /// Calls the service's device fetch, then rebuilds GroupIds from the Devices list held
        /// here. It filters by SelectedDevice's model the same way OnNavigatingTo does.
        /// </summary>
        private async Task GetMelvavelGroupIds()
        {
            await _melvavelSvc.GetMelvavelDevices();

            List<string> modelGroupIds = Devices.FindAll(x => x.DeviceModelId == SelectedDevice.DeviceModelId).GroupBy(x => x.GroupId).Where(o => !String.IsNullOrEmpty(o.Key)).Select(o => o.Key).ToList();
            // Assigns a new list instance, so the property receives a different reference from the
            // one it held.
            GroupIds = new List<string>(modelGroupIds);
        }


        /// <summary>
        /// Index 0 gives Methods and index 1 gives Results. Any other value, including negatives or
        /// 2 and above, gives Information; for example, 5 leads to Information.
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
                ScreenTitle = "Information";
                StatusBarColor = Color.Black;

                MethodsBarColor = Color.Gray;
                ResultsBarColor = Color.Gray;
            }
        }
    }
}

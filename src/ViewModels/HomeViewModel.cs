/*
 * Shows the user's devices with a group filter picker and opens a detail page for a tapped device.
 * DoRefresh fetches from the service into PersistedDevices, copies it into the bound Devices list,
 * and builds GroupIds with "All" at index 0 followed by the distinct group ids. DoFilterDeviceList
 * then maps a picker index back onto GroupIds to narrow Devices. OnNavigatingTo loads only Devices
 * and the empty-state flags, so filtering needs the PersistedDevices and GroupIds that a prior
 * refresh sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using Melvavel.Interfaces;
using Melvavel.Models;
using Xamarin.Essentials;

namespace Melvavel.ViewModels
{
    public class HomeViewModel : BaseViewModel
    {
        IMelvavelService _melvavelSvc;
        List<MelvavelDevice> _persistedDevices;
        List<MelvavelDevice> _devices;
        List<string> _groupIds;
        bool _thereAreDevices;
        bool _thereIsNoDevices;
        int _selectedGroupId;

        public HomeViewModel(INavigationService navigationService,
            IMelvavelService melvavelService)
            : base(navigationService)
        {
            _melvavelSvc = melvavelService;
            DeviceClickedCommand = new DelegateCommand<MelvavelDevice>(DoDeviceSelected);
            DoRefreshCommand = new DelegateCommand(DoRefresh);
            DoFilterDeviceListCommand = new DelegateCommand<object>(DoFilterDeviceList);
        }

        public async void DoFilterDeviceList(object selected)
        {
            // selected must render as an integer, such as a picker's selected index; any other
            // text makes Parse throw.
            int index = Int32.Parse(selected.ToString());

            // Both -1 (nothing selected) and 0 (the "All" entry) restore the full list and put the
            // picker back on "All".
            if ((index == -1) || (index == 0))
            {
                Devices = new List<MelvavelDevice>(PersistedDevices);
                SelectedGroupId = 0;
                return;
            }

            // Index i picks GroupIds[i]. With GroupIds [All, A, B], index 2 keeps only devices
            // whose GroupId is B. The index must be below GroupIds.Count.
            var list = new List<MelvavelDevice>(PersistedDevices);
            Devices = list.FindAll(o => o.GroupId == GroupIds[index]);
        }

        async void DoDeviceSelected(MelvavelDevice selectedDevice)
        {
            var navParams = new NavigationParameters();
            navParams.Add("SelectedDevice", selectedDevice);
            // Devices is the currently filtered list, not the full fetched one.
            navParams.Add("PersistedDeviecList", Devices);
             await _navigationService.NavigateAsync("DeviceDetailView", navParams);
        }

        public DelegateCommand<MelvavelDevice> DeviceClickedCommand { get; set; }
        public DelegateCommand DoRefreshCommand { get; set; }
        public DelegateCommand<object> DoFilterDeviceListCommand { get; set; }
        async void DoRefresh()
        {
            IsBusy = true;
            // Clearing Devices before the fetch empties the bound list while the await runs.
            Devices = null;
            PersistedDevices = await _melvavelSvc.GetMelvavelDevices();
            Devices = new List<MelvavelDevice>(PersistedDevices);
            ThereAreDevices = Devices.Any();
            ThereIsNoDevices = !ThereAreDevices;

            GroupIds = new List<string>();
            GroupIds.Add("All");

            var groups = Devices
                .GroupBy(x => x.GroupId)
                .Where(o => !string.IsNullOrEmpty(o.Key))
                .Select(o => o.Key)
                .ToList();

            GroupIds = GroupIds.Concat(groups).ToList();
            // Setting -1 first makes the following 0 a real change. SetProperty then raises a
            // notification and the picker moves to "All" even when it already showed 0.
            SelectedGroupId = -1;
            SelectedGroupId = 0;
            RaisePropertyChanged("Devices");
            IsBusy = false;
        }
        public List<MelvavelDevice> PersistedDevices
        {
            get { return _persistedDevices; }
            set
            {
                SetProperty(ref _persistedDevices, value);
                RaisePropertyChanged("_persistedDevices");
            }
        }
        public List<MelvavelDevice> Devices
        {
            get { return _devices; }
            set
            {
                SetProperty(ref _devices, value);
                RaisePropertyChanged("_devices");
            }
        }
        public List<string> GroupIds
        {
            get { return _groupIds; }
            set
            {
                SetProperty(ref _groupIds, value);
                RaisePropertyChanged("_groupIds");
            }
        }

        public bool ThereAreDevices
        {
            get { return _thereAreDevices; }
            set
            {
                SetProperty(ref _thereAreDevices, value);
                RaisePropertyChanged("_thereAreDevices");
            }
        }

        public bool ThereIsNoDevices
        {
            get { return _thereIsNoDevices; }
            set
            {
                SetProperty(ref _thereIsNoDevices, value);
                RaisePropertyChanged("_thereIsNoDevices");
            }
        }
        public int SelectedGroupId
        {
            get { return _selectedGroupId; }
            set
            {
                SetProperty(ref _selectedGroupId, value);
                RaisePropertyChanged("_selectedGroupId");
            }
        }


        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            IsBusy = true;
            // Fills Devices straight from the service on each navigation to the page, without
            // touching PersistedDevices or GroupIds.
            Devices = await _melvavelSvc.GetMelvavelDevices();

            if (Devices.Any())
            {
                ThereAreDevices = true;
                ThereIsNoDevices = false;
            }
            else
            {
                ThereAreDevices = false;
                ThereIsNoDevices = true;
            }
            IsBusy = false;
        }
    }



}

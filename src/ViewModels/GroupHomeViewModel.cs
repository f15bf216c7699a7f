/*
 * Loads the user's devices and lists the distinct group ids among them; choosing a group opens a
 * detail page with that group's devices. DoRefresh, run by DoRefreshCommand, fills
 * PersistedDevices, Devices and GroupIds and sets the two empty-state flags through
 * checkFordevices. DoDeviceGroupSelected reads PersistedDevices, so it depends on a refresh having
 * run first. Every property setter goes through SetProperty, which raises change notification only
 * when the value differs.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using Melvavel.Interfaces;
using Melvavel.Models;

namespace Melvavel.ViewModels
{
    public class GroupHomeViewModel : BaseViewModel
    {
        IMelvavelService _melvavelSvc;
        List<MelvavelDevice> _devices;
        List<MelvavelDevice> _persistedDevices;
        List<string> _groupIds;
        /// <summary>
        /// checkFordevices always sets _thereAreDevices and _thereIsNoDevices as opposites, so the
        /// view can bind one to the list and the other to an empty message.
        /// </summary>
        bool _thereAreDevices;
        bool _thereIsNoDevices;
       
        public GroupHomeViewModel(INavigationService navigationService,
            IMelvavelService melvavelService)
            : base(navigationService)
        {
            _melvavelSvc = melvavelService;

            DoRefreshCommand = new DelegateCommand(DoRefresh);
            DeviceGroupClickedCommand = new DelegateCommand<string>(DoDeviceGroupSelected);
        }

        async void DoRefresh()
        {
            IsBusy = true;
            Devices = null;
            PersistedDevices = await _melvavelSvc.GetMelvavelDevices();
            // Copying into a new list keeps Devices and PersistedDevices as separate list objects
            // that hold the same items.
            Devices = new List<MelvavelDevice>(PersistedDevices);

            GroupIds = new List<string>();

            // Gives one entry per distinct non-empty GroupId, in order of first appearance. For
            // example, devices in groups A, empty, B and A give [A, B]. Null ids are dropped as
            // well, since IsNullOrEmpty covers null.
            var groups = Devices
                .GroupBy(x => x.GroupId)
                .Where(o => !string.IsNullOrEmpty(o.Key))
                .Select(o => o.Key)
                .ToList();

            GroupIds = GroupIds.Concat(groups).ToList();
            checkFordevices();
            RaisePropertyChanged("Devices");
            IsBusy = false;
        }

        private void checkFordevices()
        {
            IsBusy = true;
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

        async void DoDeviceGroupSelected(string selectedGroup)
        {
            // Uses an exact, case-sensitive match on GroupId over the full fetched list. A group
            // with no match yields an empty list, which is still passed on.
            var selectedMelvavels = PersistedDevices.Where(o => o.GroupId == selectedGroup).ToList();
            var navParams = new NavigationParameters();

            navParams.Add("SelectedMelvavels", selectedMelvavels);
            // Devices is passed under the PersistedDevices key. After a refresh it holds the same
            // items as PersistedDevices.
            navParams.Add("PersistedDevices", Devices);
            await _navigationService.NavigateAsync("GroupDeviceDetailView", navParams);
        }

        public DelegateCommand<string> DeviceGroupClickedCommand { get; set; }
        

        public DelegateCommand DoRefreshCommand { get; set; }
        public List<MelvavelDevice> Devices
        {
            get { return _devices; }
            set
            {
                SetProperty(ref _devices, value);
                RaisePropertyChanged("_devices");
            }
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

    }
}

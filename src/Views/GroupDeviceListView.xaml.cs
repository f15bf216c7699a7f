/*
 * Passes the device tapped in the list to the bound view model's command, then clears the
 * selection so the same device can be tapped again.
 */
using Melvavel.Models;
using Melvavel.ViewModels;
using Xamarin.Forms;

namespace Melvavel.Views
{
    public partial class GroupDeviceListView : ContentView
    {
		GroupDeviceDetailViewModel ViewModel => BindingContext as GroupDeviceDetailViewModel;
		public GroupDeviceListView()
		{
			InitializeComponent();
		}

		void DevicesList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Setting SelectedItem to null below raises this event again with no item, and this
			// return ends that second call.
			if (e.SelectedItem == null)
			{
				return;
			}

			ViewModel.DeviceClickedCommand.Execute((MelvavelDevice)e.SelectedItem);

			((ListView)sender).SelectedItem = null;
		}
    }
}

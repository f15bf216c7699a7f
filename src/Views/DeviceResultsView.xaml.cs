/*
 * Code-behind of a result list: a tapped row runs ResultClickedCommand of the
 * DeviceDetailViewModel in BindingContext.
 */
using Melvavel.Models;
using Melvavel.ViewModels;
using Xamarin.Forms;

namespace Melvavel.Views
{
    public partial class DeviceResultsView : ContentView
    {
        private DeviceDetailViewModel ViewModel => BindingContext as DeviceDetailViewModel;

        public DeviceResultsView()
        {
            InitializeComponent();
        }

        private void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                // The cast requires every list item to be a Result.
                ViewModel.ResultClickedCommand.Execute((Result)e.SelectedItem);
            }
        }
    }
}

using Melvavel.Models;
using Melvavel.ViewModels;
using Xamarin.Forms;

namespace Melvavel.Views
{
    public partial class GroupDeviceResultsView : ContentView
    {
        private GroupDeviceDetailViewModel ViewModel => BindingContext as GroupDeviceDetailViewModel;

        public GroupDeviceResultsView()
        {
            InitializeComponent();
        }

        private void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The selection is cleared after each tap, so the same row opens again on return. That
            // raises the event with a null item, and only real selections run the command.
            if (e.SelectedItem != null)
            {
                // The cast requires every list item to be a Result.
                ViewModel.ResultClickedCommand.Execute((Result)e.SelectedItem);
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}

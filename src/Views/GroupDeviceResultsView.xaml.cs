namespace Melvavel.Views {
    
    
    public partial class GroupDeviceResultsView : global::Xamarin.Forms.ContentView {
        
        private global::Melvavel.ViewModels.GroupDeviceDetailViewModel ViewModel {
            get {
                return this.BindingContext as global::Melvavel.ViewModels.GroupDeviceDetailViewModel;
            }
        }
        
        public GroupDeviceResultsView() {
            this.InitializeComponent();
        }
        
        private void Handle_ItemSelected(object sender, global::Xamarin.Forms.SelectedItemChangedEventArgs e) {
            // The selection is cleared after each tap, so the same row opens again on return. That
            // raises the event with a null item, and only real selections run the command.
            if ((e.SelectedItem != null)) {
                // The cast requires every list item to be a Result.
                this.ViewModel.ResultClickedCommand.Execute(((global::Melvavel.Models.Result)(e.SelectedItem)));
                ((global::Xamarin.Forms.ListView)(sender)).SelectedItem = null;
            }
        }
    }
}

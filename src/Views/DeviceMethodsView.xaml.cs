namespace Melvavel.Views {
    
    
    public partial class DeviceMethodsView : global::Xamarin.Forms.ContentView {
        
        private global::Melvavel.ViewModels.DeviceDetailViewModel ViewModel {
            get {
                return this.BindingContext as global::Melvavel.ViewModels.DeviceDetailViewModel;
            }
        }
        
        public DeviceMethodsView() {
            this.InitializeComponent();
        }
        
        private void Handle_ItemSelected(object sender, global::Xamarin.Forms.SelectedItemChangedEventArgs e) {
            // The selection event also fires with a null item when the selection is cleared, so
            // only real selections run the command.
            if ((e.SelectedItem != null)) {
                // The cast requires every list item to be a Method.
                this.ViewModel.MethodClickedCommand.Execute(((global::Melvavel.Models.Method)(e.SelectedItem)));
            }
        }
    }
}

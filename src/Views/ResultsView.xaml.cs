/*
 * Code-behind for a results page that sets up its busy indicator and header, opens the menu from a
 * hamburger tap, and passes list selections to the view model.
 */
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultsView
    {
        /// <summary>
        /// Null when BindingContext is not a ResultsViewModel.
        /// </summary>
        private ViewModels.ResultsViewModel ViewModel => BindingContext as ViewModels.ResultsViewModel;

        public ResultsView()
        {
            InitializeComponent();

            // The busy indicator's view box is 150 on iOS and 75 on other platforms.
            busyindicator.ViewBoxWidth = Device.RuntimePlatform == Device.iOS ? 150 : 75;
            busyindicator.ViewBoxHeight = Device.RuntimePlatform == Device.iOS ? 150 : 75;
            busyindicator.BackgroundColor = Color.Transparent;
            this.Padding = new Thickness(0, 35, 0, 0);

            NavigationPage.SetHasNavigationBar(this, false);

            hamburger.GestureRecognizers.Add(new TapGestureRecognizer{
                Command = new Command(()=> {
                    MasterDetial.Menu.IsPresented = true;
                }),
                NumberOfTapsRequired = 1
            });

        }

        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The selected item must be a Models.Result, or the cast throws.
            ViewModel.ResultClickedCommand.Execute((Models.Result)e.SelectedItem);
        }
    }
}

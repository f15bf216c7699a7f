/*
 * Code-behind for a details page that hides the navigation bar and forwards single taps on the
 * back element and report button to the view model's commands. Whenever the binding context
 * changes, it hands the view model to the carousel and then asks the carousel to refresh.
 */
using Melvavel.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views.ResultsTypes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultDetailsView : ContentPage
    {
        public ResultDetailsView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            _back.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    // ViewModel is read at tap time, so the command comes from whichever context
                    // is bound then, not from the one at construction.
                    ViewModel.GoBackCommand.Execute();
                }),
                NumberOfTapsRequired = 1
            });

            ReportBtn.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    ViewModel.GoReportsCommand.Execute();
                }),
                NumberOfTapsRequired = 1
            });
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The cast throws for a non-null context of another type, while the ViewModel property
            // uses as and gives null instead.
            Carousel.BindableBase = (ResultDetailsViewModel)BindingContext;
            // Runs after the new view model is assigned so the refresh sees it.
            Carousel.ItemsSourceChanged();
        }

        ResultDetailsViewModel ViewModel => BindingContext as ResultDetailsViewModel;
    }
}

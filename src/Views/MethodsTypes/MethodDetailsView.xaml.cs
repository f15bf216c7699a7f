/*
 * Code-behind for a page that hides its navigation bar, sends single taps on the back element to
 * the view model's go-back command, and hands each new view model to the carousel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SuaveControls.Views;
using Melvavel.ViewModels;

namespace Melvavel.Views.MethodsTypes
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MethodDetailsView : ContentPage
	{
        public MethodDetailsView()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            _back.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    ViewModel.GoBackCommand.Execute();
                }),
                NumberOfTapsRequired = 1
            });
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // This is a hard cast, so a binding context of any other type throws here, while a
            // null context is passed on as null.
            Carousel.BindableBase = (MethodDetailsViewModel)BindingContext;
            Carousel.ItemsSourceChanged();
        }

        private MethodDetailsViewModel ViewModel => BindingContext as MethodDetailsViewModel;
    }
}

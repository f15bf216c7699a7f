/*
 * Code-behind for a page without a navigation bar: taps on _back run the bound view model's
 * GoBackCommand, and each binding-context change passes the view model to Carousel and calls its
 * ItemsSourceChanged.
 */
using Melvavel.Renderers;
using Melvavel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Melvavel.Views;
namespace Melvavel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupDeviceDetailView : ContentPage
    {
        private GroupDeviceDetailViewModel ViewModel
        {
            // Yields null when the binding context is unset or another type, so the tap handler
            // relies on a GroupDeviceDetailViewModel being bound first.
            get { return BindingContext as GroupDeviceDetailViewModel; }
        }
        public GroupDeviceDetailView()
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
            // Unlike the as-cast above, this cast throws if the new context is another type; it is
            // assigned before ItemsSourceChanged is called.
            Carousel.BindableBase = (GroupDeviceDetailViewModel)BindingContext;
            Carousel.ItemsSourceChanged();
        }
    }
}

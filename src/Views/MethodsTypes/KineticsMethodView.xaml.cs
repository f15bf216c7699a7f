/*
 * Sizes the floating button per platform and forwards its click to the bound view model's delete
 * command.
 */
using System;
using Melvavel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views.MethodsTypes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KineticsMethodView : ContentView
    {
        /// <summary>
        /// Null until the binding context is a MethodDetailsViewModel.
        /// </summary>
        MethodDetailsViewModel ViewModel => BindingContext as MethodDetailsViewModel;

        public KineticsMethodView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates FAB; iOS gets 60 by 60, other
            // platforms 80 wide by 90 tall.
            FAB.HeightRequest = Device.RuntimePlatform == Device.iOS ? 60 : 90;
            FAB.WidthRequest = Device.RuntimePlatform == Device.iOS ? 60 : 80;
        }

        void Handle_Clicked(object sender, EventArgs e)
        {
            ViewModel.DeleteMethodCommand.Execute();
        }
    }
}

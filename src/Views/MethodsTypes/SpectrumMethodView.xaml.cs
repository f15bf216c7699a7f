/*
 * Sizes the view's floating button per platform and sends clicks to the bound view model's delete
 * command.
 */
using Melvavel.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views.MethodsTypes
{
    public partial class SpectrumMethodView : ContentView
    {
        /// <summary>
        /// Null whenever BindingContext is not a MethodDetailsViewModel, which Handle_Clicked
        /// needs.
        /// </summary>
        MethodDetailsViewModel ViewModel => BindingContext as MethodDetailsViewModel;

        public SpectrumMethodView()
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

/*
 * Sizes a floating action button per platform and, when clicked, runs the bound view model's
 * delete command.
 */
using Melvavel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;

namespace Melvavel.Views.MethodsTypes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiWaveMethodView : ContentView
    {
        /// <summary>
        /// Read from BindingContext on every access, so it follows context changes and is null when
        /// the context is another type.
        /// </summary>
        private MethodDetailsViewModel ViewModel => BindingContext as MethodDetailsViewModel;

        public MultiWaveMethodView()
        {
            InitializeComponent();

            // iOS gets a 60 by 60 button; every other platform gets one 90 high by 80 wide.
            FAB.HeightRequest = Device.RuntimePlatform == Device.iOS ? 60 : 90;
            FAB.WidthRequest = Device.RuntimePlatform == Device.iOS ? 60 : 80;
        }

        void Handle_Clicked(object sender, System.EventArgs e)
        {
            ViewModel.DeleteMethodCommand.Execute();
        }
    }
}

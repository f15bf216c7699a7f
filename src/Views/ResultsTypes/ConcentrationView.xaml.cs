/*
 * Sizes the FAB element for each platform and, when clicked, runs the delete command of the bound
 * ResultDetailsViewModel.
 */
using System.Diagnostics.CodeAnalysis;

using Xamarin.Forms;

using Melvavel.ViewModels;

namespace Melvavel.Views.ResultsTypes
{
    [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
    public partial class ConcentrationView : ContentView
    {
        /// <summary>
        /// Read again on each access, so it follows changes to the binding context; it is null if
        /// the context is another type.
        /// </summary>
        private ResultDetailsViewModel ViewModel => BindingContext as ResultDetailsViewModel;

        public ConcentrationView()
        {
            InitializeComponent();

            // iOS gets 60 by 60; other platforms get 90 high by 80 wide.
            FAB.HeightRequest = Device.RuntimePlatform == Device.iOS ? 60 : 90;
            FAB.WidthRequest = Device.RuntimePlatform == Device.iOS ? 60 : 80;
        }

        void Handle_Clicked(object sender, System.EventArgs e)
        {
            ViewModel.DeleteResultCommand.Execute();
        }
    }
}

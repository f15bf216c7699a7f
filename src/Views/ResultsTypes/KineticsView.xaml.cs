/*
 * Sizes the floating button from the XAML per platform, then sends its click to the delete command
 * of the bound results view model.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Melvavel.ViewModels;

using Syncfusion.SfChart.XForms;

namespace Melvavel.Views.ResultsTypes
{
    public partial class KineticsView : ContentView
    {
        ResultDetailsViewModel ViewModel => BindingContext as ResultDetailsViewModel;
        
		public KineticsView()
		{
			InitializeComponent();

            // FAB exists only after InitializeComponent; iOS gets 60 by 60, other platforms 80
            // wide by 90 tall.
            FAB.HeightRequest = Device.RuntimePlatform == Device.iOS ? 60 : 90;
            FAB.WidthRequest = Device.RuntimePlatform == Device.iOS ? 60 : 80;
        }

        void Handle_Clicked(object sender, EventArgs e)
        {
            // ViewModel is null unless the binding context is a ResultDetailsViewModel.
            ViewModel.DeleteResultCommand.Execute();
        }
	}
}

/*
 * Sends the auto-complete box's text to the bound view model's UpdateGroupIDCommand whenever the
 * user picks a suggestion or finishes typing.
 */
using System;
using Melvavel.ViewModels;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeviceStatusview : ContentView
	{
        /// <summary>
        /// Cast on each access, so it follows later BindingContext changes.
        /// </summary>
        DeviceDetailViewModel ViewModel => BindingContext as DeviceDetailViewModel;
        public DeviceStatusview()
		{
			InitializeComponent();
            // Selecting a suggestion and finishing entry share one handler.
            AutoComplete.SelectionChanged += AutoCompleteCompleted;
            AutoComplete.Completed += AutoCompleteCompleted;
		}

        private void AutoCompleteCompleted(object sender, EventArgs e)
        {
            var autoComplete = sender as SfAutoComplete;
            // Passes the box's text, not its selected item.
            ViewModel.UpdateGroupIDCommand.Execute(autoComplete.Text);
        }
    }
}

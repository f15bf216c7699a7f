/*
 * Sends the autocomplete box's text to the bound view model's group-ID update command whenever the
 * user picks a suggestion or finishes typing.
 */
using System;
using Melvavel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfAutoComplete.XForms;
using Melvavel.Converters;
using FFImageLoading.Svg.Forms;
using Lottie.Forms;
using FFImageLoading.Forms;

namespace Melvavel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceInformationView : ContentView
    {
        /// <summary>
        /// Read from BindingContext on every access, so it follows later changes to the context.
        /// </summary>
        private DeviceDetailViewModel ViewModel => BindingContext as DeviceDetailViewModel;
        public DeviceInformationView()
        {
            InitializeComponent();

            AutoComplete.SelectionChanged += AutoCompleteCompleted;
            // Both events share one handler, so either way the same current text is sent.
            AutoComplete.Completed += AutoCompleteCompleted;
        }
        
        private void AutoCompleteCompleted(object sender, EventArgs e)
        {
            SfAutoComplete autocomplete = sender as SfAutoComplete;
            
            ViewModel.UpdateGroupIDCommand.Execute(autocomplete.Text);
        }
    }
}

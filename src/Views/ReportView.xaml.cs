/*
 * Lets the user pick a report format on a Xamarin.Forms page, where three tappable images act as a
 * radio group. Each tap swaps the check images, sets the view model's report format and shows the
 * password area only for the secured PDF choice. The view model is read from BindingContext when a
 * tap fires, not at construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportView : ContentPage
    {
        /// <summary>
        /// Evaluated on every access, so handlers use whatever BindingContext holds at tap time;
        /// the as cast yields null for any other type.
        /// </summary>
        ViewModels.ReportViewModel ViewModel => BindingContext as ViewModels.ReportViewModel;
        public readonly string Selected = "checked.png";
        public readonly string UnSelected = "Unchecked.png";
        public ReportView()
        {
            InitializeComponent();
            // With the navigation bar hidden, the _back tap below is the page's on-screen way
            // back.
            NavigationPage.SetHasNavigationBar(this, false);
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            _back.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => ViewModel.GoBackCommand.Execute()), NumberOfTapsRequired = 1 });

            PDFSelected.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => {
                UpdateReportTypeRadioButtons(0);
                ViewModel.SelectedReportFormat = Enums.ReportFormat.MelvavelPdfReport;
                PasswordLayout.IsVisible = false;
            }), NumberOfTapsRequired = 1 });
            CSVSelected.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => {
               UpdateReportTypeRadioButtons(1);
                ViewModel.SelectedReportFormat = Enums.ReportFormat.MelvavelCsvReport;
                PasswordLayout.IsVisible = false;
            }), NumberOfTapsRequired = 1 });
            PDFSecuredSelected.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => {
                 UpdateReportTypeRadioButtons(2);
                ViewModel.SelectedReportFormat = Enums.ReportFormat.SecuredPDF;
                // Only the secured PDF format reveals the password entry; the other two taps hide
                // it again.
                PasswordLayout.IsVisible = true;
            }), NumberOfTapsRequired = 1 });
        }

        /// <summary>
        /// Index 0 is PDF, 1 is CSV and 2 is secured PDF; for example, 1 marks only CSVSelected as
        /// checked. Any other index matches no case and leaves all three images unchanged.
        /// </summary>
        private void UpdateReportTypeRadioButtons(int selectedIndex)
        {
            switch (selectedIndex)
            {
                case 0:
                    PDFSelected.Source = Selected;
                    CSVSelected.Source = UnSelected;
                    PDFSecuredSelected.Source = UnSelected;
                    break;
                case 1:
                    PDFSelected.Source = UnSelected;
                    CSVSelected.Source = Selected;
                    PDFSecuredSelected.Source = UnSelected;
                    break;
                case 2:
                    PDFSelected.Source = UnSelected;
                    CSVSelected.Source = UnSelected;
                    PDFSecuredSelected.Source = Selected;
                    break;

            }
        }
    }
}

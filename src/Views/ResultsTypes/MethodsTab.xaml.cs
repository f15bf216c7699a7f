using Xamarin.Forms;

namespace Melvavel.Views.ResultsTypes
{
    public partial class MethodsTab : ContentView
    {
        public MethodsTab()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}

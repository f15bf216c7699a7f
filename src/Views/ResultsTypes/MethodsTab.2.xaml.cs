using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views.ResultsTypes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MethodsTab : ContentView
    {
        public MethodsTab()
        {
            // Builds the layout from the markup; named elements are null before this.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views.ResultsTypes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MethodsTab : ContentView
    {
        public MethodsTab()
        {
            // Builds the XAML-declared controls before the view is used.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views.ResultsTypes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceInformationView : ContentView
    {
        public DeviceInformationView()
        {
            // Builds this view's XAML-defined child elements.
            InitializeComponent();
        }
    }
}

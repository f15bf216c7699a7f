using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Melvavel.Views.MethodsTypes {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiWaveMethodView : ContentView {
        /// <summary>
        /// Code-behind only; layout and bindings come from the paired XAML file.
        /// </summary>
        public MultiWaveMethodView() {
            // Must run first so named XAML elements exist before use.
            InitializeComponent();
        }
    }
}

using Melvavel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Command = Prism.Commands.DelegateCommand;

namespace Melvavel.Views.MethodsTypes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuantationMethodView : ContentView
    {
        public QuantationMethodView()
        {
            InitializeComponent();
        }
    }
}

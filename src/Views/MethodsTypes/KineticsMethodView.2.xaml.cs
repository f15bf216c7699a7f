using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace Melvavel.Views.MethodsTypes
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class KineticsMethodView : ContentView
	{		
		public KineticsMethodView ()
		{
			InitializeComponent ();			
		}


	}	
}

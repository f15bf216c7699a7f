namespace Melvavel.Views.MethodsTypes
{
    using SuaveControls.Views;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpectrumMethodView : ContentView
    {
		private global::SuaveControls.Views.FloatingActionButton FAB;

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void __InitComponentRuntime() {
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Melvavel.Views.MethodsTypes.SpectrumMethodView));
			// The lookup must follow LoadFromXaml, because named elements exist only once the XAML
			// is loaded. "FAB" has to match the x:Name in the XAML.
			FAB = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::SuaveControls.Views.FloatingActionButton>(this, "FAB");
		}
	}
}

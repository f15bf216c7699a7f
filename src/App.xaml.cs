using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Melvavel.ViewModels;
using Melvavel.Views;
using Xamarin.Forms.Xaml;
using Syncfusion.Licensing;
using Xamarin.Essentials;
using FFImageLoading;
using FFImageLoading.Config;
using FFImageLoading.Cache;
using Xamarin.Forms;
using FFImageLoading.Forms;
using System.Linq;

namespace Melvavel
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class App : PrismApplication
	{
		/* 
		 * The Xamarin Forms XAML Previewer in Visual Studio uses System.Activator.CreateInstance.
		 * This imposes a limitation in which the App class must have a default constructor. 
		 * App(IPlatformInitializer initializer = null) cannot be handled by the Activator.
		 */
		public App() : base(null) { }

		protected override void OnInitialized()
		{
			// Loads the App.xaml resources first; pages reached by navigation resolve their
			// converters and styles through StaticResource.
			InitializeComponent();
  
            
            // Registered before the first navigation so no Syncfusion control is created
            // unlicensed.
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");

            // Trying to load images from inside the renderer causes horrible flickering and zoom-in issues on Android
            // see https://github.com/luberda-molinet/FFImageLoading/issues/1175#issuecomment-475499971 for details
            CachedImage.FixedOnMeasureBehavior = true;
            // These static flags are set before any page loads, so every CachedImage uses them.
            CachedImage.FixedAndroidMotionEventHandler = true;

			// Not awaited because this override returns void; the name resolves only because
			// RegisterTypes registered LoginPage.
			NavigationService.NavigateAsync("LoginPage");
		}

		/// <summary>
		/// Prism runs this before OnInitialized, so every page is registered before the first
		/// navigation.
		/// </summary>
		protected override void RegisterTypes(Prism.Ioc.IContainerRegistry containerRegistry)
		{
			// Lets navigation paths wrap pages in a NavigationPage.
			containerRegistry.RegisterForNavigation<NavigationPage>();
			containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModel>();
			containerRegistry.RegisterForNavigation<ResourcePage, ResourcePageViewModel>();

			containerRegistry.RegisterForNavigation<PatientsPage, PatientsPageViewModel>();
			containerRegistry.RegisterForNavigation<NewPatientPage, NewPatientPageViewModel>();
			containerRegistry.RegisterForNavigation<ImportMobilePatientPage, ImportMobilePatientPageViewModel>();
			containerRegistry.RegisterForNavigation<LogPage, LogPageViewModel>();

      containerRegistry.RegisterForNavigation<ViewTestsPage, ViewTestsPageViewModel>();
      
      containerRegistry.RegisterForNavigation<BluetoothTestsPage, BluetoothTestsPageViewModel>();
      containerRegistry.RegisterForNavigation<PatientHistoryPage, PatientHistoryPageViewModel>();
      containerRegistry.RegisterForNavigation<AnalysisPage, AnalysisPageViewModel>();
    }
  }
}

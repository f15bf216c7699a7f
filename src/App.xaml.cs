using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Melvavel.ViewModels;
using Melvavel.Views;
using Melvavel.Interfaces;
using Melvavel.Services;
using Acr.UserDialogs;
using Plugin.Messaging;
using Xamarin.Forms.Xaml;
using Syncfusion.Licensing;
using Xamarin.Essentials;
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
			containerRegistry.RegisterForNavigation<NavigationPage>("Navigation");
			containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModel>();
			containerRegistry.RegisterForNavigation<MasterDetailView, MasterDetailViewModel>("Index");
			containerRegistry.RegisterForNavigation<HomeView, HomeViewModel>();
			containerRegistry.RegisterForNavigation<GroupHomeView, GroupHomeViewModel>();
			containerRegistry.RegisterForNavigation<DeviceDetailView, DeviceDetailViewModel>();
			containerRegistry.RegisterForNavigation<GroupDeviceDetailView, GroupDeviceDetailViewModel>();
			containerRegistry.RegisterForNavigation<MethodsView, MethodsViewModel>();
			containerRegistry.RegisterForNavigation<Views.MethodsTypes.MethodDetailsView, MethodDetailsViewModel>();
			containerRegistry.RegisterForNavigation<ResultsView, ResultsViewModel>();
			containerRegistry.RegisterForNavigation<Views.ResultsTypes.ResultDetailsView, ResultDetailsViewModel>();
			containerRegistry.RegisterForNavigation<ReportView, ReportViewModel>("Reports");
			containerRegistry.RegisterForNavigation<UsersView, UsersViewModel>();
			containerRegistry.RegisterForNavigation<AddEditUserView, AddEditUserViewModel>("AddEditUsersView");
			containerRegistry.RegisterForNavigation<AboutView, AboutViewModel>();

			// The authentication service holds the token and the signed-in user for the others.
			containerRegistry.RegisterSingleton<IAuthenticationService, AuthenticationService>();
			containerRegistry.Register<IUserService, UserService>();
			containerRegistry.Register<IMethodService, MethodService>();
			containerRegistry.Register<IResultService, ResultService>();
			containerRegistry.Register<IMelvavelService, MelvavelService>();
			containerRegistry.RegisterInstance<IUserDialogs>(UserDialogs.Instance);
			containerRegistry.RegisterInstance<IMessaging>(CrossMessaging.Current);
    }
  }
}

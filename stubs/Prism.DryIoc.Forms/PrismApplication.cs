// Stands in for Prism.DryIoc.PrismApplication (package Prism.DryIoc.Forms), the base of App.xaml's
// App. Its container is Microsoft.Extensions.DependencyInjection in place of DryIoc.
using System;
using Microsoft.Extensions.DependencyInjection;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism.DryIoc
{
    public abstract class PrismApplication : Application
    {
        /// <summary>
        /// Registers what Prism gives (INavigationService, one IEventAggregator, IPageDialogService),
        /// then the platform's and the app's types, builds the container, installs the view-model
        /// factory that AutowireViewModel uses, and calls OnInitialized.
        /// </summary>
        protected PrismApplication(IPlatformInitializer initializer)
        {
            var registry = new ContainerRegistry();
            registry.Services.AddSingleton<IEventAggregator>(new EventAggregator());
            registry.Services.AddSingleton<IPageDialogService, PageDialogService>();
            registry.Services.AddTransient<INavigationService>(_ => new PageNavigationService(registry, null));

            initializer?.RegisterTypes(registry);
            RegisterTypes(registry);

            Container = registry.Build();
            ViewModelLocator.ViewModelFactory = registry.CreateViewModel;
            NavigationService = new PageNavigationService(registry, null);

            OnInitialized();
        }

        /// <summary>The built container (IEventAggregator and the app's services resolve here).</summary>
        public IServiceProvider Container { get; }

        /// <summary>Navigation relative to the main page (its detail NavigationPage, if it has one).</summary>
        public INavigationService NavigationService { get; protected set; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}

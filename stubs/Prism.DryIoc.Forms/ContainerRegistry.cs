// Stands in for the DryIoc container behind Prism's IContainerRegistry (Prism.DryIoc.Forms): a
// Microsoft.Extensions.DependencyInjection service collection, plus the pages registered for
// navigation and the making of a page and of its view model.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.DryIoc
{
    internal sealed class ContainerRegistry : IContainerRegistry
    {
        readonly Dictionary<string, Type> _pages = new Dictionary<string, Type>();
        readonly Dictionary<Type, Type> _viewModels = new Dictionary<Type, Type>();
        IServiceProvider _provider;

        public IServiceCollection Services { get; } = new ServiceCollection();

        public void RegisterForNavigation<TView>(string name = null) where TView : Page
        {
            _pages[name ?? typeof(TView).Name] = typeof(TView);
        }

        public void RegisterForNavigation<TView, TViewModel>(string name = null) where TView : Page
        {
            _pages[name ?? typeof(TView).Name] = typeof(TView);
            _viewModels[typeof(TView)] = typeof(TViewModel);
        }

        public void Register<TFrom, TTo>() where TTo : TFrom
        {
            Services.AddTransient(typeof(TFrom), typeof(TTo));
        }

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            Services.AddSingleton(typeof(TFrom), typeof(TTo));
        }

        public void RegisterInstance<T>(T instance)
        {
            Services.AddSingleton(typeof(T), instance);
        }

        public IServiceProvider Build()
        {
            return _provider = Services.BuildServiceProvider();
        }

        /// <summary>
        /// Makes the page registered under name and gives it its view model, unless its XAML's
        /// AutowireViewModel already did while the page was being built.
        /// </summary>
        public Page CreatePage(string name)
        {
            if (!_pages.TryGetValue(name, out var pageType))
                throw new KeyNotFoundException($"No page is registered for navigation as '{name}'.");

            var parameterless = pageType.GetConstructor(Type.EmptyTypes);
            var page = parameterless != null
                ? (Page)parameterless.Invoke(BindingFlags.DoNotWrapExceptions, null, Array.Empty<object>(), null)
                : (Page)ActivatorUtilities.CreateInstance(Provider, pageType);

            if (!ViewModelLocator.GetAutowireViewModel(page))
            {
                var viewModel = CreateViewModel(page);
                if (viewModel != null)
                    page.BindingContext = viewModel;
            }
            return page;
        }

        /// <summary>
        /// The view model for a view: the type registered with it, else by convention
        /// Root.Views[.Sub].NameView (or NamePage) -> Root.ViewModels.NameViewModel (NamePageViewModel);
        /// null when there is none. The container makes it, with an INavigationService bound to the view.
        /// </summary>
        public object CreateViewModel(BindableObject view)
        {
            var viewModelType = _viewModels.TryGetValue(view.GetType(), out var registered)
                ? registered
                : ViewModelTypeByConvention(view.GetType());
            if (viewModelType == null)
                return null;

            var navigation = new PageNavigationService(this, view as Element);
            bool takesNavigation = viewModelType.GetConstructors().Any(c =>
                c.GetParameters().Any(p => p.ParameterType == typeof(INavigationService)));
            return takesNavigation
                ? ActivatorUtilities.CreateInstance(Provider, viewModelType, navigation)
                : ActivatorUtilities.CreateInstance(Provider, viewModelType);
        }

        IServiceProvider Provider =>
            _provider ?? throw new InvalidOperationException("The container is not built until RegisterTypes has run.");

        static Type ViewModelTypeByConvention(Type viewType)
        {
            var parts = (viewType.Namespace ?? "").Split('.');
            int views = Array.IndexOf(parts, "Views");
            if (views < 0)
                return null;
            string name = viewType.Name.EndsWith("View") ? viewType.Name.Substring(0, viewType.Name.Length - 4) : viewType.Name;
            var root = string.Join(".", parts.Take(views));
            var fullName = (root.Length > 0 ? root + "." : "") + "ViewModels." + name + "ViewModel";
            return viewType.Assembly.GetType(fullName);
        }
    }
}

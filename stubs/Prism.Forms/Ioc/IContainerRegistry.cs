// Stands in for Prism's Prism.Ioc.IContainerRegistry: what RegisterTypes registers, pages for
// navigation by name and services for the container.
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        /// <summary>Registers the page under name, or under typeof(TView).Name when name is null.</summary>
        void RegisterForNavigation<TView>(string name = null) where TView : Page;

        /// <summary>Registers the page under name (default typeof(TView).Name) with its view model.</summary>
        void RegisterForNavigation<TView, TViewModel>(string name = null) where TView : Page;

        /// <summary>A new TTo each time TFrom is asked for.</summary>
        void Register<TFrom, TTo>() where TTo : TFrom;

        /// <summary>One TTo, made the first time TFrom is asked for.</summary>
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        /// <summary>This instance whenever T is asked for.</summary>
        void RegisterInstance<T>(T instance);
    }
}

// Stands in for Prism's Prism.Navigation INavigatingAware, INavigatedAware and INavigationAware:
// the calls a page or view model gets around a navigation.
namespace Prism.Navigation
{
    public interface INavigatingAware
    {
        /// <summary>Called on the new page and its view model before the page is shown.</summary>
        void OnNavigatingTo(NavigationParameters parameters);
    }

    public interface INavigatedAware
    {
        /// <summary>Called on the page left (and its view model) after the navigation.</summary>
        void OnNavigatedFrom(NavigationParameters parameters);

        /// <summary>Called on the new page and its view model once it is shown.</summary>
        void OnNavigatedTo(NavigationParameters parameters);
    }

    public interface INavigationAware : INavigatingAware, INavigatedAware
    {
    }
}

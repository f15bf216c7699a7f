// Stands in for Prism's Prism.Navigation.INavigationService: navigation by registered page name.
// "/Name" or "app:///Name" replaces the main page; "A/B/C" builds a chain (a MasterDetailPage's
// Detail, a NavigationPage's stack); a plain name pushes onto the NavigationPage of the page that
// navigates. GoBackAsync pops that page.
using System.Threading.Tasks;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        Task NavigateAsync(string name, NavigationParameters parameters = null);

        /// <summary>Pops the current page; false when there is nothing to go back to.</summary>
        Task<bool> GoBackAsync(NavigationParameters parameters = null);
    }
}

// Stands in for Prism's Prism.Navigation.IMasterDetailPageOptions: a MasterDetailPage (or its view
// model) says whether its menu is shown after each navigation.
namespace Prism.Navigation
{
    public interface IMasterDetailPageOptions
    {
        bool IsPresentedAfterNavigation { get; }
    }
}

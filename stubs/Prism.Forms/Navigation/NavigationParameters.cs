// Stands in for Prism's Prism.Navigation.NavigationParameters: the values a navigation hands to the
// view models of the pages it reaches.
using System.Collections.Generic;

namespace Prism.Navigation
{
    public class NavigationParameters : Dictionary<string, object>
    {
    }
}

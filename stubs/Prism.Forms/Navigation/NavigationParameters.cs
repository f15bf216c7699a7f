// Stands in for Prism's Prism.Navigation.NavigationParameters: the values a navigation hands to the
// view models of the pages it reaches.
using System.Collections.Generic;

namespace Prism.Navigation
{
    public class NavigationParameters : Dictionary<string, object>
    {
        /// <summary>The value under key as T, or default(T) when the key is missing.</summary>
        public T GetValue<T>(string key)
        {
            return TryGetValue(key, out var value) && value != null ? (T)value : default;
        }
    }
}

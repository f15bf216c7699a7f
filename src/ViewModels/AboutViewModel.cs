/*
 * Exposes the running app's version and build strings, read from Xamarin.Essentials AppInfo on
 * each get.
 */
using Xamarin.Essentials;

namespace Melvavel.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public string Version
        {
            get { return AppInfo.VersionString; }
        }

        public string Build
        {
            get { return AppInfo.BuildString; }
        }
    }
}

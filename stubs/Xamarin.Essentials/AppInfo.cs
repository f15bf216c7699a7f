// Stand-in for Xamarin.Essentials' AppInfo (the served package throws off a phone): the version of
// the app's own assembly, the one that defines the running Xamarin.Forms Application (else the
// entry assembly). VersionString is AssemblyVersion's first three parts ("1.0.0"); BuildString is
// the fourth part of the file version (AssemblyFileVersion, else AssemblyVersion), e.g. "1" for
// <FileVersion>1.0.0.1</FileVersion>.
using System;
using System.Reflection;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static Assembly AppAssembly => Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly();

        static Version AssemblyVersion => AppAssembly?.GetName().Version ?? new Version(1, 0, 0, 0);

        public static string VersionString => AssemblyVersion.ToString(3);

        public static string BuildString
        {
            get
            {
                string fileVersion = AppAssembly?.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version;
                Version version = Version.TryParse(fileVersion, out Version parsed) ? parsed : AssemblyVersion;
                return Math.Max(version.Revision, 0).ToString();
            }
        }
    }
}

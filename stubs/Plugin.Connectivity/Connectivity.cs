// Stand-in for Xam.Plugin.Connectivity (Plugin.Connectivity): this desktop has no platform
// connectivity support, so CrossConnectivity.IsSupported is false and callers try their request.
using System;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity : IDisposable
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        static IConnectivity current;

        public static bool IsSupported => false;

        /// <summary>Without platform support this reports connected; the request itself tells.</summary>
        public static IConnectivity Current => current ?? (current = new DesktopConnectivity());

        public static void Dispose()
        {
            current?.Dispose();
            current = null;
        }
    }

    internal class DesktopConnectivity : IConnectivity
    {
        public bool IsConnected => true;

        public void Dispose()
        {
        }
    }
}

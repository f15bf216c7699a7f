// Stands in for Prism's Prism.IPlatformInitializer: the hook through which a platform project adds
// its own registrations before the app's RegisterTypes runs.
using Prism.Ioc;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}

/*
 * Smoke test: signs in as admin, opens each menu page in turn, reopens the menu between pages,
 * then opens the first device and returns to the home page.
 */
using Xunit;

namespace Melvavel.Tests
{
    public class StartTests
    {
        [Fact]
        public void SignedInAdminReachesEveryPageAndBack()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                Assert.Contains("== LoginPage ==", host.Screen);
                Assert.Contains("[button Forgot Password?]", host.Screen);
                Assert.Contains("row 0: Bench UV 1", host.SignIn());
                Assert.Contains("Welcome Ada W.", host.Do("tap ic_menu"));
                // Ends on Devices so the device list is showing for the selection below.
                foreach (var (entry, page) in new[] { ("Methods", "MethodsView"), ("Results", "ResultsView"), ("Users", "UsersView"), ("Groups", "GroupHomeView"), ("About", "AboutView"), ("Devices", "HomeView") })
                {
                    Assert.Contains("== " + page + " ==", host.Do("tap " + entry));
                    host.Do("tap ic_menu");
                }
                Assert.Contains("== DeviceDetailView ==", host.Do("tap Devices", "select DevicesList 0"));
                // "back" from a device page returns to the device list on HomeView.
                Assert.Contains("== HomeView ==", host.Do("back"));
            }
        }
    }
}

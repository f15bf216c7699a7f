/*
 * Each test starts its own LabServer with a HostSession on it, signs in, and drives the app with
 * text commands through Do. Each command returns the screen as text, which the test checks along
 * with the devices kept in server.Store. Some tests change the store directly, behind the app's
 * back, to see whether the app shows the change. Each using block disposes the session and then
 * the server, so no state passes from one test to the next.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Melvavel.Tests
{
    /// <summary>
    /// The device list, a device's detail pages, rename, group id, and the group pages.
    /// </summary>
    public class DevicesAndGroupsTests
    {
        /// <summary>
        /// Reads one field of the stored device with this Id as a string. Single throws when no
        /// device, or more than one, has the Id, so a wrong id fails the test instead of comparing
        /// against null.
        /// </summary>
        static string Device(LabServer server, string id, string field) =>
            (string)server.Store.Devices.Single(d => (string)d["Id"] == id)[field];

        [Fact]
        public void DeviceListFiltersByGroupRefreshesAndShowsTheEmptyMessage()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                // The choices are indexed from 0, so All is 0, lab-a is 1 and lab-b is 2. Picking
                // 2 keeps only lab-b's devices, which is why Bench UV 1 disappears and Scanner
                // South becomes row 1.
                Assert.Contains("[picker FilterPicker: All] choices: All | lab-a | lab-b", host.SignIn());
                var screen = host.Do("pick FilterPicker 2");
                Assert.Contains("row 1: Scanner South", screen);
                Assert.DoesNotContain("Bench UV 1", screen);
                // Picking index 0 (All) brings back the full list, where Spare UV is row 4.
                Assert.Contains("row 4: Spare UV", host.Do("pick FilterPicker 0"));
                // The name changes only in the server's store, so seeing the new name in row 0
                // proves that refreshing fetches the list again.
                server.Store.UpdateDevice(1, new JsonObject { ["Id"] = "dev-1001", ["Name"] = "Bench UV Prime" });
                Assert.Contains("row 0: Bench UV Prime", host.Do("refresh DevicesList"));
            }
            // A second server and session sign in to an account that has no devices, so the empty
            // message shows and the list itself is absent.
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                var screen = host.SignIn("eli.marsh@corvid-bio.example", "Corvid*01");
                Assert.Contains("Looks like you don't have any melvavelphotometers yet!", screen);
                Assert.DoesNotContain("DevicesList", screen);
            }
        }

        [Fact]
        public void DeviceDetailShowsItsPagesAndOpensMethodsAndResults()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                host.SignIn();
                var screen = host.Do("select DevicesList 0");
                // The detail page opens on Methods, and the black bar (#FF000000) marks the page
                // that is current.
                Assert.Contains("[entry SelectedDeviceEntry: Bench UV 1]\nVX2-1001\nBuilding A / Room 101\nMethods\n[bar MethodsBar #FF000000]", screen);
                Assert.Contains("== MethodDetailsView ==\n[tap _back (ic_arrow_back)]\nProtein A280", host.Do("select MethodsList 0"));
                screen = host.Do("back", "swipe Carousel 1");
                // After the swipe to page 1, MethodsBar turns grey (#FF808080) and ResultsBar
                // turns black, so exactly one bar shows the current page.
                Assert.Contains("Results\n[bar MethodsBar #FF808080]\n[bar ResultsBar #FF000000]", screen);
                Assert.Contains("row 1: Nitrate river inlet", screen);
                Assert.Contains("A280 sample 1\nPhotometrics", host.Do("select ResultsList 0"));
                // Going back first returns to the device's carousel, and the swipe to page 2 makes
                // StatusBar the only black bar.
                Assert.Contains("Information\n[bar MethodsBar #FF808080]\n[bar ResultsBar #FF808080]\n[bar StatusBar #FF000000]", host.Do("back", "swipe Carousel 2"));

                // The device in row 3 shows the placeholder text on both its Methods and Results
                // pages.
                Assert.Contains("Methods will appear here", host.Do("back", "select DevicesList 3"));
                Assert.Contains("Results will appear here", host.Do("swipe Carousel 1"));
            }
        }

        [Fact]
        public void RenamingADeviceSavesItsName()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                host.SignIn();
                // The name is sent when the entry is entered. The test checks the store first,
                // then checks that the list shows the new name after going back.
                host.Do("select DevicesList 1", "type SelectedDeviceEntry Bench UV Two", "enter SelectedDeviceEntry");
                Assert.Equal("Bench UV Two", Device(server, "dev-1002", "Name"));
                Assert.Contains("row 1: Bench UV Two", host.Do("back"));
            }
        }

        [Fact]
        public void GroupIdOffersTheModelsGroupsAndSavesOne()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                host.SignIn();
                // Row 4 opens dev-1003, and page 2 holds the group field. The suggestions it
                // offers hold only lab-a, which is the group the test then saves.
                Assert.Contains("[autocomplete AutoComplete: ((optional))] offers: lab-a", host.Do("select DevicesList 4", "swipe Carousel 2"));
                host.Do("type AutoComplete lab-a", "enter AutoComplete");
                Assert.Equal("lab-a", Device(server, "dev-1003", "GroupId"));
            }
        }

        [Fact]
        public void GroupIdRefusesAGroupWithoutTheModelAndThenTakesANewOne()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                host.SignIn();
                host.Do("select DevicesList 0", "swipe Carousel 2", "type AutoComplete lab-b");
                // Entering lab-b brings up the alert, and the device's stored group stays lab-a.
                Assert.Contains("[dialog] ALERT: This group does not support this Device Model", host.Do("enter AutoComplete"));
                Assert.Equal("lab-a", Device(server, "dev-1001", "GroupId"));
                // The refused text must not stay in the device the next check reads.
                host.Do("answer ok", "type AutoComplete lab-c");
                // After the alert is answered, lab-c goes through with no dialog and is saved.
                Assert.DoesNotContain("[dialog]", host.Do("enter AutoComplete"));
                Assert.Equal("lab-c", Device(server, "dev-1001", "GroupId"));
            }
        }

        [Fact]
        public void GroupIdRefusesTheFirstListedGroupAndMatchesAnyCase()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                // Before sign-in, dev-1003 is given a group whose name has capitals, so the loop's
                // second try uses a mixed-case name.
                server.Store.UpdateDevice(1, new JsonObject { ["Id"] = "dev-1003", ["GroupId"] = "Lab-Q" });
                host.SignIn();
                foreach (var group in new[] { "lab-a", "Lab-Q" })
                {
                    host.Do("select DevicesList 2", "swipe Carousel 2", "type AutoComplete " + group);
                    Assert.Contains("[dialog] ALERT: This group does not support this Device Model", host.Do("enter AutoComplete"));
                    // Each try answers the alert and goes back, so the next try starts again from
                    // the device list. After both refusals, dev-2001 still has lab-b.
                    host.Do("answer ok", "back");
                }
                Assert.Equal("lab-b", Device(server, "dev-2001", "GroupId"));
            }
        }

        [Fact]
        public void GroupPageShowsItsMethodsResultsAndDevices()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                host.SignIn();
                // The menu leads to the group list, with one row for each group.
                var screen = host.Do("tap ic_menu", "tap Groups");
                Assert.Contains("row 0: lab-a\n  row 1: lab-b", screen);
                screen = host.Do("select GroupList 0");
                // The group page shows the group's name in capitals, the word GROUP, the model
                // VX200, and then its Methods page.
                Assert.Contains("LAB-A\nGROUP\nVX200\nMethods", screen);
                Assert.Contains("row 3: LDH Kinetics 340", screen);
                Assert.Contains("row 3: LDH run 1", host.Do("swipe Carousel 1"));
                // The same result opens again after coming back.
                Assert.Contains("A280 sample 1\nPhotometrics", host.Do("select ResultsList 0", "back", "select ResultsList 0"));
                host.Do("back");
                // For a group, page 2 is Devices rather than Information, and its bar pattern
                // matches a device's third page.
                screen = host.Do("swipe Carousel 2");
                Assert.Contains("Devices\n[bar MethodsBar #FF808080]\n[bar ResultsBar #FF808080]\n[bar StatusBar #FF000000]", screen);
                Assert.Contains("row 1: Bench UV 2", screen);
                // The devices on this page are selected through GroupList as well. Row 1 opens
                // that device's detail page with its name in the entry.
                Assert.Contains("[entry SelectedDeviceEntry: Bench UV 2]", host.Do("select GroupList 1"));
            }
        }
    }
}

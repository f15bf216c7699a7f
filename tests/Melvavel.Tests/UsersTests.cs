/*
 * Tests the users page and About through the host, signed in as admin or as a plain user. They
 * cover segment filtering, refresh, adding and editing users, the order in which the form refuses
 * bad input, the country code picker and delete. Each test builds its own server and host in using
 * blocks. Results are checked on screen and in the server's user store, which the User helper
 * searches by e-mail.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Melvavel.Tests
{
    /// <summary>
    /// Users (the list, add, edit, delete, the country code) and About, driven through the host.
    /// </summary>
    public class UsersTests
    {

        /// <summary>
        /// Returns the first stored user with the e-mail, or null if there is none.
        /// </summary>
        static JsonObject User(LabServer server, string email) =>
            server.Store.Users.FirstOrDefault(u => (string)u["Email"] == email);

        /// <summary>
        /// Signs in as admin, closes the notice, and opens the users page.
        /// </summary>
        static void OpenUsers(HostSession host)
        {
            host.SignIn();
            host.Do("tap ic_menu", "tap Users");
        }

        [Fact]
        public void AdminListFiltersBySegmentAndRefreshReloads()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                OpenUsers(host);
                // The first segment shown lists only the admin's own row.
                Assert.Contains("row 0: Ada Wexler", host.Screen);
                Assert.DoesNotContain("row 1:", host.Screen);
                Assert.Contains("[button FAB]", host.Screen);
                // Segment 2 lists the other two users, and segment 0 lists all three, so the third
                // one lands at row 2.
                Assert.Contains("row 0: Ben Okafor\n  row 1: Chloe Ramos", host.Do("pick SegControl 2"));
                Assert.Contains("row 2: Chloe Ramos", host.Do("pick SegControl 0"));
                // A user added straight to the store shows only after the list is refreshed, as a
                // fourth row.
                server.Store.AddUser(1, new JsonObject { ["FirstName"] = "Gil", ["LastName"] = "Park", ["Email"] = "gil@northwind-labs.example", ["Password"] = "Gil#2024" });
                Assert.Contains("row 3: Gil Park", host.Do("refresh UsersList"));
            }
        }

        [Fact]
        public void PlainUserSeesOnlyOwnRecordWithoutAddOrIsAdmin()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                host.SignIn(HostSession.Ben, HostSession.BenPassword);
                // A plain user gets no add button.
                Assert.DoesNotContain("FAB", host.Do("tap ic_menu", "tap Users"));
                var screen = host.Do("pick SegControl 2");
                Assert.Contains("row 0: Ben Okafor", screen);
                Assert.DoesNotContain("row 1:", screen);
                screen = host.Do("select UsersList 0");
                Assert.Contains("[entry firstNameEntry: Ben]", screen);
                // A plain user's own form has no admin checkbox.
                Assert.DoesNotContain("Is Admin", screen);
            }
        }

        [Fact]
        public void AdminAddsUser()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                OpenUsers(host);
                var screen = host.Do("tap FAB");
                Assert.Contains("[entry firstNameEntry: (First Name)]", screen);
                // On a new user the Delete button is disabled.
                Assert.Contains("[button Delete] (disabled)", screen);
                host.Do("type firstNameEntry Finn", "type lastName Hale", "type emailEntry finn@northwind-labs.example",
                    "type passwordEntry abc12!", "type confirmPasswordEntry abc12!", "type phoneEntry 6035550199");
                Assert.Contains("== UsersView ==", host.Do("tap Save"));
                Assert.Contains("Finn Hale", host.Do("pick SegControl 2"));
                var finn = User(server, "finn@northwind-labs.example");
                // The country code was never changed, so the default +1 is stored with the user.
                Assert.Equal("+1", (string)finn["CountryCode"]);
                Assert.Equal("abc12!", (string)finn["Password"]);
            }
        }

        [Fact]
        public void FormRefusesInOrderAndSendsNothingUntilValid()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                // Counted before the form opens, so any user created by a refused save would show
                // as a change.
                var before = server.Store.Users.Count;
                OpenUsers(host);
                host.Do("tap FAB");
                // Each step fixes the previous refusal and names the next message. The password
                // rules come in order: length, digit, special character, letter, then the match.
                var steps = new[]
                {
                    ("", "Please enter a first name."),
                    ("type firstNameEntry Finn", "Please enter a last name."),
                    ("type lastName Hale", "Please enter a password."),
                    ("type passwordEntry abc", "Please confirm the password."),
                    ("type confirmPasswordEntry abc", "at least 6 characters."),
                    ("type passwordEntry abcdef", "must contain a digit."),
                    ("type passwordEntry abcde1", "must contain a special character."),
                    ("type passwordEntry 12345!", "must contain a letter."),
                    ("type passwordEntry abc12!", "The passwords do not match."),
                    ("type confirmPasswordEntry abc12!", "Please enter an e-mail."),
                    ("type emailEntry finn@lab", "Please enter a valid e-mail."),
                    ("type emailEntry " + HostSession.Ben, "Please enter a phone number of 10 digits."),
                    ("type phoneEntry 123", "Please enter a phone number of 10 digits."),
                };
                // An empty command taps Save on the untouched form.
                foreach (var (command, message) in steps)
                {
                    if (command != "")
                        host.Do(command);
                    Assert.Contains(message, host.Do("tap Save"));
                    // Closes each refusal dialog so the form stays ready for the next step.
                    host.Do("answer ok");
                }
                // +44 is held to 10 digits as +1 is; other codes are not.
                host.Do("tap CountryCodeLabel", "answer United Kingdom");
                Assert.Contains("10 digits", host.Do("tap Save"));
                // With Germany chosen, the 3-digit phone passes the form's checks.
                host.Do("answer ok", "tap CountryCodeLabel", "answer Germany");
                Assert.Equal(before, server.Store.Users.Count);
                // The server refuses a taken e-mail; the form stays open as typed.
                Assert.Contains("[dialog] Server error: The e-mail " + HostSession.Ben + " is already in use.", host.Do("tap Save"));
                Assert.Contains("[entry phoneEntry: 123]", host.Do("answer ok"));
                // The refused save left the fields as typed, so only the e-mail has to change.
                Assert.Contains("== UsersView ==", host.Do("type emailEntry finn@northwind-labs.example", "tap Save"));
                Assert.Equal("+49", (string)User(server, "finn@northwind-labs.example")["CountryCode"]);
            }
        }

        [Fact]
        public void CountryCodeTapOffersTheCountriesAndSetsTheCode()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                OpenUsers(host);
                Assert.Contains("[tap +1]", host.Do("tap FAB"));
                // The picker shows the current code and then the four countries it offers.
                Assert.Contains("[choose] +1 : United States | United Kingdom | Germany | France", host.Do("tap CountryCodeLabel"));
                Assert.Contains("[tap +44]", host.Do("answer United Kingdom"));
            }
        }

        [Fact]
        public void EditSavedWithoutTouchingPasswordKeepsIt()
        {
            using (var server = new LabServer())
            {
                using (var host = new HostSession(server))
                {
                    OpenUsers(host);
                    var screen = host.Do("pick SegControl 2", "select UsersList 0");
                    // An existing password is masked and the phone number is shown formatted.
                    Assert.Contains("[entry passwordEntry: ********]", screen);
                    Assert.Contains("[entry phoneEntry: (603) 555-0102]", screen);
                    Assert.Contains("[ ] Is Admin", screen);
                    // A refused save keeps the password untouched for the next one.
                    host.Do("type emailEntry " + HostSession.Admin, "tap Save", "answer ok", "type emailEntry " + HostSession.Ben);
                    Assert.Contains("[entry passwordEntry: ********]", host.Screen);
                    host.Do("type lastName Okafor-Reyes");
                    Assert.Contains("row 0: Ben Okafor-Reyes", host.Do("tap Save"));
                    Assert.Equal("Okafor-Reyes", (string)User(server, HostSession.Ben)["LastName"]);
                }
                // A new session signing in with the old password proves the edit did not change
                // it.
                using (var ben = new HostSession(server))
                    Assert.Contains("== HomeView ==", ben.SignIn(HostSession.Ben, HostSession.BenPassword));
            }
        }

        [Fact]
        public void DeleteAsksAndDeactivatesOnYesButNeverOneself()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                OpenUsers(host);
                // The admin's own record cannot be deleted.
                Assert.Contains("[button Delete] (disabled)", host.Do("select UsersList 0"));
                host.Do("tap Cancel", "pick SegControl 2", "select UsersList 0");
                Assert.Contains("[dialog] Delete user: Do you want to delete this user? [Yes] [No]", host.Do("tap Delete"));
                Assert.Contains("== AddEditUserView ==", host.Do("answer No"));
                // No must leave the user active.
                Assert.False((bool)User(server, HostSession.Ben)["IsDeactivated"]);
                host.Do("tap Delete");
                var screen = host.Do("answer Yes");
                Assert.Contains("== UsersView ==", screen);
                Assert.DoesNotContain("Ben Okafor", screen);
                // Delete does not remove the stored user. It marks the user deactivated and drops
                // the user from the list.
                Assert.True((bool)User(server, HostSession.Ben)["IsDeactivated"]);
            }
        }

        [Fact]
        public void AboutShowsVersionAndBuild()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                host.SignIn();
                // The About page shows the app's version and build numbers.
                var screen = host.Do("tap ic_menu", "tap About");
                Assert.Contains("Version 1.0.0", screen);
                Assert.Contains("Build 1", screen);
            }
        }
    }
}

/*
 * Covers sign-in through the host: success, refused and suspended accounts, a token endpoint that
 * answers with HTML, push registration, automatic sign-in on the next start, password reset, menu
 * highlighting and logout. Each test makes its own server and host in using blocks. Tests that
 * restart the host keep the server and pass the first session's data folder to the second, so what
 * the host stored on disk is what gets tested.
 */
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace Melvavel.Tests
{
    /// <summary>
    /// Signing in: sign in, refused sign-ins, suspended account, push tag, auto sign-in,
    /// forgot password, the menu and logout.
    /// </summary>
    public class SignInTests
    {
        const string Chloe = "chloe.ramos@northwind-labs.example";
        const string LoginError = "[dialog] Login error: The user name or password is incorrect.";

        [Fact]
        public void CompletingThePasswordSignsInAndTheMenuGreetsTheUser()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                // Pressing enter in the password entry signs in just as tapping Sign in does.
                var screen = host.Do("type EmailEntry " + HostSession.Admin, "type PasswordEntry " + HostSession.AdminPassword, "enter PasswordEntry");
                Assert.Contains("== HomeView ==", screen);
                // The admin account registers no push tag. Only the account in
                // PushUserPublishesItsIdAsTag does.
                Assert.DoesNotContain("push registered", screen);
                // "answer ok" closes the notice that appears after sign-in, before the menu opens.
                Assert.Contains("Welcome Ada W.", host.Do("answer ok", "tap ic_menu"));
            }
        }

        [Fact]
        public void WrongOrEmptyPasswordIsRefusedWithTheServersErrorOnTheLoginPage()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                // A wrong password and an empty one must both get the server's error, and the same
                // email entry is reused on each pass.
                foreach (var password in new[] { "Admin#2025", "" })
                {
                    host.Do("type EmailEntry " + HostSession.Admin, "type PasswordEntry " + password);
                    Assert.Contains(LoginError, host.Do("tap Sign in"));
                    var screen = host.Do("answer ok");
                    Assert.Contains("== LoginPage ==", screen);
                    // After a refused sign-in the login controls must be enabled again.
                    Assert.DoesNotContain("(disabled)", screen);
                }
            }
        }

        [Fact]
        public void ATokenErrorPageThatIsNoJsonLeavesTheLoginPageUsable()
        {
            // A separate minimal server whose token endpoint always returns a 502 HTML page, so
            // the host gets an error body that is not JSON.
            var gateway = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
            gateway.MapPost("/token", () => Results.Content("<html><body>502 Bad Gateway</body></html>", "text/html", statusCode: 502));
            gateway.StartAsync().GetAwaiter().GetResult();
            // HostSession still needs a LabServer, but the api argument overrides its URL, so the
            // host talks to the gateway instead.
            using (var server = new LabServer())
            using (var host = new HostSession(server, api: gateway.Urls.First()))
            {
                // SignIn returns the login page because the failed sign-in shows no licence notice
                // to close.
                var screen = host.SignIn();
                Assert.Contains("== LoginPage ==", screen);
                Assert.DoesNotContain("(disabled)", screen);
            }
            gateway.StopAsync().GetAwaiter().GetResult();
        }

        [Fact]
        public void SuspendedAccountShowsTheDialogAndStaysOnTheLoginPage()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                // The suspended account is tried twice, once for each dialog choice. After each
                // choice the host is back on the login page.
                foreach (var choice in new[] { "Call us", "Go to website" })
                {
                    host.SignIn("dana.fisk@halden-water.example", "Halden$99");
                    Assert.Contains("[dialog] Account suspended:", host.Screen);
                    var screen = host.Do("answer " + choice);
                    // Each choice triggers only its own action, either opening the website or
                    // placing the call, and never the other.
                    Assert.Equal(choice == "Go to website", screen.Contains("* opened https://www.labcloud.example/"));
                    Assert.Equal(choice == "Call us", screen.Contains("* called +15550100\n"));
                    Assert.Contains("== LoginPage ==", screen);
                    Assert.DoesNotContain("[dialog]", screen);
                }
            }
        }

        [Fact]
        public void PushUserPublishesItsIdAsTag()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                // The account's id is read from the server's store so the tag can be compared with
                // it.
                var id = server.Store.Users.First(u => (string)u["Email"] == Chloe)["Id"].ToString();
                host.Do("type EmailEntry " + Chloe, "type PasswordEntry Push&Go7");
                Assert.Contains("* push registered with tag " + id + "\n", host.Do("tap Sign in"));
            }
        }

        [Fact]
        public void NextStartSignsInByItself()
        {
            using (var server = new LabServer())
            {
                string data;
                // The first session is disposed, which kills its process, before the second starts
                // on the same data folder.
                using (var first = new HostSession(server))
                {
                    first.SignIn(HostSession.Ben, HostSession.BenPassword);
                    data = first.Data;
                }
                using (var second = new HostSession(server, data))
                {
                    // With the saved sign-in, the second start opens HomeView without typing, and
                    // shows the same notice on arrival.
                    Assert.Contains("== HomeView ==", second.Screen);
                    Assert.Contains("Welcome Ben O.", second.Do("answer ok", "tap ic_menu"));
                }
            }
        }

        [Fact]
        public void ForgotPasswordSendsTheResetOnOkAndNothingOnCancel()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                // The reset prompt is prefilled with whatever the email entry holds, which is
                // empty at first.
                Assert.Contains("[prompt] Forgot password:", host.Do("tap Forgot Password?"));
                Assert.Contains("text=\"\"", host.Screen);
                host.Do("answer cancel");
                // Cancel must not send any mail.
                Assert.Empty(server.Store.OutboxFiles);

                Assert.Contains("text=\"" + HostSession.Ben + "\"", host.Do("type EmailEntry " + HostSession.Ben, "tap Forgot Password?"));
                host.Do("answer ok");
                // Exactly one mail is written, addressed to the e-mail typed before the prompt
                // opened.
                Assert.Single(server.Store.OutboxFiles);
                Assert.Contains("To: " + HostSession.Ben, server.OutboxText());
            }
        }

        [Fact]
        public void EachMenuEntryOpensItsPageAndIsHighlightedInItsMenu()
        {
            using (var server = new LabServer())
            using (var host = new HostSession(server))
            {
                host.SignIn();
                host.Do("tap ic_menu");
                // Ends on Devices so the loop returns to HomeView. Each entry is checked right
                // after a different one was highlighted.
                foreach (var (entry, page) in new[] { ("GroupDevices", "GroupHomeView"), ("Methods", "MethodsView"), ("Results", "ResultsView"), ("Users", "UsersView"), ("About", "AboutView"), ("Devices", "HomeView") })
                {
                    Assert.Contains("== " + page + " ==", host.Do("tap " + entry));
                    var menu = host.Do("tap ic_menu");
                    Assert.Contains("[tap " + entry + "] bg=#FF0066CC", menu);
                    // Only one menu line may carry a background, so the previous entry's highlight
                    // must have been cleared.
                    Assert.Single(menu.Split('\n'), line => line.Contains("bg="));
                }
            }
        }

        [Fact]
        public void LogoutForgetsTheSignInSoTheNextStartShowsTheLoginPage()
        {
            using (var server = new LabServer())
            {
                string data;
                using (var host = new HostSession(server))
                {
                    host.SignIn();
                    // Methods is opened first, so the logout also has to clear the selected tab,
                    // as checked below.
                    Assert.Contains("== LoginPage ==", host.Do("tap ic_menu", "tap Methods", "tap ic_menu", "tap Logout"));
                    data = host.Data;
                }
                // Joins the text of every file at the top of the data folder, which should hold no
                // sign-in details and no tab state after the logout.
                var stored = string.Concat(Directory.GetFiles(data).Select(File.ReadAllText));
                Assert.DoesNotContain("username", stored);
                Assert.DoesNotContain("password", stored);
                Assert.DoesNotContain("SelectedTabIndex", stored);
                // With nothing stored, the next start shows the empty email entry.
                using (var next = new HostSession(server, data))
                    Assert.Contains("[entry EmailEntry: (Email)]", next.Screen);
            }
        }
    }
}

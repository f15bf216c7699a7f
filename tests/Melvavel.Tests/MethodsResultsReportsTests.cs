/*
 * Drives the method and result lists through a separate host process against an in-process server.
 * It checks each mode's detail page, the result carousel, delete with its confirmation, failed
 * fetches, empty lists and report sending. xUnit builds a new instance for each test, so every
 * test starts its own server, with a fresh outbox, and its own host, with a fresh data folder.
 * Dispose stops both. Besides reading the screen, the tests look straight into the server's store
 * and outbox to confirm what the host actually changed or sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Melvavel.Tests
{
    /// <summary>
    /// Methods, results and reports: the lists, the page of each mode, delete, and sending a report.
    /// </summary>
    public sealed class MethodsResultsReportsTests : IDisposable
    {
        /// <summary>
        /// Created per test instance: each test gets an empty outbox and the server's starting
        /// data.
        /// </summary>
        readonly LabServer server = new LabServer();
        readonly HostSession host;

        /// <summary>
        /// The host needs the server's URL, so it can only be built in the constructor, after the
        /// server field is set.
        /// </summary>
        public MethodsResultsReportsTests() => host = new HostSession(server);

        /// <summary>
        /// Stops the host process first, then the server, the reverse of the order they were
        /// started.
        /// </summary>
        public void Dispose()
        {
            host.Dispose();
            server.Dispose();
        }

        /// <summary>
        /// Single throws unless exactly one item in the store has the id, so a wrong id fails the
        /// test rather than reading as not deleted.
        /// </summary>
        static bool Deleted(IReadOnlyList<JsonObject> items, string id) => (bool)items.Single(o => (string)o["Id"] == id)["IsDeleted"];

        /// <summary>
        /// Leaves the current detail page with "back" and opens another row of the same list. This
        /// only works when the previous step ended on a page opened from that list. Returns the
        /// screen after the selection.
        /// </summary>
        string Open(string list, int row) => host.Do("back", "select " + list + " " + row);

        [Fact]
        public void MethodsListOpensThePageOfEachMode()
        {
            host.SignIn();
            var screen = host.Do("tap ic_menu", "tap Methods");
            // The list row shows the method name and its timestamp. Rows 0 to 5 are then opened in
            // turn, one for each mode.
            Assert.Contains("row 0: Protein A280 | 03/04/2024 09:15:00", screen);
            screen = host.Do("select MethodsList 0");
            // Each value is printed above its label, so the expected text reads value, label,
            // value, label.
            Assert.Contains("Protein A280\nPhotometrics\n03/04/2024 09:15:00\nAccessory\nCell Changer", screen);
            Assert.Contains("11111100\nTurrets Cuvette States\n280\nWaveLength", screen);
            screen = Open("MethodsList", 1);
            Assert.Contains("Concentration", screen);
            Assert.Contains("0.112\nReading Value", screen);
            Assert.Contains("Quantitation\n03/11/2024 14:05:00\n[button FAB]", Open("MethodsList", 2));
            screen = Open("MethodsList", 3);
            Assert.Contains("Kinetics", screen);
            Assert.Contains("0.050\nStart On Value\n30\nLag Time", screen);
            screen = Open("MethodsList", 4);
            Assert.Contains("Spectrum", screen);
            Assert.Contains("400\nStart Wavelength\n700\nEnd Wavelength", screen);
            screen = Open("MethodsList", 5);
            Assert.Contains("Multi-wavelength", screen);
            Assert.Contains("Linear combination\nEquation Type\n645, 663, 750\nWaveLengths", screen);
        }

        [Fact]
        public void MethodWithoutAnAccessoryOrWavelengthsStillShowsItsValues()
        {
            // Rows 6 and 7 hold the methods with missing parts. Row 1 is reopened to check that an
            // accessory without a cell changer shows no accessory block.
            host.SignIn();
            // m-102's accessory lacks a cell changer, m-107 has none at all: neither shows the block.
            var screen = host.Do("tap ic_menu", "tap Methods", "select MethodsList 6");
            Assert.Contains("Quick A260\nPhotometrics\n04/15/2024 16:10:00\n260\nWaveLength", screen);
            Assert.DoesNotContain("Accessory", Open("MethodsList", 1));
            // m-108 has no wavelengths: the values after them still show.
            Assert.Contains("0.020\nStart On Value\n15\nLag Time", Open("MethodsList", 7));
        }

        [Fact]
        public void ListsShowAFailedFetchAndStopLoading()
        {
            host.SignIn();
            // The server is stopped only after sign-in has succeeded, so every later fetch fails
            // with a refused connection.
            server.Dispose();
            Assert.Contains("[dialog] Server error: Connection refused", host.Do("select DevicesList 0"));
            // Closes the error dialog and leaves the device page before trying the menu lists.
            host.Do("answer ok", "back");
            foreach (var list in new[] { "Methods", "Results" })
            {
                Assert.Contains("[dialog] Server error: Connection refused", host.Do("tap ic_menu", "tap " + list));
                // Once the error is dismissed, the list must no longer show its loading state.
                Assert.DoesNotContain("busy", host.Do("answer ok"));
            }
        }

        [Fact]
        public void AnAccountWithoutMethodsOrResultsSeesTheEmptyMessages()
        {
            // A seeded account that owns no methods and no results, so both lists come back empty.
            host.SignIn("eli.marsh@corvid-bio.example", "Corvid*01");
            Assert.Contains("There are no methods associated with the logged user.", host.Do("tap ic_menu", "tap Methods"));
            Assert.Contains("There are no results associated with the logged user", host.Do("tap ic_menu", "tap Results"));
        }

        [Fact]
        public void DeletingAMethodAsksFirstAndRemovesIt()
        {
            host.SignIn();
            // FAB is the delete button on a method's page, and row 0 is method m-101.
            var screen = host.Do("tap ic_menu", "tap Methods", "select MethodsList 0", "tap FAB");
            Assert.Contains("[dialog] Warning: You are going to delete this method, Continue? [Yes] [Cancel]", screen);
            // Cancel must leave the method page open and, as the next line checks, send no delete
            // to the server.
            Assert.Contains("== MethodDetailsView ==", host.Do("answer cancel"));
            Assert.False(Deleted(server.Store.Methods, "m-101"));
            screen = host.Do("tap FAB", "answer Yes");
            // The server keeps the method and only marks it deleted. The list opened afterwards no
            // longer shows it.
            Assert.True(Deleted(server.Store.Methods, "m-101"));
            Assert.Contains("== MethodsView ==", screen);
            Assert.DoesNotContain("Protein A280", screen);
        }

        [Fact]
        public void ResultsListOpensThePageOfEachModeWithItsCarousel()
        {
            host.SignIn();
            // Row 5 confirms that all six results are listed before the first one is opened.
            Assert.Contains("row 5: Chlorophyll sample B | 04/09/2024 16:00:00", host.Do("tap ic_menu", "tap Results"));
            var screen = host.Do("select ResultsList 0");
            Assert.Contains("A280 sample 1\nPhotometrics\nada.wexler@northwind-labs.example\n03/04/2024 09:40:00", screen);
            // The carousel shows three bars, and only the bar of the current slide carries a
            // different colour from the other two. Swiping to slides 1 and 2 moves that colour
            // along.
            Assert.Contains("Result Data\n[bar ResultsDataBar #FF0066CC]\n[bar MethodsTabBar #FF808080]\n[bar DeviceInformationBar #FF808080]\n280\nWave Length\n0.734\nReading Value", screen);
            Assert.Contains("Method\n[bar ResultsDataBar #FF808080]\n[bar MethodsTabBar #FF0066CC]\n[bar DeviceInformationBar #FF808080]\nAccessory\nCell Changer", host.Do("swipe Carousel 1"));
            Assert.Contains("Device Information\n[bar ResultsDataBar #FF808080]\n[bar MethodsTabBar #FF808080]\n[bar DeviceInformationBar #FF0066CC]\nDevice Information\nDevice Model\nMelvavel VX200 UV-Vis", host.Do("swipe Carousel 2"));
            Assert.Contains("3.67\nFactor\nmg/L\nUnit\n0.402", Open("ResultsList", 1));
            Assert.Contains("562\nWave Length\n574.2\nFactor\nug/mL", Open("ResultsList", 2));
            // The curve of row 3 is printed as its axis title followed by the first points as (x,
            // y) pairs.
            Assert.Contains("chart chart: Wavelength (nm) (0, 81.2) (10, 78.9)", Open("ResultsList", 3));
            screen = Open("ResultsList", 4);
            Assert.Contains("400nm\nStart Wavelength\n700nm\nEnd Wavelength", screen);
            Assert.Contains("(450, 70.5) (500, 20.8)", screen);
            Assert.Contains("645\nStart Wavelength\n750\nEnd Wavelength", Open("ResultsList", 5));
            // The multi-wavelength result's second slide shows its equation. The carousel index is
            // per page, so a swipe is needed again.
            Assert.Contains("[bar DeviceInformationBar #FF808080]\nEquation\nLinear combination", host.Do("swipe Carousel 1"));
        }

        [Fact]
        public void ACurveKeepsItsScaleWhenItsPageIsShownAgain()
        {
            host.SignIn();
            // Row 4 is the spectrum result, whose curve includes the point (450, 70.5).
            Assert.Contains("(450, 70.5)", host.Do("tap ic_menu", "tap Results", "select ResultsList 4"));
            // Opening the report page and coming back re-shows the result page. The same point
            // must still be plotted there.
            var screen = host.Do("tap ReportBtn", "back");
            Assert.Contains("== ResultDetailsView ==", screen);
            Assert.Contains("(450, 70.5)", screen);
        }

        [Fact]
        public void DeletingAResultAsksFirstAndRemovesIt()
        {
            host.SignIn();
            // Row 2 is result r-503, whose name must vanish from the list after the delete.
            var screen = host.Do("tap ic_menu", "tap Results", "select ResultsList 2", "tap FAB");
            Assert.Contains("[dialog] Warning: You are going to delete this result, Continue? [Yes] [Cancel]", screen);
            Assert.Contains("== ResultDetailsView ==", host.Do("answer cancel"));
            Assert.False(Deleted(server.Store.Results, "r-503"));
            screen = host.Do("tap FAB", "answer Yes");
            Assert.True(Deleted(server.Store.Results, "r-503"));
            Assert.Contains("== ResultsView ==", screen);
            Assert.DoesNotContain("BCA lysate 3", screen);
        }

        [Fact]
        public void ReportSendsTheChosenFormatToTheOutbox()
        {
            host.SignIn();
            // Row 3 is result r-504. Its report page is prefilled with the signed-in user's
            // e-mail.
            var screen = host.Do("tap ic_menu", "tap Results", "select ResultsList 3", "tap ReportBtn");
            Assert.Contains("Result\nLDH run 1", screen);
            Assert.Contains("Email To\n[entry ada.wexler@northwind-labs.example]", screen);
            // No password fields show until the secured PDF format is picked.
            Assert.DoesNotContain("Password", screen);
            Assert.Contains("[dialog] Report sent: The report was sent to the e-mail list. [OK]", host.Do("tap CSVSelected", "tap Send"));
            Assert.Contains("== ResultDetailsView ==", host.Do("answer ok"));
            // The server writes each sent report to a file in its outbox. The text shows the
            // chosen format and the result ids.
            var report = server.OutboxText();
            Assert.Contains("Format: MelvavelCsvReport", report);
            Assert.Contains("Results: r-504", report);
        }

        [Fact]
        public void ReportRefusesBadRequestsAndSendsASecuredPdf()
        {
            host.SignIn();
            host.Do("tap ic_menu", "tap Results", "select ResultsList 0", "tap ReportBtn");
            // Runs the given commands, taps Send, expects the refusal message in the dialog, then
            // closes the dialog so the next attempt starts on the report page.
            void Refused(string message, params string[] commands)
            {
                Assert.Contains(message, host.Do(commands.Append("tap Send").ToArray()));
                host.Do("answer ok");
            }
            // The e-mail entry has no name of its own and is addressed by the text it holds. Here
            // that text is replaced with blanks only.
            Refused("[dialog] E-mail: Please enter at least one e-mail.", "type ada.wexler@northwind-labs.example  ");
            // "ben" has no domain, so one invalid address in a semicolon-separated list refuses
            // the whole send.
            Refused("[dialog] E-mail: Please enter a valid e-mail.", "type \"\" ada@lab.example;ben");
            // Both addresses are now valid. Picking the secured PDF adds the password and confirm
            // entries.
            Assert.Contains("[entry (Confirm Password)]", host.Do("type ada@lab.example;ben ada@lab.example;ben@lab.example", "tap PDFSecuredSelected"));
            Refused("[dialog] Error: The passwords do not match.", "type Password abc1", "type \"Confirm Password\" abc2");
            // Passwords made of blanks count as empty, so this refusal comes only after the
            // mismatch check has passed.
            Refused("[dialog] Error: Please enter a password for the secured PDF.", "type Password  ", "type \"Confirm Password\"  ");
            // None of the refused attempts may have reached the server.
            Assert.Empty(server.Store.OutboxFiles);
            host.Do("type Password s3cret!", "type \"Confirm Password\" s3cret!", "tap Send", "answer ok");
            var report = server.OutboxText();
            Assert.Contains("Format: MelvavelPdfReport", report);
            // The addresses typed with ";" reach the report as a list separated by "; ".
            Assert.Contains("Recipients: ada@lab.example; ben@lab.example", report);
            Assert.Contains("Password protected: yes", report);
        }
    }
}

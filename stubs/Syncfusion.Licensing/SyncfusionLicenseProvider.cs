// Stand-in for Syncfusion.Licensing. The licence check stays in force: this stand-in can neither
// make nor accept a key, so every start is unlicensed. As with the real package, the first
// Syncfusion control created in a process shows one licence notice (an alert sent to the host
// through Xamarin.Forms' AlertArguments under Page.AlertSignalName); the controls then work.
using System.Runtime.CompilerServices;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

[assembly: InternalsVisibleTo("Syncfusion.SfBusyIndicator.XForms")]
[assembly: InternalsVisibleTo("Syncfusion.Buttons.XForms")]
[assembly: InternalsVisibleTo("Syncfusion.SfAutoComplete.XForms")]
[assembly: InternalsVisibleTo("Syncfusion.SfChart.XForms")]

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        static int keyOffered;
        static int noticeShown;

        /// <summary>No key is valid here: the key is not kept and the check still fails.</summary>
        public static void RegisterLicense(string licenseKey)
        {
            Interlocked.Exchange(ref keyOffered, 1);
        }

        /// <summary>Called by every Syncfusion control's constructor; sends the notice once per process.</summary>
        internal static void CheckOnControlCreated()
        {
            if (Interlocked.Exchange(ref noticeShown, 1) == 1)
                return;

            string message = Volatile.Read(ref keyOffered) == 1
                ? "The licence key registered for the Syncfusion controls is not valid. The controls work, but this app is not licensed to use them."
                : "No licence key was registered for the Syncfusion controls. The controls work, but this app is not licensed to use them.";
            var args = new AlertArguments("Syncfusion licence", message, null, "OK");
            Page sender = Application.Current?.MainPage ?? new ContentPage();
            MessagingCenter.Send(sender, Page.AlertSignalName, args);
        }
    }
}

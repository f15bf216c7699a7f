// Stand-in of the phone host, and the start: it plays the platform for the app, creates App,
// then reads commands (one a line) and prints the screen once the app has settled.
using System;
using System.Collections.Generic;
using System.Threading;
using Melvavel;
using Melvavel.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public static class Program
    {
        static readonly TimeSpan SettleLimit = TimeSpan.FromSeconds(20);

        public static int Main(string[] args)
        {
            var ui = new UiContext();
            SynchronizationContext.SetSynchronizationContext(ui);

            // The app's own server address is never called: MELVAVEL_API points it at this machine.
            var api = (Environment.GetEnvironmentVariable("MELVAVEL_API") ?? "http://127.0.0.1:5080").TrimEnd('/');
            ApiConstant.BaseTokenUri = api;
            ApiConstant.BaseUri = api + "/api";

            var screen = new Screen();
            var platform = new HostPlatformServices(ui) { UriOpened = uri => screen.Event("opened " + uri) };
            Device.PlatformServices = platform;
            Plugin.Messaging.CrossMessaging.Dialer = number => screen.Event("called " + number);
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(new List<string>());
            DependencyService.Register<ISystemResourcesProvider, HostSystemResources>();
            screen.SubscribeDialogs();
            var commands = new Commands(screen);

            ui.Post(_ => Extras.Started(new App(), screen), null);
            Settle(ui, screen);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (line.Trim() == "quit")
                    break;
                ui.Post(_ =>
                {
                    try
                    {
                        commands.Run(line);
                    }
                    catch (ArgumentException e)
                    {
                        screen.Event("error: " + e.Message);
                    }
                }, null);
                Settle(ui, screen);
            }
            return 0;
        }

        static void Settle(UiContext ui, Screen screen)
        {
            ui.RunUntilSettled(() => screen.Dialogs.Count > 0, screen.Update, SettleLimit);
            Console.Write(screen.Render());
            Console.Out.Flush();
        }
    }
}

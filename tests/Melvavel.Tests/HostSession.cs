using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using LabCloud;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Melvavel.Tests
{
    /// <summary>
    /// The server stand-in, started in-process on a free loopback port with its own outbox.
    /// </summary>
    public sealed class LabServer : IDisposable
    {
        readonly WebApplication app;
        public readonly string Outbox = Directory.CreateTempSubdirectory("melvavel-outbox").FullName;

        public LabServer()
        {
            app = Program.Build(new[] { "--urls", "http://127.0.0.1:0", "--outbox", Outbox });
            app.StartAsync().GetAwaiter().GetResult();
            Url = app.Urls.First();
        }

        public string Url { get; }
        public LabStore Store => app.Services.GetRequiredService<LabStore>();

        public string OutboxText() => string.Join("\n", Store.OutboxFiles.Select(File.ReadAllText));

        public void Dispose() => app.StopAsync().GetAwaiter().GetResult();
    }

    /// <summary>
    /// The host stand-in as a person runs it: its own process and data folder, commands on its
    /// input, the screen read back after each.
    /// </summary>
    public sealed class HostSession : IDisposable
    {
        public const string Admin = "ada.wexler@northwind-labs.example";
        public const string AdminPassword = "Admin#2024";
        public const string Ben = "ben.okafor@northwind-labs.example";
        public const string BenPassword = "Bench!42";

        readonly Process process;
        public readonly string Data;

        public HostSession(LabServer server, string data = null, string api = null)
        {
            Data = data ?? Directory.CreateTempSubdirectory("melvavel-data").FullName;
            // The host runs from its own build folder, beside this one's.
            var folder = AppContext.BaseDirectory.Replace(Path.Combine("tests", "Melvavel.Tests"), Path.Combine("stubs", "Host"));
            var start = new ProcessStartInfo("dotnet", Path.Combine(folder, "Host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                StandardOutputEncoding = Encoding.UTF8,
            };
            start.Environment["MELVAVEL_API"] = api ?? server.Url;
            start.Environment["MELVAVEL_DATA"] = Data;
            process = Process.Start(start);
            Screen = ReadScreen();
        }

        /// <summary>
        /// What the host printed after the last command.
        /// </summary>
        public string Screen { get; private set; }

        string ReadScreen()
        {
            var lines = new List<string>();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && line != "--------")
                lines.Add(line);
            if (line == null)
                throw new InvalidOperationException("the host stopped:\n" + string.Join("\n", lines));
            return string.Join("\n", lines);
        }

        public string Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                process.StandardInput.WriteLine(command);
                Screen = ReadScreen();
                Assert.DoesNotContain("* error:", Screen);
            }
            return Screen;
        }

        /// <summary>
        /// Signs in from the login page and closes the licence notice the first control shows.
        /// </summary>
        public string SignIn(string email = Admin, string password = AdminPassword)
        {
            Do("type EmailEntry " + email, "type PasswordEntry " + password, "tap Sign in");
            return Screen.Contains("Syncfusion licence") ? Do("answer ok") : Screen;
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            process.Dispose();
        }
    }
}

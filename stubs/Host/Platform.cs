// Stand-in of the phone platform: what Xamarin.Forms asks of a platform (Device.PlatformServices,
// a ticker, system resources) and the one UI thread that runs the app's continuations.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>
    /// The UI thread's queue. Async void methods count as operations while they run, so the host
    /// can tell when the app has settled.
    /// </summary>
    public class UiContext : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread uiThread = Thread.CurrentThread;
        int operations;

        public bool IsUiThread => Thread.CurrentThread == uiThread;
        public int Operations => Volatile.Read(ref operations);

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsUiThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        static bool Run(Func<bool> work)
        {
            try
            {
                return work();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("app error: " + e);
                return false;
            }
        }

        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref operations);
        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Runs queued work until the queue has stayed empty for a quiet spell while no operation
        /// is running (or the app waits on a dialog), or until the time limit.
        /// </summary>
        public void RunUntilSettled(Func<bool> waitingOnPerson, Func<bool> check, TimeSpan limit)
        {
            var start = DateTime.UtcNow;
            var quietSince = DateTime.UtcNow;
            while (DateTime.UtcNow - start < limit)
            {
                if (queue.TryTake(out var item, 20))
                {
                    Run(() => { item.Item1(item.Item2); return true; });
                    quietSince = DateTime.UtcNow;
                    continue;
                }
                if (Run(check))
                {
                    quietSince = DateTime.UtcNow;
                    continue;
                }
                var quiet = DateTime.UtcNow - quietSince;
                if (quiet > TimeSpan.FromMilliseconds(250) && (Operations <= 0 || waitingOnPerson()))
                    return;
            }
        }
    }

    class HostTicker : Ticker
    {
        /// <summary>
        /// Both bodies are empty, so unlike a phone's ticker, which fires on every frame while
        /// enabled, nothing here ever signals and animations driven by the ticker do not advance.
        /// </summary>
        protected override void EnableTimer() { }
        protected override void DisableTimer() { }
    }

    public class HostSystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// A phone fills this dictionary with its system styles, the ones the Device.Styles keys
        /// name; this one is always empty, so dynamic resources on those keys find nothing.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// The app's storage (the image cache asks for it): a folder under the system's temporary one.
    /// </summary>
    class HostStorage : IIsolatedStorageFile
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "melvavel-host-store");

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    public class HostPlatformServices : IPlatformServices
    {
        readonly UiContext ui;
        public Action<Uri> UriOpened;

        public HostPlatformServices(UiContext ui)
        {
            this.ui = ui;
        }

        public bool IsInvokeRequired => !ui.IsUiThread;
        /// <summary>
        /// These are fixed values: the theme is Light and the platform is Android whatever the
        /// machine runs, so the app always takes its Android branches.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => ui.Post(_ => action(), null);
        public Ticker CreateTicker() => new HostTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            var hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var client = new HttpClient();
            return await client.GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new HostStorage();
        public void OpenUriAction(Uri uri) => UriOpened?.Invoke(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => ui.Post(s =>
            {
                if (!callback())
                    timer.Dispose();
            }, null), null, interval, interval);
        }

        public void QuitApplication() => Environment.Exit(0);

        /// <summary>
        /// Every view measures as zero by zero, where a phone measures its native control; nothing
        /// the screen prints here depends on layout.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(0, 0));
    }
}

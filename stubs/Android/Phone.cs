// Stand-in for the phone itself: its settings (network, storage, the app's private folder, the
// route to the backend, the user's pick), its main thread, and launching the app's activity.
// Every setting defaults from an environment variable, so a start command can set it.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;

namespace Handset
{
    public static class Phone
    {
        static Uri proxy;

        /// <summary>Whether the phone has a network (PHONE_NETWORK=off: none).</summary>
        public static bool Network { get; set; } = Environment.GetEnvironmentVariable("PHONE_NETWORK") != "off";

        /// <summary>The folder that stands for the external storage (PHONE_STORAGE).</summary>
        public static string Storage { get; set; } = Setting("PHONE_STORAGE", Path.Combine(Path.GetTempPath(), "phone", "storage"));

        /// <summary>The app's private files folder, Environment.SpecialFolder.Personal (PHONE_FILES).</summary>
        public static string Files { get; set; } = Setting("PHONE_FILES", Path.Combine(Path.GetTempPath(), "phone", "files"));

        /// <summary>
        /// The route of all the app's HTTP: a proxy on this machine where the backend replacement
        /// listens (PHONE_PROXY, default http://127.0.0.1:5080). Nothing goes anywhere else.
        /// </summary>
        public static string Proxy
        {
            get => proxy.ToString();
            set
            {
                var uri = new Uri(value);
                if (!uri.IsLoopback)
                    throw new ArgumentException("The proxy must be on this machine: " + value);
                proxy = uri;
            }
        }

        /// <summary>The file the user picks in the gallery or file chooser; null: the user cancels (PHONE_PICK).</summary>
        public static string Pick
        {
            get => Environment.GetEnvironmentVariable("PHONE_PICK");
            set => Environment.SetEnvironmentVariable("PHONE_PICK", value);
        }

        /// <summary>The main thread of the running app.</summary>
        public static MainThread Main { get; private set; }

        static Phone()
        {
            Proxy = Setting("PHONE_PROXY", "http://127.0.0.1:5080");
            HttpClient.DefaultProxy = new Route();
        }

        static string Setting(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        /// <summary>
        /// Boots the app like a phone: the calling thread becomes its main thread, the activity is
        /// created and its OnCreate runs there; returns once the screen shows a page.
        /// </summary>
        public static T Launch<T>() where T : Android.App.Activity, new()
        {
            Directory.CreateDirectory(Files);
            Directory.CreateDirectory(Storage);
            // .NET on Linux resolves SpecialFolder.Personal from this variable.
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Path.GetFullPath(Files));
            Main = new MainThread();
            SynchronizationContext.SetSynchronizationContext(Main);
            Screen.Reset();
            var activity = new T();
            Main.Post(_ => activity.PerformCreate(null), null);
            WaitFor(() => Screen.Top != null, TimeSpan.FromSeconds(30), "the app's first page");
            return activity;
        }

        /// <summary>
        /// Runs the main thread until the condition holds. Throws when the app has crashed or the
        /// time is up.
        /// </summary>
        public static void WaitFor(Func<bool> condition, TimeSpan timeout, string what = "the condition")
        {
            var end = DateTime.UtcNow + timeout;
            while (true)
            {
                if (Main.Crash != null)
                    throw new InvalidOperationException("The app crashed", Main.Crash);
                if (condition())
                    return;
                var left = end - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                    throw new TimeoutException("Waited " + timeout.TotalSeconds + " s for " + what + "; the screen shows " + Screen.Top);
                Main.RunOne(left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50));
            }
        }

        /// <summary>Runs the main thread until it has had nothing to do for the given time.</summary>
        public static void WaitIdle(TimeSpan quiet)
        {
            while (Main.RunOne(quiet))
                if (Main.Crash != null)
                    throw new InvalidOperationException("The app crashed", Main.Crash);
        }

        /// <summary>Every request goes to the proxy; with the network off it finds no route.</summary>
        sealed class Route : IWebProxy
        {
            public ICredentials Credentials { get; set; }

            public Uri GetProxy(Uri destination) => Network ? proxy : new Uri("http://127.0.0.1:9");

            public bool IsBypassed(Uri host) => false;
        }
    }

    /// <summary>
    /// The app's main thread, like Android's main looper: work posted to it (await continuations,
    /// BeginInvokeOnMainThread, timer ticks) runs only while the phone waits (Phone.WaitFor), on
    /// the thread that launched the app. An exception escaping posted work crashes the app.
    /// </summary>
    public sealed class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();

        public Thread Thread { get; } = Thread.CurrentThread;

        public Exception Crash { get; private set; }

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override SynchronizationContext CreateCopy() => this;

        internal bool RunOne(TimeSpan wait)
        {
            if (!queue.TryTake(out var work, wait))
                return false;
            try
            {
                work.Item1(work.Item2);
            }
            catch (Exception e)
            {
                Crash ??= e;
            }
            return true;
        }
    }
}

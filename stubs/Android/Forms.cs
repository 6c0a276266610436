// Stand-in for the Xamarin.Forms Android platform (Xamarin.Forms.Platform.Android, not served):
// Forms.Init hands Forms the phone's services (main thread, timers, sizes, system resources), and
// the activity shows the app on the phone's screen (Handset.Screen) instead of Android views.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Handset;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle)
        {
            Device.PlatformServices = new PhoneServices();
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        sealed class PhoneServices : IPlatformServices
        {
            public bool IsInvokeRequired => Thread.CurrentThread != Phone.Main.Thread;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Always light in this stub, whereas Forms on Android follows the system's night mode
            /// setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => Phone.Main.Post(_ => action(), null);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                var main = Phone.Main;
                Task.Delay(interval).ContinueWith(_ => main.Post(_ =>
                {
                    if (callback())
                        StartTimer(interval, callback);
                }, null));
            }

            public Ticker CreateTicker() => new PhoneTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(input)));

            public string GetMD5Hash(string input) => GetHash(input);

            /// <summary>Android's text sizes in dp.</summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10,
                NamedSize.Small => 14,
                NamedSize.Medium => 17,
                NamedSize.Large => 22,
                NamedSize.Body => 16,
                NamedSize.Caption => 12,
                NamedSize.Header => 96,
                NamedSize.Title => 24,
                NamedSize.Subtitle => 16,
                _ => 14
            };

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            /// <summary>
            /// Throws in this stub, whereas Forms on Android opens the URI with a view intent.
            /// </summary>
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();

            public void QuitApplication() => throw new NotSupportedException();

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        }

        /// <summary>Animation frames, about 60 a second, on the main thread.</summary>
        sealed class PhoneTicker : Ticker
        {
            bool enabled;

            protected override void EnableTimer()
            {
                enabled = true;
                Device.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (enabled)
                        SendSignals();
                    return enabled;
                });
            }

            protected override void DisableTimer() => enabled = false;
        }

        /// <summary>A 1080x1920 phone at 3 pixels per dp.</summary>
        sealed class PhoneInfo : DeviceInfo
        {
            /// <summary>
            /// Fixed values in this stub; Forms on Android takes these from the device's real
            /// display.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 3;
        }

        sealed class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// An empty dictionary in this stub; the Android provider fills it with the
            /// Device.Styles text styles.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            Screen.Show(application);
            application.SendStart();
        }
    }
}

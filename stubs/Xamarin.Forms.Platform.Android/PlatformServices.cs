// Stands in for the Android platform services of Xamarin.Forms: main thread and timers on Android.OS.MainLoop, named sizes, hashes, streams.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    class PlatformServices : IPlatformServices
    {
        static readonly HashSet<string> sLoaded = new HashSet<string>();
        static readonly HttpClient sHttp = new HttpClient();

        /// <summary>Loads the assemblies that a, and they in turn, reference, so [assembly: Dependency] in the app and its libraries is found.</summary>
        internal static void LoadReferences(Assembly a)
        {
            if (a == null || !sLoaded.Add(a.FullName)) return;
            foreach (var name in a.GetReferencedAssemblies())
            {
                if (name.Name.StartsWith("System", StringComparison.Ordinal) || name.Name.StartsWith("Microsoft", StringComparison.Ordinal) || name.Name == "netstandard" || name.Name == "mscorlib") continue;
                try { LoadReferences(Assembly.Load(name)); } catch (Exception) { }
            }
        }

        public bool IsInvokeRequired => !MainLoop.IsMainThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always light, whereas the platform follows the system's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainLoop.Post(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => MainLoop.StartTimer(interval, callback);

        public Ticker CreateTicker() => new PlatformTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>Android's sizes in scaled pixels.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// The cancellation token is ignored here; the platform passes it to the download.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => sHttp.GetStreamAsync(uri);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No isolated storage on the stand-in platform.");

        /// <summary>Leaves the app: recorded in ActivityStack.External.</summary>
        public void OpenUriAction(Uri uri) =>
            global::Android.App.Application.Context.StartActivity(new global::Android.Content.Intent(global::Android.Content.Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));

        public void QuitApplication()
        {
            foreach (var a in global::Android.App.ActivityStack.All.ToList()) a.Finish();
        }

        /// <summary>No native views: text is measured as 0.55 em a character on one line per width.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? (view as Editor)?.Text;
            double fontSize = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? 14;
            if (text == null) return new SizeRequest(new Size(40, 40));
            // For example a Label "Hello" at font size 14 is 5 × 14 × 0.55 = 38.5 wide; with a
            // width constraint of 20 it takes ceil(38.5 / 20) = 2 lines, 2 × 14 × 1.3 = 36.4 high.
            double w = Math.Max(1, text.Length) * fontSize * 0.55;
            double lines = double.IsInfinity(widthConstraint) || widthConstraint <= 0 ? 1 : Math.Ceiling(w / widthConstraint);
            var size = new Size(Math.Min(w, double.IsInfinity(widthConstraint) ? w : widthConstraint), lines * fontSize * 1.3);
            return new SizeRequest(size);
        }
    }

    /// <summary>Frames every 16 ms of the stand-in clock, each moving animations on by 100 ms, so they finish quickly.</summary>
    class PlatformTicker : Ticker
    {
        int mGeneration;
        bool mEnabled;

        protected override void EnableTimer()
        {
            if (mEnabled) return;
            mEnabled = true;
            int gen = ++mGeneration;
            MainLoop.StartTimer(TimeSpan.FromMilliseconds(16), () =>
            {
                if (!mEnabled || gen != mGeneration) return false;
                SendSignals(100);
                return mEnabled && gen == mGeneration;
            });
        }

        protected override void DisableTimer() => mEnabled = false;
    }

    class PlatformDeviceInfo : DeviceInfo
    {
        public PlatformDeviceInfo() { CurrentOrientation = DeviceOrientation.Portrait; }
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(1080 / 2.625, 1920 / 2.625);
        public override double ScalingFactor => 2.625;
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty here, whereas the platform supplies device styles such as the text styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}

// Stands in for Xamarin.Forms.Platform.Android's platform services: Device.PlatformServices, Device.Info, the system resources and the ticker, without drawing.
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
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    sealed class HeadlessPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !MainLoop.IsMainThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The theme is always Light, whereas the real service reads the system's night mode and
        /// can report Dark.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainLoop.Post(action);

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                return null;
            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore();

        public void OpenUriAction(Uri uri) => global::Android.App.PhoneShell.Print?.Invoke($"Browser: {uri}");

        public void StartTimer(TimeSpan interval, Func<bool> callback) => MainLoop.StartTimer(interval, callback);

        public void QuitApplication() => global::Android.App.PhoneShell.Print?.Invoke("App quit");

        /// <summary>
        /// Every view measures as zero by zero, because nothing is drawn; the real service measures
        /// the native renderer.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    sealed class HeadlessDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 2340);

        public override Size ScaledScreenSize => new Size(360, 780);

        public override double ScalingFactor => 3;
    }

    sealed class HeadlessSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // These styles have no setters, so they change nothing, while the real platform fills
            // them from the native text appearances.
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = new Style(typeof(Label));
            resources[Device.Styles.SubtitleStyleKey] = new Style(typeof(Label));
            resources[Device.Styles.BodyStyleKey] = new Style(typeof(Label));
            resources[Device.Styles.CaptionStyleKey] = new Style(typeof(Label));
            resources[Device.Styles.ListItemTextStyleKey] = new Style(typeof(Label));
            resources[Device.Styles.ListItemDetailTextStyleKey] = new Style(typeof(Label));
            return resources;
        }
    }

    sealed class HeadlessTicker : Ticker
    {
        System.Threading.Timer timer;

        protected override void EnableTimer()
        {
            // Frames come every 16 ms from a thread-pool timer that posts to the main loop,
            // instead of following the display's frames as the real ticker does.
            timer = new System.Threading.Timer(_ => MainLoop.Post(() => SendSignals()), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    sealed class FolderStore : IIsolatedStorageFile
    {
        /// <summary>
        /// Files go under the system temp folder and are shared by every process using this stub,
        /// not kept in the app's own isolated storage.
        /// </summary>
        static readonly string root = Path.Combine(Path.GetTempPath(), "xamarin-forms-store");

        static string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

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
}

// Stands in for the smaller parts of Mono.Android: Android.Manifest, Android.Runtime, Android.Provider.Settings (ANDROID_ID kept on disk like the phone's), Android.Preferences, Android.Net, Android.Webkit, and namespaces the head imports and uses nothing from.
using System;
using System.IO;
using Android.Content;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
        }
    }

    static class DeviceStore
    {
        internal static string Get(string name, Func<string> create)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "android-device");
            var path = Path.Combine(folder, name);
            if (File.Exists(path))
                return File.ReadAllText(path);
            var value = create();
            Directory.CreateDirectory(folder);
            File.WriteAllText(path, value);
            return value;
        }

        internal static string RandomHex(int bytes)
        {
            var buffer = new byte[bytes];
            using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
                rng.GetBytes(buffer);
            return BitConverter.ToString(buffer).Replace("-", "").ToLowerInvariant();
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";

        public static class Secure
        {
            public const string AndroidId = "android_id";

            public static string GetString(ContentResolver resolver, string name)
            {
                // Any name other than android_id gives null in this stub; Android returns that
                // secure setting's stored value.
                return name == AndroidId ? DeviceStore.Get(AndroidId, () => DeviceStore.RandomHex(8)) : null;
            }
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        static readonly ISharedPreferences defaultPreferences = new SharedPreferences();

        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => defaultPreferences;

        sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
        {
        }
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => text;
    }
}

namespace Android.Net.Wifi
{
    static class NamespaceMarker
    {
    }
}

namespace Android.Hardware.Fingerprints
{
    static class NamespaceMarker
    {
    }
}

namespace Android.Icu.Util
{
    static class NamespaceMarker
    {
    }
}

namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
    }

    public class WebView : Android.Views.ViewGroup
    {
        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        /// <summary>
        /// Only records the URL; nothing is fetched or rendered, unlike Android's WebView.
        /// </summary>
        public void LoadUrl(string url) => Url = url;
    }
}

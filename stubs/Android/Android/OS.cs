// Stands in for Android.OS (Mono.Android): Bundle and Build.VERSION.
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public Bundle()
        {
        }

        public Bundle(Bundle bundle)
        {
            PutAll(bundle);
        }

        public void PutString(string key, string value) => values[key] = value;

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value : null;

        public Java.Lang.Object Get(string key) => values.TryGetValue(key, out var value) && value != null ? new Java.Lang.String(value) : null;

        public ICollection<string> KeySet() => new List<string>(values.Keys);

        public void PutAll(Bundle bundle)
        {
            foreach (var pair in bundle.values)
                values[pair.Key] = pair.Value;
        }
    }

    public enum BuildVersionCodes
    {
        O = 26,
        Tiramisu = 33,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always API 33 here; Android reports the running device's level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }
}

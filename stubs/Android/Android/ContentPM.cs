// Stands in for Android.Content.PM and Android.Content.Res (Mono.Android): package manager, package info from the head's AndroidManifest.xml, permissions, resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.Res;
using Android.Util;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        [Obsolete]
        public int VersionCode { get; set; }
    }

    public class ActivityInfo : Java.Lang.Object
    {
        public string Name { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            // Only the app's own package is known in this stub; any other name throws
            // NameNotFoundException, where Android would return any installed package. The flags
            // argument is ignored.
            if (packageName != AppPackage.Current.PackageName)
                throw new NameNotFoundException(packageName);
            return AppPackage.Current;
        }

        public IList<ResolveInfo> QueryIntentActivities(Intent intent, int flags)
        {
            // Resolution here only matches an explicit component type or a MAIN/LAUNCHER intent
            // against the stub's own activity types, not against every installed app as Android
            // does.
            return PhoneShell.ActivityTypes()
                .Where(type => intent.ComponentType != null ? type == intent.ComponentType
                    : intent.Action == Intent.ActionMain && intent.Categories.Contains(Intent.CategoryLauncher) && PhoneShell.IsMainLauncher(type))
                .Select(type => new ResolveInfo { ActivityInfo = new ActivityInfo { Name = type.FullName } })
                .ToList();
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    static class AppPackage
    {
        static PackageInfo current;

        internal static PackageInfo Current => current ?? (current = Read());

        static PackageInfo Read()
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var path = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            var manifest = File.Exists(path) ? XDocument.Load(path).Root : new XElement("manifest");
            int.TryParse((string)manifest.Attribute(android + "versionCode"), out var code);
            return new PackageInfo
            {
                PackageName = (string)manifest.Attribute("package"),
                VersionName = (string)manifest.Attribute(android + "versionName"),
#pragma warning disable 612
                VersionCode = code,
#pragma warning restore 612
            };
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources System = new Resources();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// These are fixed values in this stub rather than the measurements of a real screen.
        /// </summary>
        public float Density { get; set; } = 2.75f;

        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 2340;
    }

    public static class Log
    {
        public static int Debug(string tag, string msg) => Print("D", tag, msg);

        public static int Info(string tag, string msg) => Print("I", tag, msg);

        static int Print(string level, string tag, string msg)
        {
            PhoneShell.Print($"{level}/{tag}: {msg}");
            // Always returns 0 here, whereas Android's Log methods return the number of bytes
            // written.
            return 0;
        }
    }
}

// Stands in for Android.Content (Mono.Android): Context, Intent, ComponentName, ContentResolver, ISharedPreferences.
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        public virtual Resources Resources => Resources.System;

        public virtual string PackageName => AppPackage.Current.PackageName;

        public virtual PackageManager PackageManager => PackageManager.Instance;

        public virtual ContentResolver ContentResolver => ContentResolver.Instance;

        public Java.Lang.Class Class => new Java.Lang.Class(GetType());

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            // Only NotificationService resolves in this stub; every other name gives null,
            // including services Android would return.
            return name == NotificationService ? NotificationManager.Instance : null;
        }

        public virtual void StartActivity(Intent intent) => PhoneShell.StartActivity(intent);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        /// <summary>
        /// Always Granted in this stub, unlike Android, which reports the permission's actual state
        /// for the app.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        Bundle extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public string Action { get; set; }

        public Type ComponentType { get; set; }

        public Android.Net.Uri Data { get; private set; }

        public ActivityFlags Flags { get; private set; }

        public System.Collections.Generic.List<string> Categories { get; } = new System.Collections.Generic.List<string>();

        public Bundle Extras => extras == null ? null : new Bundle(extras);

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            Categories.Add(category);
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            (extras = extras ?? new Bundle()).PutString(name, value);
            return this;
        }

        public Intent PutExtras(Bundle bundle)
        {
            (extras = extras ?? new Bundle()).PutAll(bundle);
            return this;
        }

        public string GetStringExtra(string name) => extras?.GetString(name);
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Java.Lang.Class cls)
        {
            PackageName = context.PackageName;
            ClassName = cls.Name;
        }

        public string PackageName { get; }

        public string ClassName { get; }
    }

    public sealed class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
    }

    public interface ISharedPreferences
    {
    }
}

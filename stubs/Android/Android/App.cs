// Stands in for Android.App (Mono.Android): Activity, Application, Service, Dialog, the manifest attributes, notifications and pending intents.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Context
    {
        Window window;

        public Intent Intent { get; set; }

        public Window Window => window ?? (window = new Window(this));

        public Application Application => Application.Instance;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed() => Finish();

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        /// <summary>
        /// The callback runs at once here, with each result taken from CheckSelfPermission, whereas
        /// Android shows the permission prompt and calls OnRequestPermissionsResult later.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => CheckSelfPermission(p)).ToArray());
        }

        public virtual void SetContentView(int layoutResID) => Window.SetContentView(LayoutInflater.Inflate(this, layoutResID));

        public virtual void SetContentView(View view) => Window.SetContentView(view);

        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        public virtual void Finish()
        {
            PhoneShell.Finish(this);
        }

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        internal void PerformStart()
        {
            OnStart();
            OnResume();
        }

        internal void PerformPause() => OnPause();

        internal void PerformStop() => OnStop();

        internal void PerformDestroy() => OnDestroy();
    }

    public class Application : Context
    {
        internal static readonly Application Instance = new Application();

        public static Context Context => Instance;
    }

    public class Service : Context
    {
        public virtual void OnCreate()
        {
        }
    }

    public class Dialog : Java.Lang.Object
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
        public bool DirectBootAware { get; set; }
        public bool Enabled { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    public enum NotificationImportance
    {
        Default = 3,
        High = 4,
    }

    public enum NotificationPriority
    {
        Default = 0,
        High = 1,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance)
            : this(id, name?.ToString(), importance)
        {
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public int LightColor { get; set; }
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }
        public string ContentTitle { get; internal set; }
        public string ContentText { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
        public int SmallIcon { get; internal set; }
        public Android.Graphics.Bitmap LargeIcon { get; internal set; }
        public int Priority { get; internal set; }
        public int Color { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public int Id { get; internal set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Instance = new NotificationManager();

        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();
        internal readonly List<Notification> Posted = new List<Notification>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            // A channel whose id is already registered is ignored entirely in this stub, whereas
            // Android updates the existing channel's name and description.
            if (!channels.ContainsKey(channel.Id))
                channels[channel.Id] = channel;
        }

        public void Notify(int id, Notification notification)
        {
            if (notification.ChannelId != null && !channels.ContainsKey(notification.ChannelId))
            {
                PhoneShell.Print($"No channel {notification.ChannelId}: notification dropped");
                return;
            }
            notification.Id = id;
            Posted.RemoveAll(n => n.Id == id);
            Posted.Add(notification);
            PhoneShell.Print($"Notification: {notification.ContentTitle} - {notification.ContentText}");
        }

        internal void Cancel(Notification notification) => Posted.Remove(notification);
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        UpdateCurrent = 0x08000000,
        Immutable = 0x04000000,
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        static readonly List<PendingIntent> active = new List<PendingIntent>();

        readonly int requestCode;
        readonly PendingIntentFlags flags;
        Intent intent;
        bool canceled;

        PendingIntent(int requestCode, Intent intent, PendingIntentFlags flags)
        {
            this.requestCode = requestCode;
            this.intent = intent;
            this.flags = flags;
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            // Only the request code, component type and action are compared here, while Android's
            // intent matching also compares data, type and categories; the context argument is
            // ignored.
            var existing = active.FirstOrDefault(p => p.requestCode == requestCode && p.intent.ComponentType == intent.ComponentType && p.intent.Action == intent.Action);
            if (existing == null)
            {
                existing = new PendingIntent(requestCode, intent, flags);
                active.Add(existing);
            }
            else if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
            {
                existing.intent = intent;
            }
            return existing;
        }

        public void Send()
        {
            if (canceled)
                throw new CanceledException();
            if (flags.HasFlag(PendingIntentFlags.OneShot))
            {
                canceled = true;
                active.Remove(this);
            }
            PhoneShell.StartActivity(intent);
        }

        public class CanceledException : Exception
        {
        }
    }
}

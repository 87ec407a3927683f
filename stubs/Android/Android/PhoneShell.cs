// The Android stand-in's own hook (no Android counterpart): the phone's activity stack, push delivery and the notification shade, for the console screen and tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;

namespace Android.App
{
    public static class PhoneShell
    {
        static readonly List<Activity> stack = new List<Activity>();
        static readonly Queue<Action> pending = new Queue<Action>();
        static int starting;

        public static Action<string> Print { get; set; } = Console.WriteLine;

        public static Activity CurrentActivity => stack.Count == 0 ? null : stack[stack.Count - 1];

        public static IReadOnlyList<Notification> Posted => NotificationManager.Instance.Posted;

        public static void StartActivity(Intent intent)
        {
            // An intent without a component type is only printed here, not resolved and launched
            // as Android would.
            if (intent.ComponentType == null)
            {
                Print($"System: {intent.Action} {intent.Data}");
                return;
            }
            starting++;
            try
            {
                if (intent.Flags.HasFlag(ActivityFlags.ClearTop))
                {
                    var index = stack.FindIndex(a => a.GetType() == intent.ComponentType);
                    if (index >= 0)
                        foreach (var old in stack.Skip(index).Reverse().ToList())
                            Destroy(old);
                }
                var previous = CurrentActivity;
                previous?.PerformPause();
                var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
                activity.Intent = intent;
                stack.Add(activity);
                activity.PerformCreate(null);
                if (stack.Contains(activity))
                    activity.PerformStart();
                if (previous != null && stack.Contains(previous))
                {
                    previous.PerformStop();
                    if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                        Destroy(previous);
                }
            }
            finally
            {
                starting--;
            }
            while (starting == 0 && pending.Count > 0)
                pending.Dequeue()();
        }

        public static void DeliverPush(IDictionary<string, string> data, string title, string body)
        {
            var intent = new Intent("com.google.firebase.MESSAGING_EVENT");
            foreach (var pair in data)
                intent.PutExtra(pair.Key, pair.Value);
            intent.PutExtra("gcm.n.e", "1");
            intent.PutExtra("gcm.n.title", title);
            intent.PutExtra("gcm.n.body", body);
            var type = AppTypes().First(t => typeof(Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom(t) && !t.IsAbstract);
            var service = (Firebase.Messaging.FirebaseMessagingService)Activator.CreateInstance(type);
            service.OnCreate();
            service.HandleIntent(intent);
        }

        public static void OpenNotification(int index)
        {
            var notification = Posted[index];
            if (notification.AutoCancel)
                NotificationManager.Instance.Cancel(notification);
            notification.ContentIntent?.Send();
        }

        internal static void Post(Action action)
        {
            if (starting > 0)
                pending.Enqueue(action);
            else
                action();
        }

        internal static void Finish(Activity activity)
        {
            if (!stack.Contains(activity))
                return;
            var top = activity == CurrentActivity;
            Destroy(activity);
            if (top)
                CurrentActivity?.PerformStart();
        }

        static void Destroy(Activity activity)
        {
            if (activity == CurrentActivity)
            {
                activity.PerformPause();
                activity.PerformStop();
            }
            stack.Remove(activity);
            activity.PerformDestroy();
        }

        internal static IEnumerable<Type> AppTypes()
        {
            var self = typeof(PhoneShell).Assembly.GetName().Name;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic || !assembly.GetReferencedAssemblies().Any(n => n.Name == self))
                    continue;
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                foreach (var type in types)
                    yield return type;
            }
        }

        internal static IEnumerable<Type> ActivityTypes() => AppTypes().Where(t => t.GetCustomAttribute<ActivityAttribute>() != null);

        internal static bool IsMainLauncher(Type type) => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true;
    }
}

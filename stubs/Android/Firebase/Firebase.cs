// Stands in for Xamarin.Firebase.Common, .Iid and .Messaging, and Xamarin.GooglePlayServices.Tasks: FirebaseApp, instance id tokens (kept on disk like the phone's), the messaging service and RemoteMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        internal static FirebaseApp Instance { get; private set; }

        /// <summary>
        /// The context is ignored and nothing is read from the app's resources, so this never
        /// returns null; the real InitializeApp loads its options from resources and returns null
        /// when none are found.
        /// </summary>
        public static FirebaseApp InitializeApp(Context context) => Instance ?? (Instance = new FirebaseApp());
    }
}

namespace Firebase.Iid
{
    public interface IInstanceIdResult
    {
        string Id { get; }

        string Token { get; }
    }

    public class FirebaseInstanceIdService : Service
    {
    }

    public class FirebaseInstanceId : Java.Lang.Object
    {
        static FirebaseInstanceId instance;

        public static FirebaseInstanceId Instance
        {
            get
            {
                if (FirebaseApp.Instance == null)
                    throw new InvalidOperationException("Default FirebaseApp is not initialized in this process.");
                return instance ?? (instance = new FirebaseInstanceId());
            }
        }

        public Android.Gms.Tasks.Task GetInstanceId()
        {
            var id = DeviceStore.Get("firebase_iid", () => DeviceStore.RandomHex(8));
            var token = DeviceStore.Get("firebase_token", () => id + ":APA91b" + DeviceStore.RandomHex(64));
            // The task is already finished when it is returned and cannot fail, and the id and
            // token come from DeviceStore; the real task finishes later, after contacting the
            // server, and can fail.
            return new Android.Gms.Tasks.Task(new InstanceIdResult { Id = id, Token = token });
        }

        sealed class InstanceIdResult : Java.Lang.Object, IInstanceIdResult
        {
            public string Id { get; set; }

            public string Token { get; set; }
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public virtual void HandleIntent(Intent intent)
        {
            OnMessageReceived(new RemoteMessage(intent.Extras ?? new Bundle()));
        }

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        readonly Bundle bundle;

        internal RemoteMessage(Bundle bundle)
        {
            this.bundle = bundle;
        }

        public string From => bundle.GetString("from");

        public IDictionary<string, string> Data => bundle.KeySet()
            .Where(key => !key.StartsWith("google.") && !key.StartsWith("gcm.") && key != "from" && key != "message_type" && key != "collapse_key")
            .ToDictionary(key => key, key => bundle.GetString(key));

        public Notification GetNotification() => Param("e") == "1" ? new Notification(Param("title"), Param("body")) : null;

        string Param(string name) => bundle.GetString("gcm.n." + name) ?? bundle.GetString("gcm.notification." + name);

        public class Notification : Java.Lang.Object
        {
            internal Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }

            public string Body { get; }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Bundle bundle = new Bundle();

            public Builder(string to)
            {
                bundle.PutString("google.to", to);
            }

            public Builder AddData(string key, string value)
            {
                bundle.PutString(key, value);
                return this;
            }

            public RemoteMessage Build() => new RemoteMessage(new Bundle(bundle));
        }
    }
}

namespace Android.Gms.Tasks
{
    public class Task : Java.Lang.Object
    {
        internal Task(Java.Lang.Object result)
        {
            Result = result;
        }

        public bool IsComplete => true;

        public Java.Lang.Object Result { get; }
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static System.Threading.Tasks.Task<TResult> AsAsync<TResult>(this Android.Gms.Tasks.Task task) where TResult : class
        {
            return System.Threading.Tasks.Task.FromResult((TResult)(object)task.Result);
        }
    }
}

/*
 * Starts the Xamarin.Forms app on Android. It initializes Essentials, Forms, the current-activity
 * plugin and a native view provider. If the launch intent carries a nonzero notification type and
 * a room id, it copies both into CommonUtils statics and runs NotificationProcess before the UI
 * loads. It then caches the default shared preferences, asks for the post-notifications
 * permission, starts Firebase, restores a saved FCM token, records the device id, loads App and
 * creates the notification channel. Any exception in OnCreate is logged and swallowed, so every
 * step after the failing one is skipped.
 */
using System;
using Braveno.Utility;
using Braveno.Helper;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using Plugin.CurrentActivity;
using Microcharts.Droid;
using Braveno.AppLog;
using Braveno.Models;
using Android.Hardware.Fingerprints;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Braveno.Droid.NativeDependencyServices;
using FFImageLoading.Forms.Platform;
using Android;
using Android.Net.Wifi;
using Braveno.Droid.FirebaseServices;
using Firebase;
using Firebase.Iid;
using Android.Icu.Util;

namespace Braveno.Droid
{
    /// <summary>
    /// Listing rotation, size, layout and UI-mode changes here makes Android deliver them as
    /// configuration callbacks instead of recreating the activity, so the loaded Forms application
    /// survives them.
    /// </summary>
    [Activity(Label = "Braveno", Icon = "@drawable/braveno", Theme = "@style/Theme.Splash", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Holds the parsed "NotificationType" extra and stays 0 when the intent has no extras or
        /// the extra is missing.
        /// </summary>
        private int notificationId;
        private string promptAndRoomId1;
        /// <summary>
        /// Static so other code can reach the preferences after OnCreate assigns them; it is null
        /// before that.
        /// </summary>
        public static ISharedPreferences sharedPreferences;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                Window.AddFlags(WindowManagerFlags.Fullscreen);
                Window.ClearFlags(WindowManagerFlags.ForceNotFullscreen);

                // Essentials and Forms must be initialized before LoadApplication and before
                // Essentials calls such as Preferences.Set in GetIdentifier.
                global::Xamarin.Essentials.Platform.Init(this, savedInstanceState);

                Xamarin.Forms.Forms.Init(this, savedInstanceState);

                Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this, savedInstanceState);

                DependencyService.Register<NativeViewProviderAndroid>();

                if (Intent.Extras != null)
                {
                    if(Intent!=null)
                    {
                        
                            // Convert.ToInt32 returns 0 for a null string, so a missing extra
                            // yields 0. Non-numeric text throws FormatException, which jumps to
                            // the catch block and skips the rest of startup.
                            notificationId = Convert.ToInt32(Intent.GetStringExtra("NotificationType"));
                            promptAndRoomId1 = Intent.GetStringExtra("PromptAndRoomId");
                    }

                    // Both values are required. For example, NotificationType "3" with a
                    // PromptAndRoomId triggers processing, while a launch whose extras lack either
                    // one skips it.
                    if (notificationId !=0 && promptAndRoomId1!=null)
                    {
                        NotificationProcess notificationProcess = null;

                        // These statics are set before App is created, so Forms code can read them
                        // when it starts.
                        CommonUtils.IsNotificationClick = true;

                        
                        CommonUtils.NotificationTypeId = notificationId;
                        CommonUtils.PromptAndRoomId = promptAndRoomId1;
                        CommonUtils.IsSendJoinedMessage = false;
                        notificationProcess = new NotificationProcess();
                        notificationProcess.ProcessNotification();
                    }
                }


                sharedPreferences = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(this);

                // From API 33 (Tiramisu) onward POST_NOTIFICATIONS is a runtime permission, and
                // its result arrives in OnRequestPermissionsResult under
                // REQUEST_P0STNOTIFICATIONS.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
                {
                    if (!CheckPermissionGranted(Manifest.Permission.PostNotifications))
                    {
                        RequestPostNotificationsPermission();
                    }

                    
                }
                else
                {
                    string[] Permissions = { Manifest.Permission.PostNotifications };
                    if (CheckSelfPermission(Manifest.Permission.PostNotifications) != Permission.Granted)
                    {
                        // Request code 2023 has no branch in OnRequestPermissionsResult, so its
                        // result reaches only Essentials and the base class.
                        RequestPermissions(Permissions, 2023);
                    }
                }



                CachedImageRenderer.Init(true);

                // Firebase has to be initialized before the token lookup in
                // MyFirebaseIIDService.GetToken at the end of OnCreate.
                FirebaseApp.InitializeApp(this);
                GetFCMToken();
                GetIdentifier();
                LoadApplication(new App());

                CreateNotificationChannel();

                MyFirebaseIIDService.GetToken();
            }
            catch(Exception ex)
            {
                LogManager.Savelog("OnCreate", ex);
            }
        }

        /// <summary>
        /// Reads the Settings.Secure ANDROID_ID and saves it under "DeviceId" in Essentials
        /// preferences. OnCreate ignores the returned value and relies on the stored copy.
        /// </summary>
        public string GetIdentifier()
        {
            string deviceId = Android.Provider.Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
            Xamarin.Essentials.Preferences.Set("DeviceId", deviceId);
            return deviceId;
        }

        /// <summary>
        /// Returns true only when ContextCompat reports Permission.Granted for the given permission
        /// string.
        /// </summary>
        public  Boolean CheckPermissionGranted(string Permissions)
        {
            if (ContextCompat.CheckSelfPermission(this,Permissions) != Permission.Granted)
            {
                return false;
            }

            return true;
        }

        private void RequestPostNotificationsPermission()
        {
            if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.PostNotifications))
            {
                ActivityCompat.RequestPermissions(this, reqestPermission, REQUEST_P0STNOTIFICATIONS);
              

            }
            else
            {
                ActivityCompat.RequestPermissions(this, reqestPermission, REQUEST_P0STNOTIFICATIONS);
              
            }
        }

        private string[] reqestPermission = { Manifest.Permission.PostNotifications };


        public static int REQUEST_P0STNOTIFICATIONS = 10023;

        /// <summary>
        /// Forwarding to Essentials first lets its pending permission requests complete, whatever
        /// the request code.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            if (requestCode == REQUEST_P0STNOTIFICATIONS)
            {
                // If request is cancelled, the result arrays are empty.
                if (grantResults.Length == 0)
                {
                    Android.Util.Log.Info("error", "User interaction was cancelled.");
                }
                else if (grantResults[0] != Permission.Granted)
                {
                    // Only the first entry is checked because this request code asks for a single
                    // permission.
                    Android.Widget.Toast.MakeText(this, " REQUEST_P0STNOTIFICATIONS Permission Denied", Android.Widget.ToastLength.Long).Show();
                }
            }

        }



        /// <summary>
        /// Used as the channel id in CreateNotificationChannel. Being internal static, other code
        /// in the assembly can read it.
        /// </summary>
        internal static readonly string CHANNEL_ID = "my_notification_channel";
        internal static readonly int NOTIFICATION_ID = 100;

        private void CreateNotificationChannel()
        {
            try
            {
                // Notification channels exist only from API 26. Creating a channel whose id
                // already exists does not add a duplicate, so calling this on every launch is
                // harmless.
                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    NotificationChannel channel = new NotificationChannel(CHANNEL_ID,
                                                                          "FCM Notifications",
                                                                          NotificationImportance.Default)
                    {
                        Description = "Firebase Cloud Messages appear in this channel"
                    };

                    NotificationManager notificationManager = (NotificationManager)GetSystemService(Android.Content.Context.NotificationService);
                    notificationManager.CreateNotificationChannel(channel);
                }
            }
            catch(Exception ex)
            {
                LogManager.Savelog("MainActivity.CreateNotificationChannel", ex);
            }
        }

   

        /// <summary>
        /// Copies the stored "FCMToken" preference into CommonUtils.FCMToken only when it is
        /// non-empty; otherwise the static keeps its previous value.
        /// </summary>
        public void GetFCMToken()
        {
            try{
            if (!string.IsNullOrEmpty(CommonUtils.GetPrefrences("FCMToken", string.Empty)))
            {
                string prefrencesToken = CommonUtils.GetPrefrences("FCMToken", string.Empty);
                CommonUtils.FCMToken = prefrencesToken;
            }
                }
            catch (Exception ex) 
            {
                LogManager.Savelog("GetFCMToken", ex);
            }

        }



    }
}

/*
 * Fetches the current Firebase instance-ID token and stores it for the app. GetToken awaits the
 * token. SendRegistrationToServer then copies a non-empty token into CommonUtils.FCMToken and
 * saves it to preferences under "FCMToken". Errors at either step are logged and swallowed.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Gms.Extensions;
using Android.Util;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Utility;
using Firebase.Iid;

namespace Braveno.Droid.FirebaseServices
{
    [Service(Exported = true), IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService
    {
        // The method is async void, so callers cannot await it or observe its errors, and the
        // token is stored later.
        public static async void GetToken()
        {
            try
            {
                // ConfigureAwait(true) resumes on the captured context after the token arrives.
                var token = await FirebaseInstanceId.Instance.GetInstanceId().AsAsync<IInstanceIdResult>().ConfigureAwait(true);

                if (token != null)
                {
                    var fcmToken = token.Token;
                    Log.Debug("MyFirebaseIIDService", "Refreshed Token received");
                    SendRegistrationToServer(fcmToken);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("GetToken", ex);
            }
        }

        static void SendRegistrationToServer(string refreshedToken)
        {
            try
            {
                // A null or empty token keeps whatever value was stored before.
                if (!string.IsNullOrEmpty(refreshedToken))
                {
                    CommonUtils.FCMToken = refreshedToken;
                    CommonUtils.SavePrefrences("FCMToken", refreshedToken);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SendRegistrationToServer", ex);
            }
        }
    }
}

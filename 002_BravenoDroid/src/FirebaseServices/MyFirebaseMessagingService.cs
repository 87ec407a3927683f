/*
 * Receives Firebase messages, records app-specific notifications in the local database and decides
 * whether to show a system notification. HandleIntent turns intents that carry extras into a
 * RemoteMessage and passes it to OnMessageReceived. Other intents go to the base handler.
 * OnMessageReceived reads NotificationType, UserId, UserName and PromptAndRoomId from the data
 * payload and saves a NotificationDataModel. Depending on the type and the CommonUtils screen
 * flags, it then calls SendNotification, which builds a tap intent back to MainActivity and posts
 * a high-priority notification. Every method logs and swallows its own exceptions.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Firebase.Messaging;
using AndroidX.Core.App;
using Android.App;
using Braveno.AppLog;
using Braveno.Utility;
using Braveno.Helper;
using Braveno.Models;
using System;
using Android.Content.Res;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Collections;

namespace Braveno.Droid.FirebaseServices
{
    [Service(DirectBootAware = true,Exported = false,Enabled = true), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        // TAG is used both as the log tag and as the destination passed to RemoteMessage.Builder.
        const string TAG = "MyFirebaseMsgService";

        // OnMessageReceived sets both flags at the start of every call, even when the message has
        // no notification part.
        public bool IsNotificationVisible { get; set; }
        public bool NoNotificationVisible { get; set; }

        public override void HandleIntent(Intent intent)
        {
            try
            {
                
                if (intent.Extras != null)
                {
                    // Every extra becomes a data entry in text form, so numbers arrive as strings.
                    // A null extra value throws, and the whole intent is logged and dropped.
                    var builder = new RemoteMessage.Builder(TAG);

                    foreach (string key in intent.Extras.KeySet())
                    {
                        builder.AddData(key, intent.Extras.Get(key).ToString());
                    }

                    // Calling OnMessageReceived directly means base.HandleIntent is skipped for
                    // any intent that has extras.
                    OnMessageReceived(builder.Build());
                }
                else
                {
                    base.HandleIntent(intent);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("HandleIntent", ex);
            }
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                IsNotificationVisible = true;
                NoNotificationVisible = false;

                // A message without a notification part is ignored apart from setting the
                // visibility flags.
                if (message != null && message.GetNotification() != null)
                {
                    Log.Debug(TAG, "From: " + message.From);
                    string messageBody = message.GetNotification().Body;
                    string messageTitle = message.GetNotification().Title;
                    Log.Debug(TAG, "Notification Message Body: " + messageBody);

                    ICollection<string> keys = message.Data.Keys;

                    // If there are no data keys at all, the notification is shown unconditionally
                    // in the final else branch.
                    if (keys.Count >= 1)
                    {
                        // Missing keys keep these defaults. A payload without NotificationType, or
                        // with "0", therefore takes the zero-type branch below.
                        var notificationType = 0;
                        var userIds = string.Empty;
                        var userName = string.Empty;
                        var promptRoomId = string.Empty;

                        foreach (string key in message.Data.Keys)
                        {
                            switch (key)
                            {
                                case "NotificationType":
                                    // A non-numeric NotificationType throws here. The message is
                                    // then logged, and it is neither saved nor shown.
                                    notificationType = Convert.ToInt32(message.Data[key]);
                                    break;
                                case "UserId":
                                    userIds = Convert.ToString(message.Data[key]);
                                    break;
                                case "UserName":
                                    userName = Convert.ToString(message.Data[key]);
                                    break;
                                case "PromptAndRoomId":
                                    promptRoomId = Convert.ToString(message.Data[key]);
                                    break;

                            }
                        }
                        // A non-zero type is saved with the current local time and marked unread.
                        if (notificationType != 0)
                        {
                            NotificationDataModel model = new NotificationDataModel();
                            model.NotificationBody = messageBody;
                            model.NotificationTitle = messageTitle;
                            model.NotificationId = notificationType;
                            model.UserIDs = userIds;
                            model.TimeOfNotification = DateTime.Now;
                            model.IsRead = false;
                            model.PromptRoomId = promptRoomId;

                            // The last received PromptAndRoomId is also kept globally and
                            // overwrites any earlier value.
                            CommonUtils.PromptAndRoomId = promptRoomId;
                            App.Database.SaveNotificationAsync(model);

                            // Invitation requests, accepted invitations and group-left messages
                            // are suppressed while IsUserOnChatScreen is true. PostReaction is
                            // suppressed while IsUserOnCommentScreen is true. Added-to-group,
                            // rejection, removal and deletion messages always show. Types without
                            // a case are saved but not shown.
                            switch (notificationType)
                            {
                                case (int)Models.NotificationType.GroupInvitationRequest:
                                    if (!CommonUtils.IsUserOnChatScreen)
                                    {
                                        SendNotification(messageTitle, messageBody, message.Data);
                                    }
                                    break;
                                case (int)Models.NotificationType.InvitationAccepted:
                                    if (!CommonUtils.IsUserOnChatScreen)
                                    {
                                        SendNotification(messageTitle, messageBody, message.Data);
                                    }
                                    break;
                                case (int)Models.NotificationType.PostReaction:
                                    if (!CommonUtils.IsUserOnCommentScreen)
                                    {
                                        SendNotification(messageTitle, messageBody, message.Data);
                                    }
                                    break;
                                case (int)Models.NotificationType.AddedToGroup:
                                    SendNotification(messageTitle, messageBody, message.Data);
                                    break;
                                case (int)Models.NotificationType.InvitationRejected:
                                    SendNotification(messageTitle, messageBody, message.Data);
                                    break;
                                case (int)Models.NotificationType.RemovedFromGroup:
                                    SendNotification(messageTitle, messageBody, message.Data);
                                    break;
                                case (int)Models.NotificationType.GroupHasDeleted:
                                    SendNotification(messageTitle, messageBody, message.Data);
                                    break;
                                case (int)Models.NotificationType.GroupHasLeft:
                                    if (!CommonUtils.IsUserOnChatScreen)
                                    {
                                        SendNotification(messageTitle, messageBody, message.Data);
                                    }
                                    break;
                               

                            }

                            // The badge message is sent for every non-zero type, whether or not a
                            // system notification was shown.
                            MessagingCenter.Send((object)"notification", "AddRedBadge");

                        }
                        else
                        {
                            // A zero type skips storage and the system notification and hands off
                            // to NotificationProcess.
                            NotificationProcess notificationProcess = new NotificationProcess();
                            notificationProcess.SendMessageCenter();
                        }

                    }
                    else
                    {
                        SendNotification(messageTitle, messageBody, message.Data);
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.Savelog("OnMessageReceived", ex);
            }
        }

        void SendNotification(string messageTitle, string messageBody, IDictionary<string, string> data)
        {
            try
            {
                // ClearTop brings an existing MainActivity to the front instead of stacking
                // another one. Every data entry is copied as an extra so the app can act on the
                // tap.
                var intent = new Intent(this, typeof(MainActivity));
                intent.AddFlags(ActivityFlags.ClearTop);

                foreach (string key in data.Keys)
                {
                    intent.PutExtra(key, data[key]);

                }
                var notificationManager = (NotificationManager)GetSystemService(Android.Content.Context.NotificationService);
                // The first run of digits in a new GUID string seeds Random; for example, a GUID
                // starting "ab12c" gives 12. The resulting value, from 0 to 999,999,998, serves as
                // both the PendingIntent request code and the notification id. Separate
                // notifications therefore rarely replace each other or share intent extras.
                int fromDate = Convert.ToInt32(Regex.Match(Guid.NewGuid().ToString(), @"\d+").Value);
                var rnd = new Random(fromDate).Next(0, 999999999);

                Intent notifyIntent = new Intent();
                Bundle bundle = new Bundle();
                bundle.PutString("Title", messageTitle);
                bundle.PutString("Body", messageBody);
                notifyIntent.PutExtras(bundle);
                notifyIntent.AddFlags(ActivityFlags.ClearTop);

                PendingIntent pendingIntent = null;
                // From API 31 a PendingIntent must declare its mutability, hence Immutable. Older
                // versions use OneShot, so the intent can be fired only once.
                if ((int)Build.VERSION.SdkInt >= 31)
                {
                    pendingIntent = PendingIntent.GetActivity(this, rnd, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
                }
                else
                {
                    pendingIntent = PendingIntent.GetActivity(this, rnd, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent);

                }
                NotificationCompat.Builder Builder;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    // Notification channels are required from Android 8, so the "default" channel
                    // is created before each post on those versions. Older versions use the
                    // builder without a channel.
                    NotificationChannel notificationChannel = new NotificationChannel("default",
                        new Java.Lang.String("Primary"), NotificationImportance.High);
                    notificationChannel.LightColor = (int)Android.Graphics.Color.Green;
                    notificationManager.CreateNotificationChannel(notificationChannel);
                    Builder = new NotificationCompat.Builder(this, "default");
                }
                else
                {
                    Builder = new NotificationCompat.Builder(this);
                }
                // AutoCancel removes the notification once it is tapped, and BigTextStyle lets
                // long bodies expand.
                Builder
                .SetContentTitle(messageTitle)
                .SetContentIntent(pendingIntent)
                .SetContentText(messageBody)
                .SetLargeIcon(BitmapFactory.DecodeResource(Resources, Resource.Drawable.appicon))
                .SetSmallIcon(Resource.Drawable.notification_icon_small)
                .SetStyle(new NotificationCompat.BigTextStyle())
                .SetPriority((int)NotificationPriority.High)
                .SetColor(0x9C6114)
                .SetAutoCancel(true);
                // Posting with the random id from above keeps this notification separate from
                // earlier ones.
                notificationManager.Notify(rnd, Builder.Build());

            }
            catch (Exception ex)
            {
                LogManager.Savelog("SendNotification", ex);
            }
        }
    }
}

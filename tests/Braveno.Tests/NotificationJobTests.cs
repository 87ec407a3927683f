/*
 * Drives the app's push handling end to end through the console phone. A test types a "push"
 * command with key=value data, opens a posted notification by number, then checks four places: the
 * notification database, the phone's posted list, MessagingCenter messages and the current
 * activity's intent extras. Helpers set up a signed-in user, other users, and a chat room created
 * on the server by a right swipe on a prompt that has no room yet. Every test starts the phone
 * afresh, and it reads back only rows or titles tied to its own new user, because the posted list
 * and the store carry over between tests.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.Droid;
using Braveno.Helper;
using Braveno.Models;
using Braveno.Services;
using Braveno.Utility;
using Braveno.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace Braveno.Tests
{
    /// <summary>Push notifications: delivered to MyFirebaseMessagingService, opened into MainActivity, routed by NotificationProcess; the notification list; the device token.</summary>
    public class NotificationJobTests
    {
        /// <summary>
        /// The body is always "Body", which the assertions compare against, and UserName is a fixed
        /// text; only the type, the id, the target user and the title vary.
        /// </summary>
        static void Push(int type, object promptAndRoomId, UserData to, string title = "Hello") =>
            Phone.Do($"push NotificationType={type} PromptAndRoomId={promptAndRoomId} UserId={to.UserId} UserName=someone title={title} body=Body");

        /// <summary>
        /// The count of posted notifications names the newest one, and Count - 1 names the one
        /// before it, as the follow test uses.
        /// </summary>
        static string OpenLatest() => Phone.Do("open " + PhoneShell.Posted.Count);

        // The service does not await its insert, so the row may land a moment after the push.
        static NotificationDataModel[] Kept(UserData user)
        {
            // Tries at most 41 reads 50 ms apart, about two seconds. It then returns whatever it
            // found, possibly nothing, so a missing row fails in the caller's assertion.
            for (int i = 0; ; i++)
            {
                // Matches UserIDs by exact string equality, so a row kept for user 121 is not
                // counted for user 12.
                var kept = App.Database.GetNotificationAsync().GetAwaiter().GetResult().Where(x => x.UserIDs == user.UserId.ToString()).ToArray();
                // Stops at the first read that finds any row; a second row arriving later is not
                // waited for.
                if (kept.Length > 0 || i == 40)
                    return kept;
                System.Threading.Thread.Sleep(50);
            }
        }

        /// <summary>A room of another user on a prompt of the catalogue, as a right swipe opens it; returns the room id.</summary>
        static int RoomOf(UserData owner, int promptId)
        {
            var prompt = ServerFixture.Store.FindPrompt(promptId);
            // Calls the app's service layer directly instead of swiping on screen, and blocks on
            // the result because the helpers are synchronous.
            var room = SharedServices.ServiceUtil.RightSwipeCreateChattingRoom(new RightSwipeCreateChattingRoomRequest
            {
                UserId = owner.UserId, Author = owner.UserName, PromptId = promptId, ShowId = prompt.ShowId, Season = prompt.Season, Episode = prompt.Episode,
            }).GetAwaiter().GetResult();
            // Fails here if the server refused the room, rather than later on a room id that does
            // not exist.
            Assert.Equal(200, room.StatusCode);
            return room.RoomID;
        }

        // From the end of the catalogue, away from the prompts other tests open rooms on.
        static int FreshPrompt() => ServerFixture.Store.Prompts.Where(p => !ServerFixture.Store.Rooms.Any(r => r.PromptId == p.Id)).Last(p => p.Text != null).Id;

        /// <summary>
        /// A follow push (type 4) is stored unread with the other user's id as PromptRoomId, posted
        /// to the phone, and sends exactly one AddRedBadge message.
        /// </summary>
        [Fact]
        public async Task APushIsKeptShownAndRaisesTheRedBadge()
        {
            var me = Phone.SignedIn("nia");
            var (bob, _) = await Phone.NewUser("bob");
            var badge = 0;
            var subscriber = new object();
            // A fresh subscriber object is the key, so the matching Unsubscribe removes only this
            // handler.
            MessagingCenter.Subscribe<object>(subscriber, "AddRedBadge", _ => badge++);
            try
            {
                Push(4, bob.UserId, me, "Followed");
            }
            finally
            {
                // Unsubscribing in finally keeps later tests' pushes from reaching this counter,
                // even when the push throws.
                MessagingCenter.Unsubscribe<object>(subscriber, "AddRedBadge");
            }

            // Single holds because the user was created by this test and has no earlier rows.
            var kept = Assert.Single(Kept(me));
            Assert.Equal((4, bob.UserId.ToString(), "Followed", "Body", false), (kept.NotificationId, kept.PromptRoomId, kept.NotificationTitle, kept.NotificationBody, kept.IsRead));
            Assert.Contains(PhoneShell.Posted, n => n.ContentTitle == "Followed" && n.ContentText == "Body");
            Assert.Equal(1, badge);
        }

        [Fact]
        public async Task OpeningAFollowNotificationStartsMainActivityOnThatUsersProfile()
        {
            var me = Phone.SignedIn("oli");
            var (bob, _) = await Phone.NewUser("bob");
            var (cal, _) = await Phone.NewUser("cal");
            Push(4, bob.UserId, me);
            Push(4, cal.UserId, me);

            // The older of two notifications opens with its own data.
            Assert.Contains("== OtherUserProfilePage ==", Phone.Do("open " + (PhoneShell.Posted.Count - 1)));
            // Opening the notification starts MainActivity, whose intent carries the notification
            // type as a string extra.
            var activity = Assert.IsType<MainActivity>(PhoneShell.CurrentActivity);
            Assert.Equal("4", activity.Intent.GetStringExtra("NotificationType"));
            // The profile shown belongs to the first user pushed, not the second, so each
            // notification opened with its own data.
            Assert.Equal(bob.UserId, CommonUtils.OtherUserId);
        }

        [Fact]
        public async Task TheNotificationListShowsTheKeptNotificationsNewestFirstAndAProfileOpenedThereGoesBackToIt()
        {
            var me = Phone.SignedIn("pia");
            var (bob, _) = await Phone.NewUser("bob");
            // A room on an unused prompt gives the invite push a real room id to point to.
            int room = RoomOf(bob, FreshPrompt());
            // Kept for another user of this phone, whose id holds this user's id.
            Push(4, bob.UserId, new UserData { UserId = me.UserId * 10 + 1 }, "Theirs");
            // Pushed before "Newer" so that the list order can be checked against push order.
            Push(4, bob.UserId, me, "Older");
            Push(5, room, me, "Newer");
            // The user has not watched the prompt's episode, so the invite lands on
            // ChatWarningPage, as in the not-watched case of the invite test.
            Assert.Contains("== ChatWarningPage ==", OpenLatest());

            var list = Phone.Do("tap CrossButton");
            Assert.Contains("== NotificationPage ==", list);
            // Each title is searched with " |" after it, so it matches the start of its own row.
            Assert.True(list.IndexOf("Newer |", StringComparison.Ordinal) < list.IndexOf("Older |", StringComparison.Ordinal));
            // The "Theirs" row is kept under the id me * 10 + 1, whose text starts with this
            // user's id (12 and 121, for example), so the list must not match ids by substring.
            Assert.DoesNotContain("Theirs |", list);
            // A row prints as "N. [item] Older | …"; the text before the first '.' is the number
            // that the tap command takes.
            var older = list.Split('\n').First(l => l.Contains("[item] Older |")).Trim().Split('.')[0];

            Assert.Contains("== OtherUserProfilePage ==", Phone.Do("tap " + older));
            Assert.Contains("== NotificationPage ==", Phone.Do("back"));
            // Opening the row from the list marks it read in the database.
            Assert.True(Kept(me).Single(x => x.NotificationTitle == "Older").IsRead);
        }

        [Fact]
        public async Task TheDeviceTokenIsSavedAndSentWithTheLogin()
        {
            // A signed-out start saves an FCM token in preferences and holds the same value in
            // CommonUtils.FCMToken.
            Phone.Start();
            var token = CommonUtils.GetPrefrences("FCMToken", string.Empty);
            Assert.False(string.IsNullOrEmpty(token));
            Assert.Equal(token, CommonUtils.FCMToken);

            var (user, _) = await Phone.NewUser("quin");
            Phone.Do("tap Sign in");
            // Drops the two-character "+1" prefix that NewUser puts before the phone number.
            Phone.Do("type 4 " + user.PhoneNumber.Substring(2));
            Phone.Do("tap Unchecked.png");
            Assert.Contains("verification code", Phone.Do("tap 11"));
            // The login sent the saved token, and the server stores it as the user's DeviceId.
            Assert.Equal(token, ServerFixture.Store.Users.Single(u => u.Id == user.UserId).DeviceId);
        }

        /// <summary>
        /// Columns are type, on chat screen, on comment screen, and whether the push is shown. Type
        /// 1 is hidden on the chat screen but shown on the comment screen. Type 3 is the other way
        /// round. Types 4 to 7 are shown on either screen, and type 9 is not shown with neither
        /// flag set. The notification is stored in every row.
        /// </summary>
        [Theory]
        [InlineData(1, true, false, false)]
        [InlineData(2, true, false, false)]
        [InlineData(8, true, false, false)]
        [InlineData(1, false, true, true)]
        [InlineData(3, false, true, false)]
        [InlineData(3, true, false, true)]
        [InlineData(4, true, true, true)]
        [InlineData(5, true, true, true)]
        [InlineData(6, true, true, true)]
        [InlineData(7, true, true, true)]
        [InlineData(9, false, false, false)]
        public void APushIsKeptAndShownUnlessTheUserIsOnItsScreen(int type, bool onChat, bool onComment, bool shown)
        {
            var me = Phone.SignedIn("rex");
            // Set after SignedIn, because Restart inside it clears both flags.
            CommonUtils.IsUserOnChatScreen = onChat;
            CommonUtils.IsUserOnCommentScreen = onComment;
            // A title that holds the user id picks out this test's notification in the shared
            // posted list.
            Push(type, 12, me, "For" + me.UserId);

            Assert.Equal(type, Assert.Single(Kept(me)).NotificationId);
            Assert.Equal(shown, PhoneShell.Posted.Any(n => n.ContentTitle == "For" + me.UserId));
        }

        /// <summary>
        /// A push with an id but no type is processed but not posted; a push with no data is posted
        /// but not processed; neither is stored.
        /// </summary>
        [Theory]
        [InlineData("PromptAndRoomId=12", false, true)]
        [InlineData("", true, false)]
        public void APushWithoutATypeIsNotKept(string data, bool shown, bool processed)
        {
            var me = Phone.SignedIn("sol");
            string title = "Untyped" + me.UserId;
            var sent = false;
            var subscriber = new object();
            // Listens for the message that NotificationProcess sends, to see whether the push was
            // processed.
            MessagingCenter.Subscribe<Helper.NotificationProcess>(subscriber, "MsgCenterNotification", _ => sent = true);
            try
            {
                Phone.Do($"push {data} title={title} body=Body");
            }
            finally
            {
                MessagingCenter.Unsubscribe<Helper.NotificationProcess>(subscriber, "MsgCenterNotification");
            }

            // Searches the whole database by title, since these pushes name no user.
            Assert.DoesNotContain(App.Database.GetNotificationAsync().GetAwaiter().GetResult(), x => x.NotificationTitle == title);
            Assert.Equal(shown, PhoneShell.Posted.Any(n => n.ContentTitle == title));
            Assert.Equal(processed, sent);
        }

        /// <summary>
        /// Room types 1, 2 and 8 open ChatRoomPage. Types 3 and 6 open the prompt's comments, and
        /// type 7 opens the prompt itself.
        /// </summary>
        [Theory]
        [InlineData(1, "room", "ChatRoomPage")]
        [InlineData(2, "room", "ChatRoomPage")]
        [InlineData(8, "room", "ChatRoomPage")]
        [InlineData(3, "prompt", "SeriesPromptCommentPage")]
        [InlineData(6, "prompt", "SeriesPromptCommentPage")]
        [InlineData(7, "prompt", "SeriesPromptPage")]
        [InlineData(3, "nothing", "ShowsPage")] // MainActivity routes only a tap that names both a type and an id
        public async Task ASignedInUserOpeningANotificationLandsOnThePageOfItsType(int type, string about, string page)
        {
            var me = Phone.SignedIn("tia");
            var (bob, _) = await Phone.NewUser("bob");
            int prompt = FreshPrompt();
            int room = RoomOf(bob, prompt);
            // Room types carry the room id; prompt types carry the prompt id.
            int id = about == "room" ? room : prompt;
            if (about == "nothing")
                Phone.Do($"push NotificationType={type} UserId={me.UserId} title=Hello body=Body");
            else
                Push(type, id, me);
            // A start from the notification is a new process: it knows no prompt yet.
            (CommonUtils.SelectedPromptData, CommonUtils.SwipedPromptDeatils, CommonUtils.SelectedShowData) = (null, null, null);

            // The page must also show the prompt's text (checked below), which it can only load
            // from the pushed id, because the prompt globals were cleared.
            var screen = OpenLatest();
            Assert.Contains($"== {page} ==", screen);
            if (about != "nothing")
                Assert.Contains(ServerFixture.Store.FindPrompt(prompt).Text, screen);
            Assert.Equal(type.ToString(), PhoneShell.CurrentActivity.Intent.GetStringExtra("NotificationType"));
            // Type 7 stores the prompt in SwipedPromptDeatils; the other types keep the pushed id,
            // as a string, in PromptAndRoomId.
            if (type == 7)
                Assert.Equal(prompt, CommonUtils.SwipedPromptDeatils.Id);
            else if (about != "nothing")
                Assert.Equal(id.ToString(), CommonUtils.PromptAndRoomId);
        }

        /// <summary>
        /// The ChatWarningPage StatusValue is paired with each case: 5 for not watched, 4 for full
        /// and 3 for closed. A watched episode joins the room instead.
        /// </summary>
        [Theory]
        [InlineData("watched", "ChatRoomPage", 0)]
        [InlineData("not watched", "ChatWarningPage", 5)]
        [InlineData("full", "ChatWarningPage", 4)]
        [InlineData("closed", "ChatWarningPage", 3)]
        public async Task AnInviteJoinsTheRoomOrWarnsByFriendStatus(string room, string page, int warning)
        {
            var me = Phone.SignedIn("uma");
            var (bob, _) = await Phone.NewUser("bob");
            int promptId = FreshPrompt();
            int roomId = RoomOf(bob, promptId);
            var store = ServerFixture.Store;
            var theRoom = store.FindRoom(roomId);
            var prompt = store.FindPrompt(promptId);
            // Marks the prompt's episode as watched by this user.
            if (room == "watched")
                store.Watched.Add(new Server.Watched { UserId = me.UserId, ShowId = prompt.ShowId, Season = prompt.Season, Episode = prompt.Episode });
            // Fills the room by setting its size to the current member count.
            if (room == "full")
                theRoom.RoomSize = theRoom.ActiveMembers.Count;
            // Ages the room by a day so that it counts as closed.
            if (room == "closed")
                theRoom.CreatedDate = DateTime.UtcNow.AddDays(-1);
            Push(5, roomId, me);

            Assert.Contains($"== {page} ==", OpenLatest());
            if (warning != 0)
                Assert.Equal(warning, ((ChatWarningViewModel)Phone.Page.BindingContext).StatusValue);
            else
            {
                // Joining sets the current room and adds the user to the room's members on the
                // server.
                Assert.Equal(roomId, CommonUtils.RoomId);
                Assert.Contains(theRoom.ActiveMembers, m => m.UserId == me.UserId);
            }
        }

        [Fact]
        public void AnInviteToADeletedRoomOnlyAlerts()
        {
            var me = Phone.SignedIn("val");
            // Points the invite at a room id that these tests never create.
            Push(5, 999999, me);

            var screen = OpenLatest();
            Assert.Contains(AppResource.ChatRoomHasBeenDeletedYouWereInvitedForText, screen);
            // Dismisses alerts until no "-- Alert:" marker remains, then expects ShowsPage.
            while (screen.Contains("-- Alert:"))
                screen = Phone.Do("ok"); // one from each pass of the tap (MainActivity's and App's)
            Assert.Contains("== ShowsPage ==", screen);
        }

        [Fact]
        public void ASignedOutUserOpeningANotificationLandsOnWelcomePage()
        {
            // Start clears the saved login, so the app comes up signed out.
            Phone.Start();
            Phone.Do("push NotificationType=4 PromptAndRoomId=12 UserId=1 title=Hi body=Body");

            Assert.Contains("== WelcomePage ==", OpenLatest());
            // The flag set by the tap is still true after landing on WelcomePage.
            Assert.True(CommonUtils.IsNotificationClick);
        }
    }
}

/*
 * Drives the app's screen through Phone, whose Do runs a text command and returns the screen as
 * text with numbered lines. A second user is played through OtherPhone, which calls the server's
 * REST endpoints and chat hub directly and collects what the hub pushes to it in queues.
 * ServerFixture.Start gives the in-process server's base address, and its Store is read by
 * assertions and edited under Store.Lock to set up rooms. Replies arrive asynchronously, so Wait
 * and WaitFor poll for about five seconds before the asserting line checks the outcome. Several
 * checks go through CommonUtils statics the app fills in, such as RoomId, UserDetails and
 * SwipedPromptDeatils.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIServiceGenric;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.Helper;
using Braveno.Models;
using Braveno.Utility;
using Braveno.ViewModel;
using Braveno.Views.ChatSection;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;

namespace Braveno.Tests
{
    /// <summary>
    /// Live chat rooms, reactions, invites, reports, leaving, the summaries and the Messages tab.
    /// The app's user goes through the screen; the other user in the room is a second phone's part, played through the server's REST and hub.
    /// </summary>
    public class ChatJobTests
    {
        /// <summary>A second user in the room, with its own hub connection, as another phone would be.</summary>
        sealed class OtherPhone : IAsyncDisposable
        {
            /// <summary>
            /// Created through Phone.NewUser, so it is a real account on the server.
            /// </summary>
            public UserData User;
            public HubConnection Hub;
            /// <summary>
            /// Each text message arrives as "userName|message|id". Notices sent without a sender
            /// have an empty name, so they begin with "|".
            /// </summary>
            public readonly ConcurrentQueue<string> Received = new ConcurrentQueue<string>();
            /// <summary>
            /// Each reaction broadcast arrives as [last reacting user id, total count, message id,
            /// reaction code].
            /// </summary>
            public readonly ConcurrentQueue<int[]> Reactions = new ConcurrentQueue<int[]>();
            /// <summary>
            /// Filled in by Join from the server's answer; Say sends to this room.
            /// </summary>
            public int RoomId;

            public static async Task<OtherPhone> Start(string name)
            {
                var (user, _) = await Phone.NewUser(name);
                var other = new OtherPhone { User = user };
                // The handlers are registered before StartAsync, so nothing pushed right after the
                // connection opens is missed.
                other.Hub = new HubConnectionBuilder().WithUrl(ServerFixture.Start() + "/chatHub?UserId=" + user.UserId).Build();
                other.Hub.On<string, string, string, DateTime, int, string>(AppResource.ReceiveMessageText, (message, userName, group, date, id, userId) => other.Received.Enqueue(userName + "|" + message + "|" + id));
                other.Hub.On<int, int, int, int>(AppResource.LikeLiveCounterText, (lastUserId, total, messageId, reaction) => other.Reactions.Enqueue(new[] { lastUserId, total, messageId, reaction }));
                await other.Hub.StartAsync();
                return other;
            }

            /// <summary>Right swipe on the prompt the app's user is in, then the join notice and the group, as the deck does.</summary>
            public async Task Join(int promptId)
            {
                // ShowId comes from the show the app's user has opened, so both users ask for the
                // same show's prompt.
                var request = new RightSwipeCreateChattingRoomRequest { Author = User.UserName, PromptId = promptId, UserId = User.UserId, ShowId = CommonUtils.SelectedShowData.ShowId };
                using var http = new HttpClient();
                var answer = await http.PostAsync(ServerFixture.Start() + "/" + APIHelper.APIEndRightSwipeCreateChattingRoomURL, new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json"));
                // The test later compares this room id with the app's CommonUtils.RoomId to prove
                // both users landed in the same room.
                RoomId = JsonConvert.DeserializeObject<CreateRoomResponseModel>(await answer.Content.ReadAsStringAsync()).RoomID;
                // The join notice goes out in the form these tests use for notices without a
                // sender: sender id "0", empty user name and the last argument true.
                await Hub.InvokeAsync(AppResource.SendMessageToGroupText, RoomId.ToString(), "0", User.UserName + AppResource.HasJoinedText, "", DateTime.UtcNow, true);
                await Hub.InvokeAsync(AppResource.JoinGroupText, RoomId.ToString());
            }

            /// <summary>
            /// An ordinary message carries the real user id and name, with the last argument false.
            /// </summary>
            public Task Say(string text) => Hub.InvokeAsync(AppResource.SendMessageToGroupText, RoomId.ToString(), User.UserId.ToString(), text, User.UserName, DateTime.UtcNow, false);

            public ValueTask DisposeAsync() => Hub.DisposeAsync();
        }

        /// <summary>
        /// Runs the command once, then refreshes with an empty command every 100 ms, up to 50 times
        /// (about 5 s). The last screen is returned even if the condition never held, so the
        /// caller's own assertion reports the failure.
        /// </summary>
        static string Wait(Func<string, bool> until, string command = "")
        {
            string screen = Phone.Do(command);
            for (int i = 0; i < 50 && !until(screen); i++)
            {
                Thread.Sleep(100);
                screen = Phone.Do("");
            }
            return screen;
        }

        /// <summary>Taps the first line of the screen that starts with the given text (after its number).</summary>
        static string TapLine(string start)
        {
            // Screen lines look like "3. [tap] bo | hi". The first trimmed line containing ". "
            // plus the text is chosen, and the number before its first '.' is tapped, here giving
            // "tap 3". First throws if no line matches.
            var line = Phone.Do("").Split('\n').Select(l => l.Trim()).First(l => l.Contains(". " + start));
            return Phone.Do("tap " + line.Substring(0, line.IndexOf('.')));
        }

        /// <summary>
        /// The same 5-second polling, for conditions that are checked outside the screen.
        /// </summary>
        static void WaitFor(Func<bool> until)
        {
            for (int i = 0; i < 50 && !until(); i++)
                Thread.Sleep(100);
        }

        /// <summary>The app's user opens the deck of the first featured show and right-swipes into the prompt's room.</summary>
        static UserData EnterRoom(string name)
        {
            ServerFixture.Start();
            // Rooms of earlier tests are past their time to join, so this user opens a room of their own.
            lock (ServerFixture.Store.Lock)
                ServerFixture.Store.Rooms.ForEach(r => r.CreatedDate = DateTime.UtcNow.AddHours(-2));
            var user = Phone.SignedIn(name);
            // Each step waits for the mark of the next screen before tapping: the show's poster,
            // then AllCaughtUp on the deck, then the chat button, then the room page.
            Wait(s => s.Contains("harbor-lights.jpg"));
            Wait(s => s.Contains("AllCaughtUp"), "tap harbor-lights.jpg");
            Wait(s => s.Contains("ChatButton.png"), "tap AllCaughtUp");
            Wait(s => s.Contains("== ChatRoomPage =="), "tap ChatButton.png");
            Assert.IsType<ChatRoomPage>(Phone.Page);
            return user;
        }

        /// <summary>
        /// Only meaningful while a ChatRoomPage is the current page.
        /// </summary>
        static ChatRoomPageViewModel Room => (ChatRoomPageViewModel)Phone.Page.BindingContext;

        [Fact]
        public async Task InARoomBothSeeTheJoinAndEachOthersMessagesAndBackMarksItRead()
        {
            EnterRoom("ann");
            string screen = Phone.Do("");
            Assert.Contains("Harbor Lights", screen);
            Assert.Contains("Season 2", screen);
            Assert.Contains(CommonUtils.SwipedPromptDeatils.Prompt, screen);
            Assert.Contains(AppResource.YouTheFirstOneHereWeNotifyYouWhenOthersJoinText, screen);
            Assert.Contains("You have joined", screen);

            await using var bo = await OtherPhone.Start("bo");
            await bo.Join(CommonUtils.SwipedPromptDeatils.Id);
            // The second user's right swipe on the same prompt is expected to land in the room the
            // app's user already opened.
            Assert.Equal(CommonUtils.RoomId, bo.RoomId);
            Wait(s => s.Contains(bo.User.UserName + " has joined"));

            Phone.Do("type \"Type a message\" what an ending");
            Phone.Do("tap MessageSendEnable.png");
            // Polls first and then asserts the same thing, so a timeout fails with a clear
            // message.
            WaitFor(() => bo.Received.Any(x => x.StartsWith(CommonUtils.UserDetails.UserName + "|what an ending")));
            Assert.Contains(bo.Received, x => x.StartsWith(CommonUtils.UserDetails.UserName + "|what an ending"));

            await bo.Say("right?");
            screen = Wait(s => s.Contains("right?"));
            // Room messages render as "name | text | ...".
            Assert.Contains(bo.User.UserName + " | right? | ", screen);

            // Going back out of the room is expected to mark every message read: the member's
            // LastReadMessageId must reach the room's highest message id.
            Phone.Do("tap BackArrow");
            var member = ServerFixture.Store.FindRoom(bo.RoomId).Members.First(m => m.UserId == CommonUtils.UserDetails.UserId);
            WaitFor(() => member.LastReadMessageId == ServerFixture.Store.Messages.Where(m => m.RoomId == bo.RoomId).Max(m => m.Id));
            Assert.Equal(ServerFixture.Store.Messages.Where(m => m.RoomId == bo.RoomId).Max(m => m.Id), member.LastReadMessageId);
        }

        [Fact]
        public async Task AReactionShowsOnBothSidesAndTheSameReactionAgainRemovesIt()
        {
            EnterRoom("cy");
            await using var bo = await OtherPhone.Start("dee");
            await bo.Join(CommonUtils.SwipedPromptDeatils.Id);
            await bo.Say("love this show");
            Wait(s => s.Contains("love this show"));
            // The message just said by the other user is the last one in the room's list.
            var message = Room.MessagesList.Last();

            // Tapping the other user's message opens the reaction choices.
            TapLine("[tap] " + bo.User.UserName + " | love this show");
            Phone.Do("tap OwnLeftHeartReaction.png");
            WaitFor(() => message.IsOtherUserMessageOldReactionImage != null && bo.Reactions.Any());
            Assert.Equal((int)ReactionTypes.LoveIcon, message.UserLike);
            Assert.Equal(AppResource.OwnRightHeartReactionText, message.IsOtherUserMessageOldReactionImage);
            Assert.True(message.IsOtherUserMessageOldReaction);
            // One broadcast is expected to reach the other user with the app's user as last
            // reactor, total 1, this message and code 3, and the server's store keeps the same
            // code under the app's user.
            Assert.Contains(bo.Reactions, r => r[0] == CommonUtils.UserDetails.UserId && r[1] == 1 && r[2] == message.MessageId && r[3] == 3);
            Assert.Equal(3, ServerFixture.Store.Messages.First(m => m.Id == message.MessageId).Reactions[CommonUtils.UserDetails.UserId]);

            // Choosing the same reaction again is expected to clear it. UserLike returns to 0, the
            // store's entry is removed, and a second broadcast reaches the other user.
            TapLine("[tap] " + bo.User.UserName + " | love this show");
            Phone.Do("tap OwnLeftHeartReaction.png");
            WaitFor(() => !message.IsOtherUserMessageOldReaction && bo.Reactions.Count == 2);
            Assert.Equal(0, message.UserLike);
            Assert.Empty(ServerFixture.Store.Messages.First(m => m.Id == message.MessageId).Reactions);
        }

        /// <summary>
        /// Makes the two users friends straight through the server, without the app, so the friend
        /// shows up in the invite list; the response is not checked.
        /// </summary>
        static async Task BeFriends(UserData me, UserData friend)
        {
            using var http = new HttpClient();
            var body = new AddFriendRequest { RequestUserId = me.UserId, RequestUserName = me.UserName, ReceivedUserId = friend.UserId, ReceivedUserName = friend.UserName };
            await http.PostAsync(ServerFixture.Start() + "/" + APIHelper.APIEndPointAddFriendURL, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));
        }

        /// <summary>
        /// "free" expects the invite to be sent and stored. "in the room" has the friend join on
        /// their own while the list is open, which leads to the warning page. "full" shrinks the
        /// room to size 1 so that the app's user alone fills it.
        /// </summary>
        [Theory]
        [InlineData("free", "Invitation sent")]
        [InlineData("in the room", "== ChatWarningPage ==")]
        [InlineData("full", "The chat you are in is full.")]
        public async Task InvitingAFriendFromTheRoomSendsTheInviteOrLeadsToTheWarning(string room, string shown)
        {
            var me = EnterRoom("eve");
            await using var friend = await OtherPhone.Start("fay");
            await BeFriends(me, friend.User);
            if (room == "full")
                lock (ServerFixture.Store.Lock)
                    ServerFixture.Store.FindRoom(CommonUtils.RoomId).RoomSize = 1;

            Phone.Do("tap MenuIcon");
            string screen = Wait(s => s.Contains(friend.User.UserName), "tap Invite friends");
            Assert.Contains("Search friends", screen, StringComparison.OrdinalIgnoreCase);
            // Ticked in the list, found by a search and unticked there: nobody is left to invite.
            Phone.Do("tap " + friend.User.UserName);
            Assert.Contains(friend.User.UserName, Phone.Do("type \"Search\" " + friend.User.UserName.Substring(0, 3)));
            Phone.Do("tap " + friend.User.UserName);
            // Ticked in the list and then unticked after the search, the friend is no longer
            // chosen, so the invite button must be disabled.
            Assert.False(Room.IsFriendButttonEnable);
            // Ticked again so the Invite tap has someone to invite.
            Phone.Do("tap " + friend.User.UserName);
            // The friend may get into the room on their own while the list is open.
            if (room == "in the room")
                await friend.Join(CommonUtils.SwipedPromptDeatils.Id);
            screen = Wait(s => s.Contains(shown), "tap Invite");
            Assert.Contains(shown, screen);
            // Only the "free" case is expected to leave an invite for this room and friend in the
            // server's store.
            Assert.Equal(room == "free", ServerFixture.Store.Invites.Any(x => x.RoomId == CommonUtils.RoomId && x.ReceiverUserId == friend.User.UserId));
        }

        [Fact]
        public async Task ReportingAMessageAndTheChatPutsBothReportsOnTheServer()
        {
            EnterRoom("gus");
            await using var bo = await OtherPhone.Start("hal");
            await bo.Join(CommonUtils.SwipedPromptDeatils.Id);
            await bo.Say("spoilers ahead");
            Wait(s => s.Contains("spoilers ahead"));
            var message = Room.MessagesList.Last();

            TapLine("[tap] " + bo.User.UserName + " | spoilers ahead");
            Phone.Do("tap Report message");
            // Reporting a message first asks for confirmation; "tap Report" answers it.
            Assert.Contains("Are you sure you want to report this message?", Phone.Do(""));
            Phone.Do("tap Report");
            Phone.Do("tap MenuIcon");
            Phone.Do("tap Report chat");
            Phone.Do("tap Report");
            // Two reports are expected for this room: one for the message and one for the chat.
            WaitFor(() => ServerFixture.Store.Reports.Count(r => r.RoomId == CommonUtils.RoomId) == 2);
            var reports = ServerFixture.Store.Reports.Where(r => r.RoomId == CommonUtils.RoomId).ToList();
            Assert.Contains(reports, r => r.MessageId == message.MessageId && r.Message == "spoilers ahead" && r.ReportBy == CommonUtils.UserDetails.UserId);
            // The chat report carries message id 0 because it names no message.
            Assert.Contains(reports, r => r.MessageId == 0 && r.ReportBy == CommonUtils.UserDetails.UserId);
        }

        [Fact]
        public async Task LeavingShowsTheOthersTheLeftNoticeAndTheSummaryLeadsToAddFriendAndReportUser()
        {
            var me = EnterRoom("ivy");
            await using var bo = await OtherPhone.Start("jo");
            await bo.Join(CommonUtils.SwipedPromptDeatils.Id);
            Phone.Do("type \"Type a message\" bye all");
            Phone.Do("tap MessageSendEnable.png");
            Phone.Do("tap MenuIcon");
            Phone.Do("tap Leave chat");
            string screen = Wait(s => s.Contains("== LeavePostChatSummaryPage ==") && s.Contains(bo.User.UserName), "tap Yes, leave");
            // Spaces are stripped so the check does not depend on how the summary spaces its "You
            // read 1 Messages" text; the one message is "bye all".
            Assert.Contains("Youread1Messages", screen.Replace(" ", ""));
            WaitFor(() => bo.Received.Any(x => x.Contains(AppResource.YouAreTheLastOneHereText)));
            // The left notice and the last-one notice come without a sender, so in the other
            // user's queue they start with "|".
            Assert.Contains(bo.Received, x => x.StartsWith("|" + me.UserName + " " + AppResource.hasLefttext));
            Assert.Contains(bo.Received, x => x.StartsWith("|" + AppResource.YouAreTheLastOneHereText));
            // The server must no longer count the app's user as an active member of the room.
            Assert.DoesNotContain(ServerFixture.Store.FindRoom(bo.RoomId).ActiveMembers, m => m.UserId == me.UserId);

            // Tapping the other user on the summary offers both add friend and report user.
            TapLine("[tap] " + bo.User.UserName);
            screen = Phone.Do("");
            Assert.Contains(AppResource.AddFriendText, screen);
            Assert.Contains(AppResource.ReportUserText, screen);
            Phone.Do("tap " + AppResource.ReportUserText);
            Phone.Do("tap ReportUserButtons");
            WaitFor(() => ServerFixture.Store.Reports.Any(r => r.ReportedUserId == bo.User.UserId));
            Assert.Contains(ServerFixture.Store.Reports, r => r.ReportedUserId == bo.User.UserId && r.ReportBy == me.UserId);

            TapLine("[tap] " + bo.User.UserName);
            // Add friend from the summary opens the other user's profile.
            Assert.Contains("== OtherUserProfilePage ==", Wait(s => s.Contains("OtherUserProfilePage"), "tap " + AppResource.AddFriendText));
            Phone.Do("back");
            Assert.Contains("== SeriesPromptPage ==", Wait(s => s.Contains("SeriesPromptPage"), "tap Explore more prompts"));
        }

        [Fact]
        public async Task TheMessagesTabListsTheChatOpensItAndLeavesIt()
        {
            // A brand-new user first sees the Messages tab with no chats.
            Phone.SignedIn("kim");
            Wait(s => s.Contains("MESSAGE"));
            Wait(s => s.Contains("== ChatSummeryPage =="), "tap MESSAGE");
            Assert.Contains(AppResource.NoMessagesText, Wait(s => s.Contains(AppResource.NoMessagesText)));

            // EnterRoom signs in a different user, "lee", for the rest of the test.
            var me = EnterRoom("lee");
            await using var bo = await OtherPhone.Start("max");
            await bo.Join(CommonUtils.SwipedPromptDeatils.Id);
            await bo.Say("are you there?");
            Wait(s => s.Contains("are you there?"));
            // Leaving by the back arrow keeps the app's user in the room, so the next message is
            // unread. Restart then reloads the tab from the server.
            Phone.Do("tap BackArrow");
            await bo.Say("hello?");
            Phone.Restart();
            Wait(s => s.Contains("MESSAGE"));
            Wait(s => s.Contains("== ChatSummeryPage =="), "tap MESSAGE");
            // The row is expected to show the last message followed by 1, the one message that
            // arrived after the back tap.
            string screen = Wait(s => s.Contains("hello? | 1"));
            Assert.Contains("Harbor Lights", screen);

            // Opening the chat from the tab is expected to bring back the whole history, not just
            // the last message.
            TapLine("[tap] " + CommonUtils.SwipedPromptDeatils.Prompt);
            screen = Wait(s => s.Contains("== ChatRoomPage ==") && s.Contains("hello?"));
            Assert.Contains(bo.User.UserName + " | are you there?", screen);
            // Back on the tab the chat row shows a trash icon, which asks for confirmation before
            // leaving.
            Assert.Contains("TrashIcon", Wait(s => s.Contains("TrashIcon"), "tap BackArrow"));
            Assert.Contains(AppResource.AreYouSureYouWantToLeaveTheChatText, Phone.Do("tap TrashIcon"));
            Phone.Do("tap YesLeaveButtonIcon");
            // Confirming must remove the user from the room's active members on the server, and
            // the tab must show no chats again.
            WaitFor(() => !ServerFixture.Store.FindRoom(bo.RoomId).ActiveMembers.Any(m => m.UserId == me.UserId));
            Assert.DoesNotContain(ServerFixture.Store.FindRoom(bo.RoomId).ActiveMembers, m => m.UserId == me.UserId);
            Assert.Contains(AppResource.NoMessagesText, Wait(s => s.Contains(AppResource.NoMessagesText)));
        }

        /// <summary>
        /// The image name is expected to be built from who gave the last reaction (Own or Other),
        /// the reaction and the count. Count 1 has no suffix, 2 adds Double, and 3 or 7 add Triple.
        /// Count 0 gives no image and hides it.
        /// </summary>
        [Theory]
        [InlineData(ReactionTypes.OkIcon, true, 1, "OwnRightLikeReaction.png")]
        [InlineData(ReactionTypes.ThumbDownIcon, false, 2, "OtherRightThumbDownDoubleReaction.png")]
        [InlineData(ReactionTypes.LoveIcon, true, 7, "OwnRightHeartTripleReaction.png")]
        [InlineData(ReactionTypes.QuestionMarkIcon, false, 1, "OtherRightQuestionMarkReaction.png")]
        [InlineData(ReactionTypes.CryingFaceIcon, true, 3, "OwnRightCryingFaceTripleReaction.png")]
        [InlineData(ReactionTypes.CryingFaceIcon, true, 0, null)]
        public void TheReactionImageFollowsTheReactionWhoGaveItLastAndHowMany(ReactionTypes reaction, bool mine, int count, string image)
        {
            Phone.SignedIn("nia");
            // These statics are set before the view model is built on the main thread, which keeps
            // the test off the deck.
            CommonUtils.SwipedPromptDeatils = new PromptsModel { Prompt = "p", EpisodeName = "e", PromptType = "Question" };
            CommonUtils.SelectedShowData = new SearchData();
            var vm = Xamarin.Forms.Forms.RunOnMainThread(() => new ChatRoomPageViewModel());
            // Any user id other than the app's own, here one higher, counts as another user's
            // reaction.
            var message = new MessageModel { LastMessageReaction = (int)reaction, TotalReactionCount = count, LastReactionUserId = mine ? CommonUtils.UserDetails.UserId : CommonUtils.UserDetails.UserId + 1 };
            vm.GetOtherMessageData(message);
            Assert.Equal(image, message.IsOtherUserMessageSecondOldReactionImage);
            Assert.Equal(image != null, message.IsOtherUserMessageSecondOldReaction);
            var own = new MessageModel { LastMessageReaction = (int)reaction, TotalReactionCount = count, LastReactionUserId = message.LastReactionUserId };
            vm.GetOwnMessageData(own);
            // On own messages the image is expected to be the same name with Right turned into
            // Left.
            Assert.Equal(image?.Replace("Right", "Left"), own.IsOwnMessageSecondOldReactionImage);
        }

        [Fact]
        public async Task NoticesWithoutASenderShowInTheStyleTheirTextNames()
        {
            var me = EnterRoom("oli");
            await using var bo = await OtherPhone.Start("pat");
            await bo.Join(CommonUtils.SwipedPromptDeatils.Id);
            // Every notice goes out in the senderless form. The app is expected to pick its style
            // from the text alone, and unknown text still counts as a system message.
            foreach (var notice in new[] { me.UserName + AppResource.HasJoinedText, "pat " + AppResource.hasLefttext, AppResource.YouAreTheLastOneHereText, AppResource.SorryNoOneElseJoinedInTimeText, "something else" })
                await bo.Hub.InvokeAsync(AppResource.SendMessageToGroupText, bo.RoomId.ToString(), "0", notice, "", DateTime.UtcNow, true);
            WaitFor(() => Room.MessagesList.Any(m => m.Message == "something else"));
            MessageModel Notice(string text) => Room.MessagesList.Last(m => m.Message == text);
            // The app's user's own join notice is expected to be shown as "You have joined".
            Assert.True(Notice("You have joined").IsJoinLeftMessageVisible);
            Assert.True(Notice("pat " + AppResource.hasLefttext).IsJoinLeftMessageVisible);
            Assert.True(Notice(AppResource.YouAreTheLastOneHereText).IsLastOneMessageVisible);
            Assert.True(Notice(AppResource.SorryNoOneElseJoinedInTimeText).IsSorryNoOneJoinVisible);
            var other = Notice("something else");
            Assert.True(other.IsSystemMessage);
            Assert.False(other.IsJoinLeftMessageVisible || other.IsLastOneMessageVisible || other.IsSorryNoOneJoinVisible);
            // Once another user has joined, the first-one-here notice is expected to be hidden.
            Assert.False(Room.MessagesList.First(m => m.Message == AppResource.YouTheFirstOneHereWeNotifyYouWhenOthersJoinText).IsFirtJoinMessageVisible);
        }

        /// <summary>
        /// Codes 1 to 5 each expect their own text. The loop then checks that none of the other
        /// four warning texts appears on the same screen.
        /// </summary>
        [Theory]
        [InlineData(1, "The time to join the chat you are in has expired.")]
        [InlineData(2, "The chat you are in is full.")]
        [InlineData(3, "The time to join the chat your friend is in has expired.")]
        [InlineData(4, "The chat your friend is in full.")]
        [InlineData(5, "Spoiler")]
        public void EachWarningCodeShowsItsOwnWarning(int code, string text)
        {
            Phone.SignedIn("quin");
            Wait(s => s.Contains("== ShowsPage =="));
            CommonUtils.SwipedPromptDeatils = new PromptsModel { Prompt = "p", ShowName = "Harbor Lights", Season = 2, Episode = 3 };
            CommonUtils.SelectedShowData = new SearchData { ShowName = "Harbor Lights" };
            // Pushes the warning page directly on the main thread, skipping the flow that would
            // normally lead to it.
            Xamarin.Forms.Forms.RunOnMainThread(() => { Application.Current.MainPage.Navigation.PushAsync(new ChatWarningPage(code)); });
            string screen = Phone.Do("");
            Assert.Contains("== ChatWarningPage ==", screen);
            Assert.Contains(text, screen, StringComparison.OrdinalIgnoreCase);
            foreach (var others in new[] { "you are in is full", "your friend is in full", "you are in has expired", "your friend is in has expired" }.Where(x => !text.Contains(x)))
                Assert.DoesNotContain(others, screen);
        }

        [Fact]
        public void FromTheFriendsFullChatWarningANewChatForThePromptOpens()
        {
            var me = EnterRoom("ray");
            var prompt = CommonUtils.SwipedPromptDeatils;
            // Code 4 is the warning for a friend's full chat.
            Xamarin.Forms.Forms.RunOnMainThread(() => { Application.Current.MainPage.Navigation.PushAsync(new ChatWarningPage(4)); });
            // Every room is aged two hours so the button has to open a new room rather than join
            // an old one.
            lock (ServerFixture.Store.Lock)
                ServerFixture.Store.Rooms.ForEach(r => r.CreatedDate = DateTime.UtcNow.AddHours(-2));
            Wait(s => s.Contains("Start a new chat for this prompt."));
            string screen = Wait(s => s.Contains("== ChatRoomPage =="), "tap Start a new chat for this prompt.");
            Assert.Contains("== ChatRoomPage ==", screen);
            // The new room is expected to be for the same prompt the app's user came from.
            Assert.Contains(prompt.Prompt, screen);
        }
    }
}

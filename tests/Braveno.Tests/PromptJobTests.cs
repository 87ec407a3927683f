/*
 * Drives the app through Phone's text commands (tap, type, swipe, ok, back) against the server
 * that ServerFixture runs, and checks both the rendered screen text and the server's Store.
 * OpenDeck walks from the home page through the show, season and episode pickers; Wait polls the
 * screen until a predicate holds; Prompt finds a prompt in the Store; OtherPhone makes a second
 * user with its own SignalR connection so that live events come from outside the app. The Store is
 * static and shared by every test, so a test that removes seeded data puts it back in a finally
 * block. Each test signs a user in before it navigates.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Braveno.Helper;
using Braveno.Utility;
using Microsoft.AspNetCore.SignalR.Client;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Braveno.Tests
{
    /// <summary>
    /// Home and tab bar, choosing an episode, the prompt deck, comments and creating a prompt, from the launcher's
    /// signed-in start. A second user is another phone, played through its own hub connection.
    /// </summary>
    public class PromptJobTests
    {
        /// <summary>
        /// Default episode for OpenDeck; the season picker lists it as Season 1, Episode 3.
        /// </summary>
        const string Episode3 = "Low Tide";

        /// <summary>Home → Harbor Lights → not finished → the season → the episode: that episode's deck.</summary>
        static string OpenDeck(string season = "Season 1", string episode = Episode3)
        {
            // Waiting for the server's rows first means the poster tap below finds its image
            // instead of an empty list.
            Home();
            Phone.Do("tap harbor-lights.jpg");
            Phone.Do("tap HaveNotFinished");
            Phone.Do("tap \"" + season + "\"");
            // The screen after the last tap is the deck as first shown, which callers assert on.
            return Phone.Do("tap \"" + episode + "\"");
        }

        /// <summary>The home page once its rows have come from the server.</summary>
        static string Home() => Wait(s => s.Contains("[item] Desert Law"));

        /// <summary>
        /// Only show 1's prompts are searched, by prefix; the null check keeps StartsWith from
        /// throwing on a prompt without text, and First throws if none match, for example while a
        /// test has removed that prompt.
        /// </summary>
        static Server.Prompt Prompt(string startsWith) => ServerFixture.Store.Prompts.First(p => p.ShowId == 1 && p.Text != null && p.Text.StartsWith(startsWith));

        /// <summary>
        /// Sends the command once, then re-reads with an empty command up to 150 times, 100 ms
        /// apart (about 15 seconds). The last screen is returned even if the predicate never held,
        /// so the caller's assertion fails and shows that screen.
        /// </summary>
        static string Wait(Func<string, bool> until, string command = "")
        {
            string screen = Phone.Do(command);
            // The predicate is checked before any sleep, so a screen that is already ready returns
            // with no delay.
            for (int i = 0; i < 150 && !until(screen); i++)
            {
                Thread.Sleep(100);
                screen = Phone.Do("");
            }
            return screen;
        }

        /// <summary>The number of the last screen line that shows this text.</summary>
        static int LastLine(string screen, string text) =>
            screen.Split('\n').Select(l => l.Trim().Split(". ", 2)).Where(p => p.Length == 2 && p[1] == text).Select(p => int.Parse(p[0])).Last();

        /// <summary>Taps the image button that shows this picture (the poster or icon of a list item).</summary>
        static string TapButton(string image)
        {
            // Each rendered line reads "N. text"; splitting at the first ". " gives the number and
            // the text, and the number of the first image button ending in this picture is what
            // tap takes. First throws when no such button is on screen.
            var line = ConsoleScreen.Render().Split('\n').Select(l => l.Trim().Split(". ", 2)).First(p => p.Length == 2 && p[1].StartsWith("[image button]") && p[1].EndsWith(image))[0];
            return Phone.Do("tap " + line);
        }

        /// <summary>
        /// The new user's id goes into the hub URL's query string so the server can tell this
        /// connection apart; the caller owns the hub and disposes it with await using.
        /// </summary>
        static async Task<(int UserId, HubConnection Hub)> OtherPhone(string name)
        {
            var (user, _) = await Phone.NewUser(name);
            // Start reuses the running server if there is one and returns its base URL.
            var hub = new HubConnectionBuilder().WithUrl(ServerFixture.Start() + "/chatHub?UserId=" + user.UserId).Build();
            await hub.StartAsync();
            return (user.UserId, hub);
        }

        [Fact]
        public void HomeShowsTheServersRowsAndTheTabBarSwitchesPages()
        {
            var me = Phone.SignedIn("hana");
            // The watch list entry (user, show 2) goes straight into the Store; the restart makes
            // the app fetch the home page again so the row includes it.
            ServerFixture.Store.WatchList.Add((me.UserId, 2));
            Phone.Restart();
            // The Keep bantering row, between its title and the staff picks' title.
            static string Keep(string s) => s.IndexOf(AppResource.KeepBanteringText) < 0 || s.IndexOf(AppResource.BravenoStaffPicksText) < s.IndexOf(AppResource.KeepBanteringText) ? "" :
                s.Substring(s.IndexOf(AppResource.KeepBanteringText), s.IndexOf(AppResource.BravenoStaffPicksText) - s.IndexOf(AppResource.KeepBanteringText));
            // Keep yields "" while either title is missing or out of order, so the wait goes on
            // until both rows have loaded and the watched poster sits between them.
            var home = Wait(s => s.Contains("[item] Desert Law") && Keep(s).Contains("posters/quiet-orbit.jpg"));
            Assert.Contains("[item *] Harbor Lights | Netflix", home);
            Assert.Contains("posters/night-shift-vet.jpg", home);
            Assert.Contains("[item] Desert Law | Prime Video", home);
            // Show 2's poster must fall inside the Keep bantering slice, not just anywhere on the
            // page.
            Assert.Contains(ServerFixture.Store.FindShow(2).PosterPath, Keep(home));
            Assert.Contains("== ChatSummeryPage ==", Phone.Do("tap MESSAGE"));
            Assert.Contains("== FriendPage ==", Phone.Do("tap FRIEND"));
            Assert.Contains("== ProfilePage ==", Phone.Do("tap PROFILE"));
            // Closed on the profile tab, the app starts again on HOME, and PROFILE opens from the first tap.
            Phone.Restart();
            Wait(s => s.Contains("[item] Desert Law"));
            Assert.Contains("== ProfilePage ==", Phone.Do("tap PROFILE"));
            Assert.Contains("== ShowsPage ==", Phone.Do("tap HOME"));
            // With no user name saved, the tab bar still switches pages.
            CommonUtils.SavePrefrences(AppResource.UserNameText, "");
            Phone.Restart();
            Wait(s => s.Contains("[item] Desert Law"));
            Assert.Contains("== FriendPage ==", Phone.Do("tap FRIEND"));
        }

        [Fact]
        public void ChoosingAnEpisodeRecordsItAndOpensItsDeck()
        {
            var me = Phone.SignedIn("ivo");
            Home();
            var watched = Phone.Do("tap harbor-lights.jpg");
            Assert.Contains("Harbor Lights", watched);
            Assert.Contains("2 " + AppResource.SeasonsText, watched);
            var seasons = Phone.Do("tap HaveNotFinished");
            Assert.Contains("[item] Season 2", seasons);
            Assert.Contains("[item] Episode 3 | Low Tide", Phone.Do("tap \"Season 1\""));
            var deck = Phone.Do("tap \"Low Tide\"");
            Assert.Equal("SeriesPromptPage", Phone.Page.GetType().Name);
            Assert.Contains("Season 1 Episode 3 \"Low Tide\"", deck);
            // Choosing the episode is recorded on the server as show 1, season 1, episode 3 for
            // this user.
            Assert.Contains(ServerFixture.Store.Watched, w => w.UserId == me.UserId && w.ShowId == 1 && w.Season == 1 && w.Episode == 3);
        }

        [Fact]
        public void AllCaughtUpOpensTheLatestEpisodesDeck()
        {
            var me = Phone.SignedIn("jun");
            Home();
            Phone.Do("tap harbor-lights.jpg");
            // AllCaughtUp skips the season picker and lands on the latest episode, season 2
            // episode 3.
            var deck = Phone.Do("tap AllCaughtUp");
            Assert.Contains("Season 2 Episode 3 \"Lantern\"", deck);
            Assert.Contains(ServerFixture.Store.Watched, w => w.UserId == me.UserId && w.ShowId == 1 && w.Season == 2 && w.Episode == 3);
        }

        [Fact]
        public async Task TheDeckMovesBetweenPromptsAndLikesShowLiveForBothUsers()
        {
            var me = Phone.SignedIn("kai");
            var (otherId, hub) = await OtherPhone("lea");
            // Disposing the hub at the end of the test also runs when an assertion fails.
            await using var _ = hub;
            var deck = OpenDeck();
            var first = Prompt("What did you make of the ending of \"Low Tide\"");
            Assert.Contains("[item *] Braveno | What did you make", deck);
            Assert.Contains("[item *] Braveno | After \"Low Tide\"", Phone.Do("tap RightArrow"));
            Assert.Contains("[item *] Braveno | What did you make", Phone.Do("tap LeftArrow"));
            // A left swipe pages forward like RightArrow; the LeftArrow after it returns to the
            // first prompt, which the like below must hit.
            Assert.Contains("[item *] Braveno | After \"Low Tide\"", Phone.Do("swipe \"What did you make\" left"));
            Phone.Do("tap LeftArrow");

            // The empty heart (DislikeHeart) is the like button; once the count reads 1 the icon
            // has turned into LikeHeart.
            var liked = Wait(s => s.Contains("1 Like"), "tap DislikeHeart.png");
            Assert.Contains("[tap] LikeHeart.png", liked);
            Assert.Contains(me.UserId, first.LikerIds);
            // This like comes from the other user through the hub, not through the app, so a count
            // of 2 on this phone proves the live update arrived.
            await hub.InvokeAsync(AppResource.PromptLikedText, first.Id, otherId, true, 1, 3, 1);
            Assert.Contains("2" + AppResource.LikesText, Wait(s => s.Contains("2" + AppResource.LikesText)));
        }

        [Fact]
        public void ASponsoredPromptSharesTheInviteAndOpensItsLink()
        {
            Phone.SignedIn("mia");
            OpenDeck();
            Phone.Do("tap \"Invite your friends\"");
            Assert.Equal(AppResource.InvitationText, Xamarin.Essentials.Share.LastRequest?.Text);
            Phone.Do("tap \"Read the review\"");
            Assert.Equal("https://reviews.example/harbor-lights/low-tide", Xamarin.Essentials.Browser.LastUri);
        }

        [Fact]
        public void ARightSwipeOnAPromptOpensItsLiveRoom()
        {
            var me = Phone.SignedIn("ned");
            OpenDeck();
            Phone.Do("tap RightArrow");
            // The room is made by a server round trip, so the test waits for the chat page instead
            // of reading the screen right after the swipe.
            var screen = Wait(s => s.Contains("== ChatRoomPage =="), "swipe \"After\" right");
            Assert.Contains("== ChatRoomPage ==", screen);
            var prompt = Prompt("After \"Low Tide\"");
            // The server now has a room for the second prompt with this user as an active member.
            Assert.Contains(ServerFixture.Store.Rooms, r => r.PromptId == prompt.Id && r.ActiveMembers.Any(m => m.UserId == me.UserId));
        }

        /// <summary>The room status: a refused room stays on the deck with the server's message; a room already made is entered without a new one.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheChatButtonFollowsTheRoomStatus(bool promptGone)
        {
            var me = Phone.SignedIn("ora");
            OpenDeck();
            if (promptGone)
            {
                var prompt = Prompt("What did you make of the ending of \"Low Tide\"");
                // Removed after the deck has loaded, so the card still shows while the server no
                // longer knows the prompt.
                ServerFixture.Store.Prompts.Remove(prompt);
                try
                {
                    var screen = Wait(s => s.Contains("That prompt is no longer available"), "tap ChatButton.png");
                    Assert.Contains("That prompt is no longer available", screen);
                    // No room was made, so the button still asks for one.
                    Assert.DoesNotContain("GoLiveChatButton.png", Phone.Do("ok"));
                    Assert.Equal("SeriesPromptPage", Phone.Page.GetType().Name);
                }
                finally
                {
                    // Put back whatever the assertions did, so other tests that look this prompt
                    // up with Prompt still find it.
                    ServerFixture.Store.Prompts.Add(prompt);
                }
            }
            else
            {
                Wait(s => s.Contains("== ChatRoomPage =="), "tap ChatButton.png");
                // Counting rooms after the first entry lets the second entry, after a restart,
                // prove that no new room was made.
                int rooms = ServerFixture.Store.Rooms.Count;
                Phone.Restart();
                var deck = OpenDeck();
                Assert.Contains("GoLiveChatButton.png", deck);
                Assert.Contains("== ChatRoomPage ==", Wait(s => s.Contains("== ChatRoomPage =="), "tap GoLiveChatButton.png"));
                Assert.Equal(rooms, ServerFixture.Store.Rooms.Count);
            }
        }

        /// <summary>Paging of the deck: nothing before the first prompt; the last card is the create card, with the episode as its caption.</summary>
        [Fact]
        public void TheDeckStopsAtItsFirstPromptAndEndsOnTheCreateCard()
        {
            Phone.SignedIn("pia");
            OpenDeck();
            // LeftArrow on the first card stays on that card.
            Assert.Contains("[item *] Braveno | What did you make", Phone.Do("tap LeftArrow"));
            string screen = null;
            // Five forward taps from the first prompt reach the create card at the end of this
            // deck.
            for (int i = 0; i < 5; i++)
                screen = Phone.Do("tap RightArrow");
            Assert.Contains("[item *] " + AppResource.CreatePromptText, screen);
            Assert.Contains(AppResource.SeasonText + "1 " + AppResource.Episodetext + "3", screen);
            // The create card carries no chat button.
            Assert.DoesNotContain("ChatButton.png", screen);
        }

        [Fact]
        public async Task CommentsListAddLikeAndOpenTheCommentersProfile()
        {
            var me = Phone.SignedIn("quin");
            var (otherId, hub) = await OtherPhone("rex");
            await using var _ = hub;
            OpenDeck();
            var prompt = Prompt("After \"Low Tide\"");
            Phone.Do("tap RightArrow");
            Assert.Contains("== SeriesPromptCommentPage ==", Phone.Do("tap \"" + AppResource.LeaveaCommentText + "\""));
            Phone.Do("type \"Add a comment\" the keeper knows more than he says");
            // The predicate checks the Store rather than the screen, so the wait ends once the
            // server has saved the comment.
            var screen = Wait(s => ServerFixture.Store.Comments.Any(c => c.PromptId == prompt.Id && c.UserId == me.UserId), "tap MessageSendEnable.png");
            Assert.Contains(me.UserName + " | • | now | the keeper knows more than he says", screen);
            // Single also asserts that exactly one such comment was stored; its Id is needed for
            // the like sent below.
            var mine = ServerFixture.Store.Comments.Single(c => c.PromptId == prompt.Id && c.UserId == me.UserId && c.Text == "the keeper knows more than he says");
            // Tapping one's own name leaves the comment page open.
            Assert.Contains("== SeriesPromptCommentPage ==", Phone.Do("tap \"" + me.UserName + "\""));

            // The other phone sends a comment through the hub with the prompt id as a string and
            // "rex" plus its id as the display name.
            await hub.InvokeAsync(AppResource.SendCommentText, prompt.Id.ToString(), "the lighthouse is haunted", "rex" + otherId, 1);
            Wait(s => s.Contains("the lighthouse is haunted"));
            // The other user likes this user's comment through the hub; the count 1 shows up live.
            await hub.InvokeAsync(AppResource.CommentLikedText, prompt.Id, otherId, true, 1, 3, 1, mine.Id);
            Assert.Contains(me.UserName + " | • | now | 1 | the keeper", Wait(s => s.Contains(" | 1 | the keeper")));

            // This user's own like on the same comment takes the count to 2.
            var liked = Wait(s => s.Contains(" | 2 | the keeper"), "tap DislikeHeart.png");
            Assert.Contains(" | 2 | the keeper", liked);
            // A live comment names no author id, so tapping it opens nothing; loaded again, it opens its author's profile.
            Assert.Contains("== SeriesPromptCommentPage ==", Phone.Do("tap \"rex" + otherId + "\""));
            Phone.Do("back");
            // Reopening the comments loads them from the server, which gives the live comment its
            // author id.
            Wait(s => s.Contains("the lighthouse is haunted"), "tap \"View 2 comments\"");
            Assert.Contains("== OtherUserProfilePage ==", Wait(s => s.Contains("== OtherUserProfilePage =="), "tap \"rex" + otherId + "\""));
            // Opening the profile also sets CommonUtils.OtherUserId to the comment's author.
            Assert.Equal(otherId, CommonUtils.OtherUserId);
        }

        /// <summary>Flagged text is refused with the code's message and sent nowhere: a comment, and a prompt being written.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FlaggedTextIsRefused(bool comment)
        {
            var me = Phone.SignedIn("sol");
            OpenDeck();
            // Both counts are compared at the end to show that neither a comment nor a prompt
            // reached the server.
            int comments = ServerFixture.Store.Comments.Count, prompts = ServerFixture.Store.Prompts.Count;
            string screen;
            if (comment)
            {
                Phone.Do("tap \"" + AppResource.LeaveaCommentText + "\"");
                Phone.Do("type \"Add a comment\" what an idiot that keeper is");
                screen = Phone.Do("tap MessageSendEnable.png");
            }
            else
            {
                // One tap plus four more reach the create card, as in the paging test.
                var deck = Phone.Do("tap RightArrow");
                for (int i = 0; i < 4; i++)
                    deck = Phone.Do("tap RightArrow");
                // The last line showing the create-prompt tap target is used, since that text also
                // appears elsewhere on the deck.
                Assert.Contains("== SelectPromptTypeToCreatePromptPage ==", Phone.Do("tap " + LastLine(deck, "[tap] " + AppResource.CreatePromptText)));
                TapButton("Question.png");
                screen = Phone.Do("type \"Write your prompt here\" Is the keeper the most stupid character in the show?");
                // The create button stays disabled while the flagged text is in the box.
                Assert.DoesNotContain("CreatePromptEnableButton", screen);
            }
            Assert.Contains(AppResource.ProfanityNotAllowedPleaseTryChangingTheTextText, screen);
            Assert.Equal(comments, ServerFixture.Store.Comments.Count);
            Assert.Equal(prompts, ServerFixture.Store.Prompts.Count);
        }

        [Fact]
        public void ANewPromptIsCreatedAndShowsInItsEpisodesDeck()
        {
            var me = Phone.SignedIn("tom");
            OpenDeck();
            // Tapping the create-prompt text on the deck opens the show picker, unlike the create
            // card, which opens the prompt type picker.
            Assert.Contains("== SelectShowToCreatePromptPage ==", Phone.Do("tap \"" + AppResource.CreatePromptText + "\""));
            Assert.Contains("harbor-lights.jpg", Phone.Do("type \"Search TV shows\" harb"));
            // A search with no match leaves no poster in the list.
            Assert.DoesNotContain("harbor-lights.jpg", Phone.Do("type \"Search TV shows\" zzz"));
            // Searching again brings the poster back so TapButton can find it.
            Phone.Do("type \"Search TV shows\" harb");
            TapButton("harbor-lights.jpg");
            Phone.Do("tap \"Season 2\"");
            // "Return" is season 2's first episode, as the stored prompt's Season 2 Episode 1
            // confirms.
            Phone.Do("tap Return");
            TapButton("Prediction.png");
            // Text this short keeps the create button disabled.
            Assert.DoesNotContain("CreatePromptEnableButton", Phone.Do("type \"Write your prompt here\" too short"));
            const string text = "Will the keeper finally tell the truth when season two returns?";
            Assert.Contains("CreatePromptEnableButton", Phone.Do("type \"Write your prompt here\" " + text));
            // Shortened again, the prompt can't be created.
            Assert.DoesNotContain("CreatePromptEnableButton", Phone.Do("type \"Write your prompt here\" too short"));
            Phone.Do("type \"Write your prompt here\" " + text);
            Assert.Contains("== PromptAddedSuccessPage ==", Phone.Do("tap CreatePromptEnableButton"));
            // The server stores the prompt under this user's name with the chosen season, episode
            // and type.
            Assert.Contains(ServerFixture.Store.Prompts, p => p.Text == text && p.UserName == me.UserName && p.Season == 2 && p.Episode == 1 && p.PromptType == "Prediction");

            // CrossButton on the success page goes back to the home page.
            Assert.Contains("== ShowsPage ==", Phone.Do("tap CrossButton"));
            // The new prompt appears under its author's name in the deck of the episode it was
            // written for.
            Assert.Contains("[item] " + me.UserName + " | " + text, OpenDeck("Season 2", "Return"));
        }
    }
}

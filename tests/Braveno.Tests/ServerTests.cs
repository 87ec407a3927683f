/*
 * Calls the app's service classes directly against the test server, with no page involved, and
 * checks both what each call returns and what the server reports afterwards. The areas covered are
 * sign-up and login, countries, friends, watch lists and genres, prompts, group chat over SignalR,
 * the toxicity check, and how failed or non-200 answers turn into empty models. Users come from
 * Phone.NewUser, so each test works with fresh accounts. The chat test opens a raw hub connection
 * beside ServiceChat's to watch what the other user receives. The failing-request test redirects
 * SERVER_URL and Console.Error, and restores both in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.Helper;
using Braveno.Services;
using Braveno.Services.ServicesChat;
using Braveno.Utility;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;

namespace Braveno.Tests
{
    public class ServerTests
    {
        /// <summary>
        /// xUnit creates an instance per test, so every test passes through here. The server is
        /// built only once, but SERVER_URL is set again each time.
        /// </summary>
        public ServerTests()
        {
            ServerFixture.Start();
        }

        /// <summary>
        /// Keeps only the user half of Phone.NewUser's tuple; these calls don't use the token.
        /// </summary>
        static async Task<UserData> NewUser(string name) => (await Phone.NewUser(name)).User;

        [Fact]
        public async Task SignUpThenLoginFindsTheUserAndReturnsACode()
        {
            // Sign-up must answer 200 in its body and hand back a token.
            var signUp = await SharedServices.ServiceUtil.UserSignUp(new SignupRequest { PhoneNumber = "+15557770001", UserName = "Mara", BirthDate = "1992-03-04", Country = "United States (US)", IsActive = true });
            Assert.Equal(200, signUp.CommonResponseModel.StatusCode);
            Assert.False(string.IsNullOrEmpty(signUp.Token));

            // Once signed up, the number passes the phone check. Login then returns the user with
            // a code of exactly four digits.
            Assert.True(await SharedServices.ServiceUtil.IsPhoneNumberValid(new CheckPhoneNumberRequest { MobileNo = "+15557770001" }));
            var login = await SharedServices.ServiceUtil.UserLogin(new UserLoginRequest { MobileNo = "+15557770001", DevicePlatform = "Android" });
            Assert.Equal(200, login.StatusCode);
            Assert.Equal("Mara", login.UserLoginData.UserName);
            Assert.Matches(new Regex("^[0-9]{4}$"), login.Otp);
        }

        [Fact]
        public async Task CountriesIncludeTheUnitedStates()
        {
            var countries = await SharedServices.ServiceUtil.GetAllCountryListData();
            Assert.Contains(countries.Data, x => x.CountryName.Contains("United States") && x.CountryCode == "+1");
        }

        [Fact]
        public async Task AFriendAddedIsListedAndGoneAfterRemoval()
        {
            var ann = await NewUser("ann");
            var bob = await NewUser("bob");
            var services = MessageAndProfileServices.MessageAndProfileServiceUtil;

            var added = await services.AddFriendInOtherUser(new AddFriendRequest { RequestUserId = ann.UserId, RequestUserName = ann.UserName, ReceivedUserId = bob.UserId, ReceivedUserName = bob.UserName });
            Assert.Equal(200, added.StatusCode);
            // Page 1 of ann's friends must include bob, and CheckFriendOrNot with bob's id first
            // must report them as friends.
            Assert.Contains((await services.GetFriends(ann.UserId, 1)).AddFriend, x => x.Id == bob.UserId);
            Assert.True(await services.CheckFriendOrNot(bob.UserId, ann.UserId));
            Assert.Equal(200, (await FriendsDetailsServices.FriendsServiceUtil.SetNickNameForFriend(new SetNickNameRequest { Nickname = "Bobby", RequestUserId = ann.UserId, ReceivedtUserId = bob.UserId })).StatusCode);

            // After removal ann's first page is empty, and the check, now with ann's id first,
            // reports false.
            Assert.Equal(200, (await services.RemoveFriends(ann.UserId, bob.UserId)).StatusCode);
            Assert.Empty((await services.GetFriends(ann.UserId, 1)).AddFriend);
            Assert.False(await services.CheckFriendOrNot(ann.UserId, bob.UserId));
        }

        [Fact]
        public async Task AWatchListUploadShowsInTheListAndTheGenres()
        {
            var cara = await NewUser("cara");
            var shows = await SharedServices.ServiceUtil.GetAllBantrableShows(0, "Harbor");
            var request = new WatchingListRequest();
            // The first show found for Harbor becomes cara's only active watch-list entry.
            request.UserWatchingList.Add(new UserWatchingList { UserId = cara.UserId, ShowId = shows.ShowDataList[0].Id, ShowName = shows.ShowDataList[0].Show, IsActive = true });

            Assert.Equal(200, (await SharedServices.ServiceUtil.UploadWatchingList(request)).StatusCode);
            Assert.Contains((await SharedServices.ServiceUtil.GetWatchingList(1, cara.UserId)).Data, x => x.Show == "Harbor Lights");
            var genres = await MessageAndProfileServices.MessageAndProfileServiceUtil.GetGenrePercentage(cara.UserId);
            // With a single show the genre shares must sum to 100. Precision 0 compares after
            // rounding to whole numbers, so fractions from the split don't fail it.
            Assert.Equal(100, genres.Data.Sum(x => x.GenrePercentage), 0);
        }

        [Fact]
        public async Task APromptAddedJoinsTheEpisodesDeck()
        {
            var dan = await NewUser("dan");
            CommonUtils.UserDetails = dan;
            string text = "Did anyone else guess the keeper was lying the whole time?";

            var added = await MessageAndProfileServices.MessageAndProfileServiceUtil.AddUserPrompt(new AddUserPromptsRequestModel { NameOfShow = "Harbor Lights", ShowId = 1, Season = 1, Episode = 2, Prompt = text, PromptType = "Question", UserName = dan.UserName, TimeStamp = DateTime.UtcNow });
            Assert.Equal(200, added.StatusCode);

            // The deck for season 1, episode 2 must hold the new prompt under dan's name, and also
            // entries whose user name is AppResource.BravenoText.
            var deck = await SharedServices.ServiceUtil.GetPromptDetails("Harbor Lights", 1, 2);
            Assert.Contains(deck.PromptData, x => x.Prompt == text && x.UserName == dan.UserName);
            Assert.Contains(deck.PromptData, x => x.UserName == AppResource.BravenoText);
        }

        [Fact]
        public async Task AMessageSentThroughServiceChatReachesTheOtherUserAndTheHistory()
        {
            var eve = await NewUser("eve");
            var finn = await NewUser("finn");
            CommonUtils.UserDetails = eve;
            var deck = await SharedServices.ServiceUtil.GetPromptDetails("Quiet Orbit", 1, 1);
            // The first prompt in the deck that isn't generic is the one both users swipe on.
            var prompt = deck.PromptData.First(x => !x.IsGeneric);

            // finn swipes first and gets room count 1. eve's swipe on the same prompt gives count
            // 2, and both answers carry the same RoomID.
            var finnRoom = await SharedServices.ServiceUtil.RightSwipeCreateChattingRoom(new RightSwipeCreateChattingRoomRequest { Author = finn.UserName, UserId = finn.UserId, PromptId = prompt.PromptId, ShowId = 2, Season = 1, Episode = 1 });
            var eveRoom = await SharedServices.ServiceUtil.RightSwipeCreateChattingRoom(new RightSwipeCreateChattingRoomRequest { Author = eve.UserName, UserId = eve.UserId, PromptId = prompt.PromptId, ShowId = 2, Season = 1, Episode = 1 });
            Assert.Equal(1, finnRoom.RoomCount);
            Assert.Equal(2, eveRoom.RoomCount);
            Assert.Equal(finnRoom.RoomID, eveRoom.RoomID);
            string group = eveRoom.RoomID.ToString();

            // finn listens through his own hub connection, with his UserId in the query string, so
            // delivery can be checked apart from ServiceChat.
            var finnConnection = new HubConnectionBuilder().WithUrl(ServerFixture.Start() + "/chatHub?UserId=" + finn.UserId).Build();
            var received = new TaskCompletionSource<string>();
            var lastOne = new TaskCompletionSource<string>();
            // Resolves received for eve's message and lastOne for the last-one notice.
            // TrySetResult ignores repeats instead of throwing.
            finnConnection.On<string, string, string, DateTime, int, string>(AppResource.ReceiveMessageText, (message, userName, roomId, date, messageId, userId) =>
            {
                if (userName == eve.UserName)
                {
                    received.TrySetResult(message);
                }
                if (message == AppResource.YouAreTheLastOneHereText)
                {
                    lastOne.TrySetResult(message);
                }
            });
            await finnConnection.StartAsync();
            // finn joins the group before eve sends, since a SignalR group only reaches its
            // members.
            await finnConnection.InvokeAsync(AppResource.JoinGroupText, group);

            // ServiceChat connects as eve, the current user, then joins the same group and sends.
            CommonUtils.UserDetails = eve;
            ServiceChat.Instance.InitializeSignalR();
            await ServiceChat.Instance.Connect();
            await ServiceChat.Instance.JoinGroup(group);
            await ServiceChat.Instance.SendMessageToGroup(group, eve.UserId.ToString(), "That ending!", eve.UserName, DateTime.UtcNow, false);

            // WaitAsync fails the test if nothing arrives within ten seconds. The room's history
            // must then hold the message with eve as its sender.
            Assert.Equal("That ending!", await received.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            var history = await SharedServices.ServiceUtil.GetGroupChattingDetails(eveRoom.RoomID);
            Assert.Contains(history.UserChattingData, x => x.Message == "That ending!" && x.CreatedBy == eve.UserName && x.UserId == eve.UserId);

            // When eve exits, finn must get the last-one notice. The history must also gain an
            // entry with UserId 0 reading eve's name followed by AppResource.hasLefttext.
            Assert.Equal(200, (await SharedServices.ServiceUtil.ExitRoom(prompt.PromptId, eveRoom.RoomID)).StatusCode);
            await lastOne.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Contains((await SharedServices.ServiceUtil.GetGroupChattingDetails(eveRoom.RoomID)).UserChattingData, x => x.UserId == 0 && x.Message == eve.UserName + " " + AppResource.hasLefttext);

            // Both connections are closed so no hub stays open after the test.
            await ServiceChat.Instance.Disconnect();
            await finnConnection.DisposeAsync();
        }

        [Fact]
        public async Task ACommentHoldingAListedWordIsFlagged()
        {
            var services = MessageAndProfileServices.MessageAndProfileServiceUtil;
            // A phrase holding a listed word is flagged and one without is not;
            // GetNightfallStatusPrevent must also report true.
            Assert.True(await services.CheckToxicityThroughNightFall("what an idiot move"));
            Assert.False(await services.CheckToxicityThroughNightFall("what a great episode"));
            Assert.True(await services.GetNightfallStatusPrevent());
        }

        [Fact]
        public async Task ABodyWhoseStatusCodeIsNot200GivesTheEmptyModel()
        {
            // For this id the answer is a default model: StatusCode stays 0 and UserDetails stays
            // null.
            var profile = await SharedServices.ServiceUtil.GetUserProfileData(987654);
            Assert.Equal(0, profile.StatusCode);
            Assert.Null(profile.UserDetails);
        }

        [Fact]
        public async Task ARequestThatFailsIsLoggedAndGivesTheEmptyModel()
        {
            // Console.Error is captured so the failed call's log line can be read. The old writer
            // is kept so it can be put back.
            var log = new StringWriter();
            var error = Console.Error;
            Console.SetError(log);
            // Points the services at port 1 on loopback, away from the test server, so the request
            // fails.
            Environment.SetEnvironmentVariable("SERVER_URL", "http://127.0.0.1:1");
            try
            {
                var countries = await SharedServices.ServiceUtil.GetAllCountryListData();
                // The failure gives a model with null Data, and the log line names
                // GetAllCountryListData.
                Assert.Null(countries.Data);
                Assert.Contains("GetAllCountryListData", log.ToString());
            }
            finally
            {
                // Restores the console and, through ServerFixture.Start, the server's SERVER_URL,
                // even when an assertion failed.
                Console.SetError(error);
                ServerFixture.Start();
            }
        }
    }
}

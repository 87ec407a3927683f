using System;
using System.Linq;
using Android.App;
using Braveno.Utility;
using Braveno.ViewModel;
using Braveno.Views;
using Braveno.Views.ProfileSection;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Xunit.Abstractions;

namespace Braveno.Tests
{
    /// <summary>Friends, other users' profiles, the user's own profile and settings.</summary>
    public class ProfileJobTests
    {
        /// <summary>
        /// Written to by Do; xUnit shows this output with a failing test.
        /// </summary>
        readonly ITestOutputHelper output;
        public ProfileJobTests(ITestOutputHelper output) { this.output = output; }

        /// <summary>
        /// Wraps Phone.Do and logs the command with the screen it printed.
        /// </summary>
        string Do(string command)
        {
            var screen = Phone.Do(command);
            output.WriteLine("> " + command + "\n" + screen);
            return screen;
        }

        /// <summary>Taps the first (or last) line of the current screen whose text holds this text.</summary>
        string Tap(string text, bool last = false)
        {
            // Waits for pending main-thread work so that the render matches what the app last did.
            Forms.WaitIdle();
            // Splits each line once at ". ", so "12. Add friend" gives the number and the text,
            // and any ". " inside the text stays whole. Lines without that separator are skipped.
            // A match on part of the text is enough.
            var lines = ConsoleScreen.Render().Split('\n').Select(l => l.Trim().Split(". ", 2)).Where(p => p.Length == 2 && p[1].Contains(text)).ToList();
            // The failure message includes the whole screen.
            Assert.True(lines.Count > 0, "no line holds " + text + "\n" + ConsoleScreen.Render());
            // With last, the final match is tapped. This reaches the menu entry or confirm button
            // that repeats a label already on the page, such as "Remove friend" or "Log out".
            return Do("tap " + (last ? lines.Last() : lines.First())[0]);
        }

        /// <summary>
        /// Each call creates a new user: NewUser adds a counter to the name, so the fixed name
        /// never clashes.
        /// </summary>
        static Braveno.APIServices.APIModel.ResponseModel.UserData SignedIn() => Phone.SignedIn("ann");

        /// <summary>
        /// Reads the view model on the main thread; the cast throws if the page has another view
        /// model type.
        /// </summary>
        static T Vm<T>() => Forms.RunOnMainThread(() => (T)Phone.Page.BindingContext);

        /// <summary>
        /// First throws if the name is not in the store's catalogue.
        /// </summary>
        static int ShowId(string name) => ServerFixture.Store.Shows.First(x => x.Name == name).Id;

        /// <summary>
        /// Adds pairs to the server's watch list directly, without going through the app.
        /// </summary>
        static void Watches(int userId, params string[] shows)
        {
            foreach (var show in shows)
                ServerFixture.Store.WatchList.Add((userId, ShowId(show)));
        }

        // AddFriendPage finds a user, their profile adds them, back returns, FriendPage lists them.
        [Fact]
        public void AddFriendPageFindsAUserWhoseProfileAddsThemAsAFriend()
        {
            var me = SignedIn();
            var (bob, _) = Phone.NewUser("Bobcat").GetAwaiter().GetResult();
            Tap("FRIEND");
            Assert.Contains("== AddFriendPage ==", Tap("AddFriendIcon"));
            // Searching in lower case finds a name typed with a capital letter; the row shows an
            // initial, then the name.
            Assert.Contains("[tap] B | " + bob.UserName, Do("type \"Search by Screen Name\" bobcat"));
            var profile = Tap("[tap] B | " + bob.UserName);
            Assert.Contains("== OtherUserProfilePage ==", profile);
            Assert.Contains("[tap] Add friend", profile);
            var added = Tap("Add friend");
            // The profile now shows the friendship, and the store records it.
            Assert.Contains("Friends", added);
            Assert.True(ServerFixture.Store.AreFriends(me.UserId, bob.UserId));
            // The first back returns to the search page; the second returns to FriendPage, which
            // lists the new friend.
            Assert.Contains("== AddFriendPage ==", Tap("BackButton"));
            Assert.Contains("[tap] " + bob.UserName, Tap("BackButton"));
            Assert.Equal("FriendPage", Phone.Page.GetType().Name);
        }

        // A nickname set on FriendPage is saved on the server and shows in the list.
        [Fact]
        public void ANicknameSetOnFriendPageShowsInTheList()
        {
            var me = SignedIn();
            var (bob, _) = Phone.NewUser("Bo").GetAwaiter().GetResult();
            // The friendship is stored as sent by the signed-in user to the other user.
            ServerFixture.Store.Friendships.Add(new Braveno.Server.Friendship { RequestUserId = me.UserId, ReceivedUserId = bob.UserId });
            Tap("FRIEND");
            // SkyEllipse on a friend's row opens the nickname popup.
            Assert.Contains("Give Your Friend a NickName", Tap("SkyEllipse"));
            Do("type \"Enter Friend Nick Name\" Bobby B");
            // Sending closes the popup, and the list shows the nickname instead of the user name.
            var list = Tap("MessageSendEnable");
            Assert.DoesNotContain("Give Your Friend a NickName", list);
            Assert.Contains("[tap] Bobby B", list);
            // The nickname is saved on the server for this pair of users.
            Assert.Equal("Bobby B", ServerFixture.Store.NicknameOf(me.UserId, bob.UserId));
        }

        /// <summary>
        /// Whitespace alone counts as empty; "Sixteen letters!" has 16 characters, one more than
        /// the limit.
        /// </summary>
        [Theory]
        [InlineData("   ", "Please enter a nickname")]
        [InlineData("Sixteen letters!", "Nickname can be at most 15 characters")]
        public void ANicknameEmptyOrOverFifteenIsRefused(string nickname, string error)
        {
            var me = SignedIn();
            var (bob, _) = Phone.NewUser("Bo").GetAwaiter().GetResult();
            ServerFixture.Store.Friendships.Add(new Braveno.Server.Friendship { RequestUserId = me.UserId, ReceivedUserId = bob.UserId });
            Tap("FRIEND");
            Tap("SkyEllipse");
            // Sets the value on the view model directly rather than typing it, so exactly these
            // characters are sent.
            Forms.RunOnMainThread(() => Vm<FriendPageViewModel>().FriendNickName = nickname);
            Assert.Contains(error, Tap("MessageSend"));
            // A refused nickname never reaches the server.
            Assert.Null(ServerFixture.Store.NicknameOf(me.UserId, bob.UserId));
        }

        // The friend list and the search page by twenty, as FriendPage asks for the next page.
        [Fact]
        public void FriendListAndSearchComeTwentyToAPage()
        {
            // Creates 21 friends, one more than a page, so that the second page holds exactly one.
            var me = SignedIn();
            for (int i = 0; i < 21; i++)
            {
                var (friend, _) = Phone.NewUser("pal").GetAwaiter().GetResult();
                // These friendships are stored as sent by the friend, the opposite direction to
                // other tests, and they still appear in the list.
                ServerFixture.Store.Friendships.Add(new Braveno.Server.Friendship { RequestUserId = friend.UserId, ReceivedUserId = me.UserId });
            }
            Tap("FRIEND");
            var vm = Vm<FriendPageViewModel>();
            // The first load holds 20; asking for page 2 brings the count to 21.
            Assert.Equal(20, vm.FriendLists.Count);
            Forms.RunOnMainThread(() => vm.LoadNextPage(2)).GetAwaiter().GetResult();
            Forms.WaitIdle();
            Assert.Equal(21, vm.FriendLists.Count);

            // The upper-case query matches the lower-case names.
            Do("type \"Search Friends\" PAL");
            Forms.RunOnMainThread(() => vm.SearchCommand.Execute(null));
            Forms.WaitIdle();
            // Waits for idle and also sleeps a fixed 300 ms before counting the search results.
            System.Threading.Thread.Sleep(300);
            Forms.WaitIdle();
            Assert.Equal(20, vm.SearchedFriendLists.Count);
            Forms.RunOnMainThread(() => vm.GetSearchedListData("PAL", 2));
            System.Threading.Thread.Sleep(300);
            Forms.WaitIdle();
            // Page 2 of the search adds the one remaining friend, for 21 in all.
            Assert.Equal(21, vm.SearchedFriendLists.Count);
        }

        // "Shows you Share" groups friends under each show both watch, with how far the friend is.
        [Fact]
        public void ShowsYouShareGroupsFriendsByTheShowTheyShare()
        {
            var me = SignedIn();
            var (bob, _) = Phone.NewUser("Bo").GetAwaiter().GetResult();
            ServerFixture.Store.Friendships.Add(new Braveno.Server.Friendship { RequestUserId = me.UserId, ReceivedUserId = bob.UserId });
            // Only one show is watched by both users, so exactly one group is expected.
            Watches(me.UserId, "Harbor Lights", "Quiet Orbit");
            Watches(bob.UserId, "Harbor Lights", "Desert Law");
            // The friend's progress on the shared show prints as season and episode.
            ServerFixture.Store.Watched.Add(new Braveno.Server.Watched { UserId = bob.UserId, ShowId = ShowId("Harbor Lights"), Season = 2, Episode = 3 });
            Tap("FRIEND");
            var shared = Tap("TVWithFriends");
            Assert.Contains("Shows you Share", shared);
            Assert.Contains(bob.UserName + " | | | S2 E3", shared);
            var group = Assert.Single(Vm<FriendPageViewModel>().FriendListGroupedList);
            Assert.Equal("Harbor Lights", group.Key);
            // The group holds the friend alone.
            Assert.Equal(bob.UserId, Assert.Single(group).UserId);
        }

        // Another user's profile shows their details, graph and watch list; a friend can be removed, a user reported.
        [Fact]
        public void OtherUserProfileShowsTheUserAndRemovesAndReports()
        {
            var me = SignedIn();
            var (bob, _) = Phone.NewUser("Bo").GetAwaiter().GetResult();
            // Fields set on the server's user record show on the profile once it opens.
            var server = ServerFixture.Store.Users.First(x => x.Id == bob.UserId);
            server.Gender = "Male";
            server.Horoscope = "Taurus";
            server.Country = "United States (US)";
            server.Location = "Oregon";
            ServerFixture.Store.Friendships.Add(new Braveno.Server.Friendship { RequestUserId = me.UserId, ReceivedUserId = bob.UserId });
            Watches(bob.UserId, "Harbor Lights");
            Tap("FRIEND");
            var profile = Tap("[tap] " + bob.UserName);
            Assert.Contains("== OtherUserProfilePage ==", profile);
            // The age group follows from the birth date that NewUser sends.
            foreach (var text in new[] { "Friends", "Age: 30's", "Gender: Male", "Sign: Taurus", "State: Oregon", "50%", "Drama", "harbor-lights.jpg" })
                Assert.Contains(text, profile);

            Tap("MenuIcon");
            // The menu's entry is the last match. After removal, the profile offers "Add friend"
            // again, and the store no longer holds the friendship.
            Assert.Contains("[tap] Add friend", Tap("Remove friend", last: true));
            Assert.False(ServerFixture.Store.AreFriends(me.UserId, bob.UserId));

            Tap("MenuIcon");
            Tap("Report user", last: true);
            // The first "Report user" only asks for confirmation.
            Assert.Contains("Are you sure", ConsoleScreen.Render());
            // The second tap confirms, and a report from this user about the other is stored.
            Tap("Report user", last: true);
            Assert.Contains(ServerFixture.Store.Reports, x => x.ReportBy == me.UserId && x.ReportedUserId == bob.UserId);
            // Back from the profile returns to FriendPage.
            Assert.Contains("== FriendPage ==", Tap("BackButton"));
        }

        // After a saved-login start UserPersonalInfoPage shows the server's birth date, gender and state,
        // saves the changed ones and keeps the rest; ProfilePage shows them again.
        [Fact]
        public void PersonalInfoIsSavedAndShownAgainOnTheProfile()
        {
            var me = SignedIn();
            var server = ServerFixture.Store.Users.First(x => x.Id == me.UserId);
            (server.Gender, server.Location) = ("Male", "Oregon");
            Tap("PROFILE");
            var edit = Tap("[tap] Edit");
            Assert.Contains("== UserPersonalInfoPage ==", edit);
            // The server's birth date shows in month/day/year form.
            Assert.Contains("[tap] 05/21/1990", edit);
            Assert.Equal(("Male", "Oregon"), (Vm<ProfileViewModel>().Gender, Vm<ProfileViewModel>().Location));
            // The picked date applies only after the birth date row is tapped, so the row is
            // tapped first.
            Tap("05/21/1990");
            Do("pick date 1975-11-02");
            Tap("[tap] Female");
            var profile = Tap("Save");
            Assert.Contains("== ProfilePage ==", profile);
            // The age group and star sign are worked out again from the picked date; the state is
            // kept from the server.
            foreach (var text in new[] { "Age: 50's", "Gender: Female", "Sign: Scorpio", "State: Oregon" })
                Assert.Contains(text, profile);
            // The country sent at sign-up is unchanged, which shows that fields left alone are
            // kept.
            Assert.Equal((new DateTime(1975, 11, 2), "Female", "Oregon", "United States (US)"), (DateTime.Parse(server.BirthDate, System.Globalization.CultureInfo.InvariantCulture), server.Gender, server.Location, server.Country));
        }

        // The date picker changes the birth date only once the birth date row was tapped (isPickerUsed);
        // with no birth date stored, the tap opens the picker on its own date.
        [Fact]
        public void TheBirthDateChangesOnlyAfterItsRowIsTapped()
        {
            var me = SignedIn();
            Tap("PROFILE");
            Tap("[tap] Edit");
            // Without tapping the row first, picking a date leaves the shown birth date as it was.
            Assert.Contains("[tap] 05/21/1990", Do("pick date 1975-11-02"));

            // Clears the birth date on the server; going back and editing again loads the empty
            // value.
            ServerFixture.Store.Users.First(x => x.Id == me.UserId).BirthDate = null;
            Do("back");
            Tap("[tap] Edit");
            // Renders on the main thread and strips '\r', so the blank birth date row matches with
            // either line ending.
            Assert.Contains("4. [tap] \n", Forms.RunOnMainThread(ConsoleScreen.Render).Replace("\r", ""));
            Assert.DoesNotContain("The app threw", Do("tap 4"));
            // After the row is tapped, the picker sets the birth date even though none was stored.
            Assert.Contains("[tap] 11/02/1975", Do("pick date 1975-11-02"));
        }

        // The watch list is edited through UserProfileWatchListPage → UpdateWatchingListPage; a missing show can be requested.
        [Fact]
        public void TheWatchListAddsAndRemovesShowsAndAMissingShowIsRequested()
        {
            var me = SignedIn();
            Tap("PROFILE");
            // The last "Edit" on the profile belongs to the watch list.
            Tap("[tap] Edit", last: true);
            Tap("Edit shows");
            Tap("[tap] Harbor Lights");
            Tap("[tap] Quiet Orbit");
            var profile = Tap("AllDoneButtons");
            Assert.Contains("== ProfilePage ==", profile);
            Assert.Contains("quiet-orbit.jpg", profile);
            // Both shows are saved in the server's watch list, and no others.
            Assert.Equal(new[] { ShowId("Harbor Lights"), ShowId("Quiet Orbit") }.OrderBy(x => x), ServerFixture.Store.WatchList.Where(x => x.UserId == me.UserId).Select(x => x.ShowId).OrderBy(x => x));

            Tap("[tap] Edit", last: true);
            // The loaded shows get room on the page.
            var watchList = (UserProfileWatchListViewModel)Phone.Page.BindingContext;
            // The loaded shows are given a height greater than zero on the page.
            Assert.True(watchList.CollectionViewHeight + watchList.OtherShowCollectionViewHeight > 0);
            Tap("Edit shows");
            // Tapping a show already chosen removes it from the choice.
            Tap("[tap] Harbor Lights");
            Do("type \"Search TV shows\" Zebra Kingdom");
            // Sleeps 2.5 seconds before tapping, so that the search for an unknown show has
            // finished and offers the request.
            System.Threading.Thread.Sleep(2500);
            Assert.Contains("Your request has been added", Tap("Request to add it"));
            Assert.Contains(ServerFixture.Store.ShowRequests, x => x.ShowName == "Zebra Kingdom");
            Assert.DoesNotContain("harbor-lights.jpg", Tap("AllDoneButtons"));
            // After saving, only the show still chosen remains on the server.
            Assert.Equal(new[] { ShowId("Quiet Orbit") }, ServerFixture.Store.WatchList.Where(x => x.UserId == me.UserId).Select(x => x.ShowId));
        }

        // Settings open notifications (device settings through IAppSettings), the terms and the privacy policy.
        [Fact]
        public void SettingsOpenNotificationsDeviceSettingsTermsAndPrivacy()
        {
            SignedIn();
            Tap("PROFILE");
            Assert.Contains("== SettingPage ==", Tap("Settings"));
            Assert.Contains("== ProfileNotificationPage ==", Tap("Notifications"));
            var printed = new System.Collections.Generic.List<string>();
            // Swaps the print hook to capture what the phone prints, and restores it in finally so
            // that later tests print as before.
            var print = PhoneShell.Print;
            PhoneShell.Print = printed.Add;
            try { Tap("Device Settings"); }
            finally { PhoneShell.Print = print; }
            // Opening device settings prints the Android application-details settings action.
            Assert.Contains(printed, x => x.Contains("APPLICATION_DETAILS_SETTINGS"));
            Assert.Contains("== SettingPage ==", Tap("BackButton"));
            // The terms and the privacy policy each open their own page; back returns to
            // SettingPage between them.
            Assert.Contains("== PDFWebView ==", Tap("Terms and conditions"));
            Do("back");
            Assert.Contains("== PDFPrivacy ==", Tap("Privacy policy"));
        }

        // Delete the account (confirmed) and log out both clear the saved login and return to WelcomePage.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DeleteAccountAndLogOutReturnToWelcomeWithTheLoginCleared(bool delete)
        {
            var me = SignedIn();
            Tap("PROFILE");
            string screen;
            if (delete)
            {
                Tap("Settings");
                Tap("Delete account");
                // The confirm button is the last "Delete" on screen.
                screen = Tap("Delete", last: true);
            }
            else
            {
                Tap("Log out");
                screen = Tap("Log out", last: true);
            }
            Assert.Contains("== WelcomePage ==", screen);
            // Both paths clear the saved token and the signed-in flag, so the next start is signed
            // out.
            Assert.Equal(string.Empty, CommonUtils.GetPrefrences(Braveno.Helper.AppResource.TokenText, string.Empty));
            Assert.Equal(string.Empty, CommonUtils.GetPrefrences(Braveno.Helper.AppResource.UserAlreadyLoggedInText, string.Empty));
            var user = ServerFixture.Store.Users.FirstOrDefault(x => x.Id == me.UserId);
            // Deleting removes the server's user; logging out keeps the user and clears its token.
            if (delete)
                Assert.Null(user);
            else
                Assert.Null(user.Token);
        }

        // Rule: the age group shown for an age.
        [Theory]
        [InlineData(18, "Teens")]
        [InlineData(29, "20's")]
        [InlineData(65, "60's")]
        [InlineData(99, "90's")]
        [InlineData(100, "100's")]
        public void TheAgeGroupFollowsTheAge(int age, string group)
        {
            var me = SignedIn();
            // Sets the birth date to today minus the age in years, so the user is exactly that age
            // today. For example, 65 falls in "60's"; ages under 20 show as "Teens".
            ServerFixture.Store.Users.First(x => x.Id == me.UserId).BirthDate = DateTime.Today.AddYears(-age).ToString("yyyy-MM-dd");
            Assert.Contains("Age: " + group, Tap("PROFILE"));
        }

        // Rule: the genre graph shows the top five genres, largest first, bars scaled to the largest.
        [Fact]
        public void TheGenreGraphShowsTheTopFiveGenres()
        {
            var me = SignedIn();
            // Watches every show in the catalogue, so more than five genres compete for the graph.
            Watches(me.UserId, ServerFixture.Store.Shows.Select(x => x.Name).ToArray());
            Tap("PROFILE");
            var graph = Vm<ProfileViewModel>().ProfileGraphList;
            Assert.Equal(5, graph.Count);
            Assert.Equal("Drama", graph[0].ShowType);
            // Percentages are in descending order, and the first bar is wider than the fifth.
            Assert.Equal(graph.Select(x => x.Percentage).OrderByDescending(x => x), graph.Select(x => x.Percentage));
            Assert.True(graph[0].FrameWidth > graph[4].FrameWidth);
        }

        // Rule: a profile hands its genre graph to the page full, each genre once (the page lays the list out on the main thread).
        [Fact]
        public void TheGenreGraphIsHandedToThePageFull()
        {
            var me = SignedIn();
            var (bob, _) = Phone.NewUser("Bo").GetAwaiter().GetResult();
            Watches(me.UserId, "Harbor Lights");
            Watches(bob.UserId, "Harbor Lights");
            // Set before the other profile's view model is built, so that it loads this user.
            CommonUtils.OtherUserId = bob.UserId;
            var handed = new System.Collections.Concurrent.ConcurrentQueue<string>();
            // Builds both view models on the main thread. Each one queues the list count every
            // time its ProfileGraphList changes, so a list that was handed over and then filled
            // later would show up as a smaller count.
            Forms.RunOnMainThread(() =>
            {
                var other = new OtherUserProfilePageViewModel();
                other.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(other.ProfileGraphList)) handed.Enqueue("other " + other.ProfileGraphList.Count); };
                var mine = new ProfileViewModel();
                mine.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(mine.ProfileGraphList)) handed.Enqueue("mine " + mine.ProfileGraphList.Count); };
                mine.GetUserProfileData();
                return mine;
            });
            // Polls up to 50 times at 100 ms until both view models have handed over a list.
            for (int i = 0; i < 50 && handed.Count < 2; i++)
                System.Threading.Thread.Sleep(100);
            Forms.WaitIdle();
            // Each list holds two genres when handed over, once per view model; OrderBy removes
            // the order in which the two arrived.
            Assert.Equal(new[] { "mine 2", "other 2" }, handed.OrderBy(x => x));
        }
    }
}

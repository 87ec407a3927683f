/*
 * Picks the first real screen after the splash: it waits two seconds, rebuilds
 * CommonUtils.UserDetails from stored preferences, and replaces Application.Current.MainPage with
 * the chosen page. A normal launch goes to ShowsPage when a login is stored, otherwise to
 * WelcomePage. A launch from a notification also makes sure a SignalR hub connection exists, then
 * branches on CommonUtils.NotificationTypeId. The invitation branch calls GetInviteFriendData,
 * which fetches room details, fills shared CommonUtils state and, by friend status, shows a
 * warning, creates and joins a chat room, or falls back to ShowsPage. Work continues off the UI
 * thread after ConfigureAwait(false), so page swaps are marshalled to MainThread, and exceptions
 * are logged through LogManager.
 */
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.Helper;
using static Braveno.Services.MessageAndProfileServices;
using Braveno.Services.ServicesChat;
using static Braveno.Services.SharedServices;
using Braveno.Utility;
using Braveno.Views.ChatSection;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Braveno.AppLog;
namespace Braveno.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage:ContentPage
    {
        /// <summary>
        /// The constructor starts the whole routing flow; the splash stays the main page until
        /// LoadData swaps it out.
        /// </summary>
        public SplashPage()
        {   
            InitializeComponent();
            // LoadData is async void, so the constructor does not wait for it; any exception
            // inside is caught and logged there and never reaches the caller.
            LoadData();
        }
        /// <summary>
        /// Resolves an invitation notification into a destination page, using
        /// CommonUtils.PromptAndRoomId as the prompt or room key and the already loaded user id. It
        /// expects LoadData to have set CommonUtils.UserDetails first.
        /// </summary>
        public async Task GetInviteFriendData()
        {
            try
            {
                // ConfigureAwait(false) means everything after this may run on a pool thread,
                // which is why each page change below goes through MainThread.
                var getInviteFriendByLinkResult = await MessageAndProfileServiceUtil.GetRoomDetailsToEnterInLiveChat(CommonUtils.UserDetails.UserId, CommonUtils.PromptAndRoomId).ConfigureAwait(false);
                // With no result or no Data, no page is set; only an alert is shown, and the
                // splash page stays in place.
                if (getInviteFriendByLinkResult != null && getInviteFriendByLinkResult.Data != null)
                {
                    // Fresh prompt and show objects are created and filled from the response
                    // before any navigation, so earlier values in these shared fields are
                    // replaced.
                    CommonUtils.SwipedPromptDeatils = new Models.PromptsModel();
                    CommonUtils.SelectedShowData = new Models.SearchData();
                    CommonUtils.SwipedPromptDeatils.Prompt = getInviteFriendByLinkResult.Data.Prompt;
                    CommonUtils.SwipedPromptDeatils.ShowName = getInviteFriendByLinkResult.Data.Nameofshow;
                    CommonUtils.SelectedShowData.PosterURL = getInviteFriendByLinkResult.Data.PosterPath;
                    CommonUtils.SelectedShowData.ShowName = getInviteFriendByLinkResult.Data.Nameofshow;
                    CommonUtils.SelectedShowData.ShowId = getInviteFriendByLinkResult.Data.ShowId;
                    CommonUtils.SwipedPromptDeatils.Season = getInviteFriendByLinkResult.Data.Season;
                    CommonUtils.SwipedPromptDeatils.Episode = getInviteFriendByLinkResult.Data.Episode;
                    CommonUtils.SwipedPromptDeatils.Id = getInviteFriendByLinkResult.Data.PromptId;
                    CommonUtils.SwipedPromptDeatils.EpisodeName = getInviteFriendByLinkResult.Data.EpisodeName;
                    // Season and episode are stored twice, once for the chat room and once as
                    // general numbers. The general pair comes from PromptSeason and PromptEpisode
                    // rather than Season and Episode.
                    CommonUtils.SeasonNumberForChatRoom = getInviteFriendByLinkResult.Data.Season;
                    CommonUtils.EpisodeNumberForChatRoom = getInviteFriendByLinkResult.Data.Episode;
                    CommonUtils.EpisodeNumber = getInviteFriendByLinkResult.Data.PromptEpisode;
                    CommonUtils.SeasonNumber = getInviteFriendByLinkResult.Data.PromptSeason;
                    if (getInviteFriendByLinkResult != null)
                    {
                        // FriendStatus arrives as an int and is compared with the
                        // AppConstant.FriendStatus enum values. Any status not listed takes the
                        // default branch to ShowsPage.
                        switch (getInviteFriendByLinkResult.FriendStatus)
                        {
                            // The three refusal statuses each open ChatWarningPage with its own
                            // argument, 3, 4 or 5, as a new navigation root.
                            case (int)AppConstant.FriendStatus.LimitExceeded:
                                await MainThread.InvokeOnMainThreadAsync(async () =>
                                {
                                    Application.Current.MainPage =new NavigationPage(new ChatWarningPage(3));
                                }).ConfigureAwait(false);
                                break;
                            case (int)AppConstant.FriendStatus.ConnectionBlocked:
                                await MainThread.InvokeOnMainThreadAsync(async () =>
                                {
                                    Application.Current.MainPage = new NavigationPage(new ChatWarningPage(4));
                                }).ConfigureAwait(false);
                                break;
                            case (int)AppConstant.FriendStatus.InvitationSend:
                                await MainThread.InvokeOnMainThreadAsync(async () =>
                                {
                                    Application.Current.MainPage =new NavigationPage(new ChatWarningPage(5));
                                }).ConfigureAwait(false);
                                break;
                            // For an existing friend, the code asks the server to create or enter
                            // the chat room and then tries to join it live.
                            case (int)AppConstant.FriendStatus.AlreadyFriend:
                                try
                                {
                                    RightSwipeCreateChattingRoomRequest rightSwipeCreateChattingRoomRequest = new RightSwipeCreateChattingRoomRequest
                                    {
                                        Author = CommonUtils.UserDetails.UserName,
                                        PromptId = getInviteFriendByLinkResult.Data.PromptId,
                                        UserId = CommonUtils.UserDetails.UserId,
                                        Episode = getInviteFriendByLinkResult.Data.Episode,
                                        Season = getInviteFriendByLinkResult.Data.Season,
                                        ShowId = getInviteFriendByLinkResult.Data.ShowId,
                                        IsSendNotification = CommonUtils.IsSendJoinedMessage ? true : false
                                    };
                                    // Flips the flag. Trace: if it was true, the request asks for
                                    // a notification and the flag becomes false, so the joined
                                    // message below is sent and the flag is set back to true. If
                                    // it was false, no notification is requested, the flag becomes
                                    // true, and no joined message is sent.
                                    CommonUtils.IsSendJoinedMessage = CommonUtils.IsSendJoinedMessage ? false : true;
                                    var rightSwipeCreateChattingRoomResult = await ServiceUtil.RightSwipeCreateChattingRoom(rightSwipeCreateChattingRoomRequest).ConfigureAwait(false);
                                    // Only a Success status code stores the new room id; any other
                                    // code falls through to ShowsPage.
                                    if (rightSwipeCreateChattingRoomResult.StatusCode == (int)AppConstant.ApiResponseStatusCode.Success)
                                    {
                                        CommonUtils.RoomId = rightSwipeCreateChattingRoomResult.RoomID;
                                        try
                                        {
                                            // The hub state is compared as text. A disconnected,
                                            // connecting or reconnecting hub triggers Connect, and
                                            // a connected hub is left as it is.
                                            if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.DisconnectedText || ServiceChat.Instance.hubConnection.State.ToString() == "Connecting" || ServiceChat.Instance.hubConnection.State.ToString() == "Reconnecting")
                                            {
                                                await ServiceChat.Instance.Connect().ConfigureAwait(false);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failed connect is only logged; the state check
                                            // below then decides between the room and the shows
                                            // page.
                                            LogManager.Savelog("GetInviteFriendData", ex);
                                        }
                                        // The room page opens only with a live hub connection.
                                        // Otherwise the shows page is shown.
                                        if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.ConnectedText)
                                        {
                                            // These shared flags are set only when entering the
                                            // room through a live connection.
                                            CommonUtils.IsTimerStarted = true;
                                            CommonUtils.IsRoomCountFlag = true;
                                            if (!CommonUtils.IsSendJoinedMessage)
                                            {
                                                CommonUtils.IsSendJoinedMessage = true;
                                                // The joined announcement is sent to the room group
                                                // with the current UTC time, and the group is joined
                                                // after that.
                                                await ServiceChat.Instance.SendMessageToGroup(CommonUtils.RoomId.ToString(), "0", CommonUtils.UserDetails.UserName + " has joined", "", DateTime.UtcNow, true).ConfigureAwait(false);
                                                CommonUtils.StopService = true;
                                                // JoinGroup is not awaited, so navigation can
                                                // continue before the join finishes.
                                                ServiceChat.Instance.JoinGroup(CommonUtils.RoomId.ToString());
                                                CommonUtils.HitAPI = true;
                                            }
                                            // Font size follows prompt length. For example, 80
                                            // characters give 30, 150 give 20 and 250 give 10. A
                                            // value of exactly 120 satisfies neither of the first
                                            // two tests and gets 10.
                                            CommonUtils.SwipedPromptDeatils.PromptFontSize = CommonUtils.SwipedPromptDeatils.Prompt.Length < 120 ? 30 : CommonUtils.SwipedPromptDeatils.Prompt.Length > 120 && CommonUtils.SwipedPromptDeatils.Prompt.Length < 220 ? 20 : 10;                                           
                                            // The room page is queued on the UI thread without
                                            // waiting, and the break leaves the switch so the
                                            // ShowsPage fallback below never runs on this path.
                                            MainThread.BeginInvokeOnMainThread(async () =>
                                            {
                                                Application.Current.MainPage =new NavigationPage(new ChatRoomPage());
                                            });
                                            break;
                                        }
                                    }
                                    // Room creation failed or the hub is not connected.
                                    await MainThread.InvokeOnMainThreadAsync(() =>
                                    {
                                        // This is reached when the room call did not succeed or
                                        // the hub is still not connected after the connect
                                        // attempt.
                                        Application.Current.MainPage = new NavigationPage(new ShowsPage());
                                    }).ConfigureAwait(false);
                                }
                                catch (Exception ex)
                                {
                                    // An exception here is logged and the break follows, so no
                                    // page is set and the splash stays visible.
                                    LogManager.Savelog("GetInviteFriendData", ex);
                                }
                                break;
                            default:
                                await MainThread.InvokeOnMainThreadAsync(() =>
                                {
                                    Application.Current.MainPage =new NavigationPage(new ShowsPage());
                                }).ConfigureAwait(false);
                                break;
                        }
                    }
                    else
                    {
                        // Because of the null check on the enclosing branch, this else branch does
                        // not run when the result is null.
                        await MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            Application.Current.MainPage =new NavigationPage (new ShowsPage());
                        }).ConfigureAwait(false);
                    }
                }
                else
                {
                    // The alert runs on whatever thread the await resumed on; no navigation
                    // follows it.
                    CommonUtils.DisplayAlert(AppResource.ChatRoomHasBeenDeletedYouWereInvitedForText);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("GetInviteFriendData", ex);
            }
        }
        /// <summary>
        /// Runs once per splash page. The branch depends on whether the app was opened from a
        /// notification, and every path that completes ends by replacing the main page.
        /// </summary>
        public async void LoadData()
        {
            try
            {
                // Keeps the splash visible for two seconds. ConfigureAwait(false) moves the rest
                // of the method off the UI thread.
                await Task.Delay(2000).ConfigureAwait(false);
                if (!CommonUtils.IsNotificationClick)
                {
                    // UserDetails is replaced with a new empty object, so only the values loaded
                    // below are present afterwards.
                    CommonUtils.UserDetails = new UserData();
                    // Every preference falls back to an empty string when missing. A missing login
                    // flag therefore fails the check below and leads to WelcomePage.
                    var isAlreadyLoggedIn = CommonUtils.GetPrefrences(AppResource.UserAlreadyLoggedInText, string.Empty);
                    var userId = CommonUtils.GetPrefrences(AppResource.UserIDText, string.Empty);
                    var phoneNo = CommonUtils.GetPrefrences(AppResource.PhoneNumberText, string.Empty);
                    var userName = CommonUtils.GetPrefrences(AppResource.UserNameText, string.Empty);
                    var licenedKey = CommonUtils.GetPrefrences(AppResource.TokenText, string.Empty);
                    // The stored login flag must equal the resource text for true. Comparing the
                    // token with null does not reject an empty token, because the default here is
                    // an empty string.
                    if (isAlreadyLoggedIn == AppResource.trueText && licenedKey != null)
                    {
                        // Convert.ToInt32 throws FormatException on an empty or non-numeric stored
                        // id. The outer catch then logs it, and the splash page stays in place.
                        CommonUtils.UserDetails.UserId = Convert.ToInt32(userId);
                        CommonUtils.UserDetails.MobileNo = phoneNo;
                        CommonUtils.UserDetails.UserName = userName;
                        CommonUtils.HitAPI = true;
                        // Both launch preferences are set to 1 before ShowsPage opens.
                        Preferences.Set(AppResource.IsNumberPromptShownAtLaunch, 1);
                        Preferences.Set(AppResource.FromPageText, 1);
                        await MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            Application.Current.MainPage = new NavigationPage(new ShowsPage());
                        }).ConfigureAwait(false);
                    }
                    else
                    {

                        await MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            Application.Current.MainPage = new NavigationPage(new WelcomePage());
                        }).ConfigureAwait(false);
                    }
                }
                else
                {
                    // This branch mirrors the normal login check, but it reads the phone number
                    // under a different preference key and also prepares chat.
                    CommonUtils.UserDetails = new UserData();
                    var isAlreadyLoggedIn = CommonUtils.GetPrefrences(AppResource.UserAlreadyLoggedInText, string.Empty);
                    var userId = CommonUtils.GetPrefrences(AppResource.UserIDText, string.Empty);
                    var phoneNo = CommonUtils.GetPrefrences(AppResource.PhoneNumberText1, string.Empty);
                    var userName = CommonUtils.GetPrefrences(AppResource.UserNameText, string.Empty);
                    var licenedKey = CommonUtils.GetPrefrences(AppResource.TokenText, string.Empty);
                    if (isAlreadyLoggedIn == AppResource.trueText && licenedKey != null)
                    {
                        Preferences.Set(AppResource.IsNumberPromptShownAtLaunch, 1);
                        CommonUtils.UserDetails.UserId = Convert.ToInt32(userId);
                        CommonUtils.UserDetails.MobileNo = phoneNo;
                        CommonUtils.UserDetails.UserName = userName;
                        // FirstOrDefault takes the first character of the user name, giving '\0'
                        // when the name is empty.
                        CommonUtils.InitalName = CommonUtils.UserDetails.UserName.FirstOrDefault();
                        CommonUtils.HitAPI = true;
                        // The hub is built and connected only when none exists yet. An existing
                        // connection is left in its current state, and GetInviteFriendData later
                        // reconnects it if needed.
                        if (ServiceChat.Instance.hubConnection == null)
                        {
                            ServiceChat.Instance.InitializeSignalR();
                            if (ServiceChat.Instance.hubConnection.State.ToString() != AppResource.ConnectedText)
                            {
                                await ServiceChat.Instance.Connect().ConfigureAwait(false);
                            }
                        }
                        Preferences.Set(AppResource.IsNumberPromptShownAtLaunch, 1);
                        // NotificationTypeId is compared with AppConstant.NotificationType values.
                        // Several types share a target page, and any unknown type lands on
                        // ShowsPage.
                        switch (CommonUtils.NotificationTypeId)
                        {
                            case (int)AppConstant.NotificationType.NewMessageLiveChatRoom:
                                await MainThread.InvokeOnMainThreadAsync(() =>
                                {
                                    Application.Current.MainPage =new NavigationPage(new ChatRoomPage());
                                }).ConfigureAwait(false);
                                break;
                            case (int)AppConstant.NotificationType.NewMessageInLiveChatRoom:
                                await MainThread.InvokeOnMainThreadAsync(() =>
                                {
                                    Application.Current.MainPage =new NavigationPage(new ChatRoomPage());
                                }).ConfigureAwait(false);
                                break;
                            case (int)AppConstant.NotificationType.NewCommentOnPersonResponse:
                                await MainThread.InvokeOnMainThreadAsync(() =>
                                {
                                    Application.Current.MainPage = new NavigationPage(new SeriesPromptCommentPage());
                                }).ConfigureAwait(false);
                                break;
                            case (int)AppConstant.NotificationType.FollowedYou:
                                // For a follow notification, PromptAndRoomId holds the follower's
                                // user id. A non-numeric value throws here, and the exception is
                                // logged by the outer catch.
                                CommonUtils.OtherUserId = Convert.ToInt32(CommonUtils.PromptAndRoomId);
                                await MainThread.InvokeOnMainThreadAsync(() =>
                                {
                                    Application.Current.MainPage = new NavigationPage(new OtherUserProfilePage());
                                }).ConfigureAwait(false);
                                break;
                            case (int)AppConstant.NotificationType.YouHaveBeenInivited:
                                // The invitation path hands all navigation to GetInviteFriendData,
                                // which catches and logs its own errors.
                                await GetInviteFriendData();
                                break;
                            case (int)AppConstant.NotificationType.NewCommentOnOwnPersonResponse:
                                await MainThread.InvokeOnMainThreadAsync(() =>
                                {
                                    Application.Current.MainPage = new NavigationPage(new SeriesPromptCommentPage());
                                }).ConfigureAwait(false);
                                break;
                            case (int)AppConstant.NotificationType.ChangedTheResponseAndHitNewCommentToOtherUsers:
                                // The comment-page details are fetched by numeric PromptAndRoomId
                                // and copied into shared prompt and show state before
                                // SeriesPromptPage opens.
                                var result = await MessageAndProfileServiceUtil.GetCommentPageDetails(Convert.ToInt32(CommonUtils.PromptAndRoomId)).ConfigureAwait(false);
                                // With no result or no Data, this case navigates nowhere and the
                                // splash page stays visible.
                                if (result != null && result.Data != null)
                                {
                                    CommonUtils.SwipedPromptDeatils = new Models.PromptsModel();
                                    CommonUtils.SelectedShowData = new Models.SearchData();
                                    CommonUtils.SwipedPromptDeatils.Prompt = result.Data.Prompt;
                                    CommonUtils.SwipedPromptDeatils.ShowName = result.Data.NameOfShow;
                                    CommonUtils.SelectedShowData.PosterURL = result.Data.PosterPath;
                                    CommonUtils.SelectedShowData.ShowName = result.Data.NameOfShow;
                                    CommonUtils.SelectedShowData.ShowId = result.Data.ShowId;
                                    CommonUtils.SwipedPromptDeatils.Season = result.Data.Season;
                                    CommonUtils.SwipedPromptDeatils.Episode = result.Data.Episode;
                                    // Here the prompt id comes from Data.Id, and the same season
                                    // and episode values fill both the general pair and the
                                    // chat-room pair.
                                    CommonUtils.SwipedPromptDeatils.Id = result.Data.Id;
                                    CommonUtils.SeasonNumber = result.Data.Season;
                                    CommonUtils.EpisodeNumber = result.Data.Episode;
                                    CommonUtils.EpisodeNumberForChatRoom = result.Data.Episode;
                                    CommonUtils.SeasonNumberForChatRoom = result.Data.Season;
                                    await MainThread.InvokeOnMainThreadAsync(() =>
                                    {
                                        Application.Current.MainPage = new NavigationPage(new SeriesPromptPage());
                                    }).ConfigureAwait(false);
                                }
                                break;
                            case (int)AppConstant.NotificationType.JoinUserJoinedMessage:
                                await MainThread.InvokeOnMainThreadAsync(() =>
                                {
                                    Application.Current.MainPage = new NavigationPage(new ChatRoomPage());
                                }).ConfigureAwait(false);
                                break;
                            default:
                                await MainThread.InvokeOnMainThreadAsync(() =>
                                {
                                    Application.Current.MainPage = new NavigationPage(new ShowsPage());
                                }).ConfigureAwait(false);
                                break;
                        }
                    }
                    else
                    {
                        // A notification launch without a stored login goes to WelcomePage, as a
                        // normal launch does.
                        await MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            Application.Current.MainPage = new NavigationPage (new WelcomePage());
                        }).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed Convert.ToInt32 or a hub connect error, ends
                // here with no navigation, so the splash page remains the main page.
                LogManager.Savelog("LoadData", ex);
            }        
        }
    }
}

/*
 * Backs a chat warning screen by reading the swiped prompt, the selected show and the user details
 * from static CommonUtils state, and exposing four commands. The constructor copies the prompt's
 * show, season and episode into bindable properties, so CommonUtils.SwipedPromptDeatils and
 * CommonUtils.SelectedShowData must already be set when the view model is built. The cross and
 * leave commands go back in the navigation stack. View prompt pushes a prompt page. Start new chat
 * asks the service for a room, makes sure the SignalR hub is connected, posts join messages, sets
 * shared CommonUtils flags and then pushes the chat room page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Services.ServicesChat;
using Braveno.Utility;
using Braveno.Views;
using Braveno.Views.ChatSection;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    public class ChatWarningViewModel : BaseViewModel
    {
        #region Private varibles
        private string posterUrl;
        private int statusValue;
        private string showName;
        private string seasonNumber;
        private string episodeNumber;
        private string episodeName;
        /// <summary>
        /// These five flags back the panel visibility properties. Nothing in this class assigns
        /// them, so they stay false unless a caller sets them through the public properties.
        /// </summary>
        private bool isSpoilerWarningVisible;
        private bool isChatFullVisible;
        private bool isTimeExpiredVisible;
        private bool isSenderChatFullVisible;
        private bool isSenderTimeExpiredVisible;
        #endregion

        #region Command
        /// <summary>
        /// The setters are private, and the constructor is the only place the commands are
        /// assigned.
        /// </summary>
        public ICommand CrossButtonCommand { private set; get; }
        public ICommand LeaveChatCommand { private set; get; }
        public ICommand StartNewChatCommand { private set; get; }
        public ICommand ViewPromptCommand { private set; get; }
        #endregion
        #region propertychanged
        /// <summary>
        /// Each setter raises PropertyChanged on every assignment, even when the new value equals
        /// the old one.
        /// </summary>
        public string PosterUrl
        {
            get
            {
                return posterUrl;
            }
            set
            {
                posterUrl = value;
                OnPropertyChanged(nameof(PosterUrl));
            }
        }

        public int StatusValue
        {
            get
            {
                return statusValue;
            }
            set
            {
                statusValue = value;
                OnPropertyChanged(nameof(StatusValue));
            }
        }

        public string ShowName
        {
            get
            {
                return showName;
            }
            set
            {
                showName = value;
                OnPropertyChanged(nameof(ShowName));
            }
        }

        public string SeasonNumber
        {
            get
            {
                return seasonNumber;
            }
            set
            {
                seasonNumber = value;
                OnPropertyChanged(nameof(SeasonNumber));
            }
        }

        public string EpisodeNumber
        {
            get
            {
                return episodeNumber;
            }
            set
            {
                episodeNumber = value;
                OnPropertyChanged(nameof(EpisodeNumber));
            }
        }

        public string EpisodeName
        {
            get
            {
                return episodeName;
            }
            set
            {
                episodeName = value;
                OnPropertyChanged(nameof(EpisodeName));
            }
        }

        public bool IsSpoilerWarningVisible
        {
            get
            {
                return isSpoilerWarningVisible;
            }
            set
            {
                isSpoilerWarningVisible = value;
                OnPropertyChanged(nameof(IsSpoilerWarningVisible));
            }
        }

        public bool IsChatFullVisible
        {
            get
            {
                return isChatFullVisible;
            }
            set
            {
                isChatFullVisible = value;
                OnPropertyChanged(nameof(IsChatFullVisible));
            }
        }

        public bool IsTimeExpiredVisible
        {
            get
            {
                return isTimeExpiredVisible;
            }
            set
            {
                isTimeExpiredVisible = value;
                OnPropertyChanged(nameof(IsTimeExpiredVisible));
            }
        }

        public bool IsSenderChatFullVisible
        {
            get
            {
                return isSenderChatFullVisible;
            }
            set
            {
                isSenderChatFullVisible = value;
                OnPropertyChanged(nameof(IsSenderChatFullVisible));
            }
        }

        public bool IsSenderTimeExpiredVisible
        {
            get
            {
                return isSenderTimeExpiredVisible;
            }
            set
            {
                isSenderTimeExpiredVisible = value;
                OnPropertyChanged(nameof(IsSenderTimeExpiredVisible));
            }
        }
        #endregion
        #region constructor
        /// <summary>
        /// GetShowDetails runs first inside the try. If it throws, for example because the shared
        /// prompt is null, the exception is logged and the four commands stay null, since they are
        /// assigned after it. IsBusy is set true and then reset by finally, so it always ends
        /// false.
        /// </summary>
        public ChatWarningViewModel()
        {
            try
            {
                GetShowDetails();
                IsBusy = true;
                CrossButtonCommand = new Command(() => CrossButtonCommandClicked());
                LeaveChatCommand = new Command(() => LeaveChatCommandClicked());
                StartNewChatCommand = new Command(() => StartNewChatCommandClicked());
                ViewPromptCommand = new Command(() => ViewPromptCommandClicked());
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ChatWarningViewModel", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
        #region method
        /// <summary>
        /// The season and episode texts are built by placing AppResource.SeasonText or
        /// AppResource.Episodetext before the raw value. Only EpisodeName has a null fallback. A
        /// null SwipedPromptDeatils or SelectedShowData throws here.
        /// </summary>
        public void GetShowDetails()
        {
            ShowName = CommonUtils.SwipedPromptDeatils.ShowName;
            PosterUrl = CommonUtils.SelectedShowData.PosterURL;
            SeasonNumber = AppResource.SeasonText + CommonUtils.SwipedPromptDeatils.Season;
            EpisodeNumber = AppResource.Episodetext + CommonUtils.SwipedPromptDeatils.Episode;
            EpisodeName = CommonUtils.SwipedPromptDeatils.EpisodeName ?? "";
        }

        /// <summary>
        /// There are three exits. A notification launch clears the IsNotificationClick flag and
        /// replaces the root with NotificationPage. A stack of one page or fewer also replaces the
        /// root, since there is nothing to pop back to. Otherwise the current page is popped.
        /// </summary>
        public async void CrossButtonCommandClicked()
        {
            try
            {

                if (CommonUtils.IsNotificationClick)
                {
                    CommonUtils.IsNotificationClick = false;
                    Application.Current.MainPage = new NotificationPage();
                }
                else if (Application.Current.MainPage.Navigation.NavigationStack.Count <= 1)
                {
                    Application.Current.MainPage = new NotificationPage();
                }
                else
                {
                    // ConfigureAwait(false) lets the code after the pop, including IsBusy = false,
                    // continue on a non-UI thread.
                    await Application.Current.MainPage.Navigation.PopAsync().ConfigureAwait(false);
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Application.Current.MainPage = new NotificationPage();
                LogManager.Savelog("CrossButtonCommandClicked", ex);
            }
        }

        /// <summary>
        /// LeaveChatShowHide is set before the pop, so the flag is already true when the page
        /// underneath becomes visible.
        /// </summary>
        public void LeaveChatCommandClicked()
        {
            try
            {
                CommonUtils.LeaveChatShowHide = true;
                // The pop is started but not awaited. IsBusy is cleared at once, and errors raised
                // later by the navigation do not reach this catch.
                Application.Current.MainPage.Navigation.PopAsync().ConfigureAwait(true);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogManager.Savelog("LeaveChatCommandClicked", ex);
            }
        }

        /// <summary>
        /// Builds a room request from the shared user and prompt, with notifications turned off.
        /// Only a 200 status continues. Any other status goes straight to finally, which just
        /// clears IsBusy and shows nothing to the user.
        /// </summary>
        public async void StartNewChatCommandClicked()
        {
            try
            {
                IsBusy = true;
                RightSwipeCreateChattingRoomRequest request = new RightSwipeCreateChattingRoomRequest();
                request.Author = CommonUtils.UserDetails.UserName;
                request.PromptId = CommonUtils.SwipedPromptDeatils.Id;
                request.UserId = CommonUtils.UserDetails.UserId;
                request.Episode = CommonUtils.SwipedPromptDeatils.Episode;
                request.Season = CommonUtils.SwipedPromptDeatils.Season;
                request.ShowId = CommonUtils.SelectedShowData.ShowId;
                request.IsSendNotification = false;
                var chatRoomResponse = await Services.SharedServices.ServiceUtil.RightSwipeCreateChattingRoom(request).ConfigureAwait(false);
                if (chatRoomResponse.StatusCode == 200)
                {
                    // The room id and count are stored in CommonUtils before any hub work, because
                    // the messages and the group join below read CommonUtils.RoomId.
                    CommonUtils.RoomId = chatRoomResponse.RoomID;
                    CommonUtils.RoomCount = chatRoomResponse.RoomCount;

                    try
                    {
                        // The hub state is compared as a string against
                        // AppResource.DisconnectedText. A match re-initialises SignalR and
                        // reconnects on the main thread. Failures are only logged, so the flow
                        // continues to the connected check below.
                        await MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.DisconnectedText)
                            {
                                ServiceChat.Instance.InitializeSignalR();
                                await ServiceChat.Instance.Connect().ConfigureAwait(false);
                            }
                        }).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        LogManager.Savelog("StartNewChatCommandClicked", ex);
                    }
                    // If the hub is still not in the state matching ConnectedText, nothing further
                    // happens. No page is pushed, and finally clears IsBusy.
                    if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.ConnectedText)
                    {
                        // A RoomCount of 1 means this user is alone in the room. In that case the
                        // timer flags are cleared and two system messages with sender "0" are
                        // posted: the first-one notice, then the joined notice. With more members,
                        // both timer flags are set and only the joined notice is sent.
                        if (chatRoomResponse.RoomCount == 1)
                        {
                            CommonUtils.IsTimerStarted = false;
                            CommonUtils.IsRoomCountFlag = false;
                            await ServiceChat.Instance.SendMessageToGroup(CommonUtils.RoomId.ToString(), "0", AppResource.YouTheFirstOneHereWeNotifyYouWhenOthersJoinText, "", DateTime.UtcNow, true).ConfigureAwait(false);
                            await ServiceChat.Instance.SendMessageToGroup(CommonUtils.RoomId.ToString(), "0", CommonUtils.UserDetails.UserName + AppResource.HasJoinedText, "", DateTime.UtcNow, true).ConfigureAwait(false);
                        }
                        else
                        {
                            CommonUtils.IsTimerStarted = true;
                            CommonUtils.IsRoomCountFlag = true;
                            await ServiceChat.Instance.SendMessageToGroup(CommonUtils.RoomId.ToString(), "0", CommonUtils.UserDetails.UserName + AppResource.HasJoinedText, "", DateTime.UtcNow, true).ConfigureAwait(false);
                        }
                        // StopService and HitAPI are set on either side of the group join, and the
                        // pages that follow can read them from CommonUtils.
                        CommonUtils.StopService = true;
                        ServiceChat.Instance.JoinGroup(CommonUtils.RoomId.ToString());
                        CommonUtils.HitAPI = true;
                        // The prompt font size follows the prompt length. Up to 120 characters
                        // gives 30, 121 to 220 gives 20, and 221 to 320 gives 10. For example, a
                        // 150-character prompt gets 20. A prompt longer than 320 keeps its
                        // previous PromptFontSize, and a null Prompt throws into the outer catch.
                        if (CommonUtils.SwipedPromptDeatils.Prompt.Length <= 120)
                        {
                            CommonUtils.SwipedPromptDeatils.PromptFontSize = 30;
                        }
                        else if (CommonUtils.SwipedPromptDeatils.Prompt.Length > 120 && CommonUtils.SwipedPromptDeatils.Prompt.Length <= 220)
                        {
                            CommonUtils.SwipedPromptDeatils.PromptFontSize = 20;
                        }
                        else if (CommonUtils.SwipedPromptDeatils.Prompt.Length > 220 && CommonUtils.SwipedPromptDeatils.Prompt.Length <= 320)
                        {
                            CommonUtils.SwipedPromptDeatils.PromptFontSize = 10;
                        }
                        // The push is dispatched without awaiting it, so finally clears IsBusy
                        // before ChatRoomPage appears. Exceptions thrown inside that push are not
                        // caught here.
                        MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new ChatRoomPage()).ConfigureAwait(false);
                        }).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("StartNewChatCommandClicked", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Copies the swiped prompt's season and episode into the shared CommonUtils fields, then
        /// pushes SeriesPromptPage. The copy happens before the push, so the values are already set
        /// when that page is created.
        /// </summary>
        public async void ViewPromptCommandClicked()
        {
            try
            {
                CommonUtils.SeasonNumber = CommonUtils.SwipedPromptDeatils.Season;
                CommonUtils.EpisodeNumber= CommonUtils.SwipedPromptDeatils.Episode;
                await Application.Current.MainPage.Navigation.PushAsync(new SeriesPromptPage()).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                // IsBusy is cleared in both catch and finally. After an exception it ends false
                // either way.
                IsBusy = false;
                LogManager.Savelog("ViewPromptCommandClicked", ex);
            }
            finally
            {
                IsBusy = false;
            }
            
        }
        #endregion
    }
}

/*
 * Drives the prompt deck for one show: it loads the show's prompts for a season and episode from
 * the server, turns each into a display card, and pages a carousel through them one episode at a
 * time. GetPromptData fills the shared CommonUtils.TempPromptList. PromptRecord copies the first
 * episode's cards from it into Prompts and adds a trailing create-a-prompt card.
 * SwipePromptCommandFunc copies the card in view into the header, like and chat properties and
 * into CommonUtils.SelectedPromptData, which the like, chat, create-prompt and analytics code then
 * read. The arrow commands swap Prompts to the previous or next episode, found in TempPromptList
 * by temp id. SignalR handlers wired in the constructor keep like, comment and room counts live,
 * and a five-second timer reconnects the hub until CommonUtils.StopChatServices is set.
 */
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Interfaces;
using Braveno.Models;
using Braveno.Services.AmplitudeServices;
using Braveno.Services.ServicesChat;
using static Braveno.Services.SharedServices;
using Braveno.Utility;
using Braveno.Views;
using Braveno.Views.ChatSection;
using Braveno.Views.PromptSection;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    public class SeriesPromptViewModel : BaseViewModel
    {
        /// <summary>
        /// Re-entrancy guard for the two arrow commands. Each sets it on entry and clears it in its
        /// finally block, so a second tap that arrives while a carousel rebuild is running returns
        /// at once instead of rebuilding Prompts twice.
        /// </summary>
        public bool IsPricessing;
        #region Fields
        private LinearGradientBrush _backgroundGradient;
        private string promptLikeImage;
        private string promptNumberCount;
        private int promptLikeCount;
        private ObservableCollection<PromptsModel> prompts;
        private bool isCommentSectionVisible;
        private bool isAndroidIndicatorVisible;
        private bool isIosIndicatorVisible;
        private bool isEpisodeLabelVisible;
        private int showID;
        private bool swipePromptFrame;
        private bool isLeftArrowTextVisible;
        private string seasonRightArrowText;
        private string episodeRightArrowText;
        private string seasonLeftArrowText;
        private string episodeLeftArrowText;
        private bool isRightArrowTextVisible;
        private bool isChatButtonVisible;
        private string showName;
        private string episodeName;
        private bool isMessageFrameVisible;
        private bool isSwipeFrameVisible;
        private bool isSwipeFrameNotVisible;
        private bool isLikeFrameVisible;
        private bool isSeasonEpisodeVisible;
        private string episodeNumber;
        private string commentText;
        private string seasonNumber;
        private string posterURL;
        public ObservableCollection<PromptsModel> ShowImages = new ObservableCollection<PromptsModel>();
        private int promptCount;
        private string userName;
        /// <summary>
        /// Built from the signed-in user's phone number when the view model is created.
        /// SendDataToAmplitude sends every analytics event of this view model through this one
        /// instance.
        /// </summary>
        private Amplitude amplitude = new Amplitude(CommonUtils.UserDetails.PhoneNumber, null);
        private int carouselPosition;
        /// <summary>
        /// Starts as the plain chat image. SubmitRightSwipeData compares against this exact value
        /// to decide whether a room must be requested first. SwipePromptCommandFunc switches it to
        /// the go-live image for cards whose episode room was already joined.
        /// </summary>
        private string chatButtonImage = AppResource.ChatButtonText;
        private bool episodeRecapVisible;
        private string episodeRecapText;
        private bool seriesPromptShowDetails;
        /// <summary>
        /// Set true by LeftArrowClicked when it loads an earlier episode into Prompts, and false
        /// when it only steps back one card inside the current episode.
        /// </summary>
        public bool isScrollWork { get; set; }
        #endregion

        #region Commands
        public ICommand AddCommand { get; set; }

        public ICommand CreatePromptCommand { get; set; }

        public ICommand EditCommand { get; set; }

        public ICommand SearchCommand { get; set; }

        public ICommand SwipingCommand { get; set; }

        public ICommand BravenoTextCommand { get; set; }

        public ICommand BackCommand { get; set; }

        public ICommand ExpandCommand { get; set; }

        public ICommand LeftArrowCommand { get; set; }

        public ICommand RightArrowCommand { get; set; }

        public ICommand ChatButtonCommand { get; set; }

        public ICommand CrossButtonCommand { get; set; }

        public ICommand EpisodeRecapCommand { get; set; }

        public ICommand LikePromptCommand { get; set; }

        public ICommand PromptLinkCommand { get; set; }
        #endregion

        /// <summary>
        /// Checked by BackButtonClick and CrossButtonCommandClick, which do nothing at all while it
        /// is false.
        /// </summary>
        public bool isCommandWork { get; set; } = true;


        #region Constructor
        public SeriesPromptViewModel()
        {
            // Field initializers, including the amplitude instance above, have already run by this
            // point; Track is only called later, through SendDataToAmplitude.
            Amplitude.Initialize("YOUR_AMPLITUDE_API_KEY");
            CarouselPosition = 0;
            // Lets the group-member-count handler below forward updates. Every exit path (back,
            // Braveno text) sets this back to false.
            CommonUtils.CheckedFlag = true;
            // Default layout: the comment row, like row, season/episode header and swipe frame
            // show until a load or a swipe onto the create card hides them.
            IsCommentSectionVisible = true;
            IsLikeFrameVisible = true;
            IsSeasonEpisodeVisible = true;
            SwipePromptFrame = true;
            PromptCount = 0;
            Prompts = new ObservableCollection<PromptsModel>();
            // Resets the shared prompt cache for this deck. GetPromptData appends to it and the
            // arrow commands search it by temp id, so cards cached for another show must not
            // remain in it.
            CommonUtils.TempPromptList = new ObservableCollection<PromptsModel>();
            // Header values come from the user and show chosen before this page opened, so
            // CommonUtils.UserDetails and CommonUtils.SelectedShowData must already be set or the
            // constructor throws.
            UserName = CommonUtils.UserDetails.UserName;
            PosterURL = CommonUtils.SelectedShowData.PosterURL;
            ShowName = CommonUtils.SelectedShowData.ShowName;
            ShowID = CommonUtils.SelectedShowData.ShowId;


            // The commands are thin wrappers. The async ones use ConfigureAwait(false), so any
            // work they do after an await may run off the UI thread, which is why the handlers
            // marshal navigation back with MainThread.
            ChatButtonCommand = new Command(() => ChatButtonClicked());
            BravenoTextCommand = new Command(() => BravenoTextClicked());
            CreatePromptCommand = new Command(() => CreatePromptClicked());
            LeftArrowCommand = new Command(() => LeftArrowClicked());
            RightArrowCommand = new Command(() => RightArrowClicked());
            ExpandCommand = new Command(async () => await ExpandCommandClick().ConfigureAwait(false));
            BackCommand = new Command(async () => await BackButtonClick().ConfigureAwait(false));
            CrossButtonCommand = new Command(async () => await CrossButtonCommandClick().ConfigureAwait(false));
            // The recap and link commands get the card as their command parameter; the handlers
            // test or cast it to PromptsModel themselves.
            EpisodeRecapCommand = new Command((param) => EpisodeRecapCommandClicked(param));
            PromptLinkCommand = new Command((param) => PromptLinkClicked(param));
            LikePromptCommand = new Command(() => LikePromptCommandClicked());
            // Opens show selection for creating a prompt on top of the current navigation stack,
            // unlike CreatePromptClicked, which goes to the prompt type page.
            AddCommand = new Command(async () => await Application.Current.MainPage.Navigation.PushAsync(new SelectShowToCreatePromptPage()).ConfigureAwait(true));
            // Cleared on entry. The back, Braveno-text and chat-entry paths set it true again when
            // the deck is left.
            CommonUtils.StopService = false;
            // The two loading indicators are chosen by platform name: on Android or iOS exactly
            // one is true, and on any other platform both stay false.
            IsAndroidIndicatorVisible = Device.RuntimePlatform == "Android";
            IsIosIndicatorVisible = Device.RuntimePlatform == "iOS";

            // Handlers are wired only when the hub object already exists. The subscriptions
            // returned by On are not stored, so they stay attached to the connection after this
            // page is left.
            if (ServiceChat.Instance.hubConnection != null)
            {
                // Room size broadcast. It stores the count, prompt id and user name in shared
                // state, then notifies subscribers only when the update came from another user and
                // the deck has not been exited, since every exit path clears CheckedFlag.
                ServiceChat.Instance.hubConnection.On<int, string, int, int>(AppResource.GetGroupMemberCountText, (count, userName, promptId, userId) =>
                {
                    try
                    {
                        CommonUtils.RoomCount = count;
                        CommonUtils.PromptIdChange = promptId;
                        CommonUtils.UserExitName = userName;
                        if (userId != CommonUtils.UserDetails.UserId)
                        {
                            //update room count
                            if (CommonUtils.CheckedFlag)
                            {
                                // The shared values are written before the message is sent, so a
                                // subscriber that handles it reads the new count.
                                MessagingCenter.Send(this, AppResource.UpdateCounterText);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.Savelog("SeriesPromptViewModel", ex);
                    }
                });
                // Like broadcast for one prompt. usercount becomes the displayed total, and the id
                // list decides whether the heart is filled for the current user.
                ServiceChat.Instance.hubConnection.On<int, string, int>(AppResource.LikeLiveCounterPromptText, (usercount, userIds, promptId) =>
                {
                    try
                    {
                        // The header label and heart change only when the update is for the card
                        // that is currently selected; the matching card in Prompts is refreshed in
                        // every case below.
                        if (promptId == CommonUtils.SelectedPromptData.Id)
                        {
                            PromptLikeCount = usercount;
                            // Membership is tested against the whole ids in the id string.
                            PromptLikeImage = CommonUtils.IsUserInIds(userIds, CommonUtils.UserDetails.UserId.ToString()) ? AppResource.LikeHeartText : AppResource.DislikeHeartText;
                            // Label rules, the same as in SwipePromptCommandFunc and
                            // GetPromptData. A count of 0 gives the bare like text and 1 gives "1"
                            // plus it. From 1000 up the count is shown in thousands with at most
                            // one decimal: 2340 / 1000.0 = 2.34, which formats with "0.#" as
                            // "2.3", followed by the K and likes texts.
                            switch (PromptLikeCount)
                            {
                                case 0:
                                    PromptNumberCount = AppResource.LikeText;
                                    break;
                                case 1:
                                    PromptNumberCount = 1.ToString() + AppResource.LikeText;
                                    break;
                                default:
                                    PromptNumberCount = PromptLikeCount >= 1000 ? (PromptLikeCount / 1000.0).ToString("0.#") + AppResource.KText + AppResource.LikesText : PromptLikeCount.ToString() + AppResource.LikesText;
                                    break;
                            }
                        }
                        // Writing the new state back into the card keeps it correct when the user
                        // swipes back to that card, because SwipePromptCommandFunc reads
                        // PromptLike and PromptLikeCount from the card itself.
                        var promptToBeUpdated = Prompts.Where((x) => x.Id == promptId).FirstOrDefault();
                        promptToBeUpdated.PromptLike = CommonUtils.IsUserInIds(userIds, CommonUtils.UserDetails.UserId.ToString()) ? 1 : 0;
                        promptToBeUpdated.PromptLikeCount = usercount;
                    }
                    catch (Exception exception)
                    {
                        LogManager.Savelog(AppResource.LikeLiveCounterPromptText, exception);
                    }
                });

                // Comment count broadcast. The prompt id arrives as text; Convert.ToInt32 throws
                // on non-numeric input, and in that case the catch logs the error and no message
                // is sent.
                ServiceChat.Instance.hubConnection.On<int, string>(AppResource.UpdateCommentCounterText, (counter, promptId) =>
                {
                    try
                    {
                        CommonUtils.PromptCommentCount = counter;
                        CommonUtils.PromptIdCommentCount = Convert.ToInt32(promptId);
                        // Both shared values are set before the message goes out, so a subscriber
                        // sees the count and the prompt it belongs to together.
                        MessagingCenter.Send(this, AppResource.UpdateCommentCounterText);
                    }
                    catch (Exception ex)
                    {
                        LogManager.Savelog("SeriesPromptViewModel", ex);
                    }
                });
            }
            // Polls the hub every five seconds. Returning false ends the timer once
            // CommonUtils.StopChatServices is set; otherwise the connection check is queued on the
            // main thread and true keeps the timer running.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                if (CommonUtils.StopChatServices)
                    return false;
                else
                {
                    MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        CheckSignalRConnection();
                    });
                    return true;
                }
            });
        }
        #endregion

        #region Properties
        public LinearGradientBrush BackgroundGradient
        {
            get { return _backgroundGradient; }
            set
            {
                _backgroundGradient = value;
                OnPropertyChanged("BackgroundGradient");
            }
        }
        public string PromptLikeImage
        {
            get { return promptLikeImage; }
            set
            {
                promptLikeImage = value;
                OnPropertyChanged("PromptLikeImage");
            }
        }
        public string PromptNumberCount
        {
            get { return promptNumberCount; }
            set
            {
                promptNumberCount = value;
                OnPropertyChanged("PromptNumberCount");
            }
        }
        public int PromptLikeCount
        {
            get { return promptLikeCount; }
            set
            {
                promptLikeCount = value;
                OnPropertyChanged("PromptLikeCount");
            }
        }
        /// <summary>
        /// Replaced wholesale by PromptRecord and the arrow commands. The setter raises the change
        /// so the carousel binds to the new collection, and later Add calls are reported by the
        /// collection itself.
        /// </summary>
        public ObservableCollection<PromptsModel> Prompts
        {
            get { return prompts; }
            set
            {
                prompts = value;
                OnPropertyChanged("Prompts");
            }
        }

        public bool IsCommentSectionVisible
        {
            get { return isCommentSectionVisible; }
            set
            {
                isCommentSectionVisible = value;
                OnPropertyChanged("IsCommentSectionVisible");
            }
        }
        public bool IsAndroidIndicatorVisible
        {
            get { return isAndroidIndicatorVisible; }
            set
            {
                isAndroidIndicatorVisible = value;
                OnPropertyChanged("IsAndroidIndicatorVisible");
            }
        }
        public bool IsIosIndicatorVisible
        {
            get { return isIosIndicatorVisible; }
            set
            {
                isIosIndicatorVisible = value;
                OnPropertyChanged("IsIosIndicatorVisible");
            }
        }
        public bool IsEpisodeLabelVisible
        {
            get { return isEpisodeLabelVisible; }
            set
            {
                isEpisodeLabelVisible = value;
                OnPropertyChanged("IsEpisodeLabelVisible");
            }
        }
        public int ShowID
        {
            get { return showID; }
            set
            {
                showID = value;
                OnPropertyChanged("ShowID");
            }
        }
        public bool SwipePromptFrame
        {
            get { return swipePromptFrame; }
            set
            {
                swipePromptFrame = value;
                OnPropertyChanged("SwipePromptFrame");
            }
        }
        public bool IsLeftArrowTextVisible
        {
            get { return isLeftArrowTextVisible; }
            set
            {
                isLeftArrowTextVisible = value;
                OnPropertyChanged("IsLeftArrowTextVisible");
            }
        }
        public string SeasonRightArrowText
        {
            get { return seasonRightArrowText; }
            set
            {
                seasonRightArrowText = value;
                OnPropertyChanged("SeasonRightArrowText");
            }
        }
        public string EpisodeRightArrowText
        {
            get { return episodeRightArrowText; }
            set
            {
                episodeRightArrowText = value;
                OnPropertyChanged("EpisodeRightArrowText");
            }
        }
        public string SeasonLeftArrowText
        {
            get { return seasonLeftArrowText; }
            set
            {
                seasonLeftArrowText = value;
                OnPropertyChanged("SeasonLeftArrowText");
            }
        }
        public string EpisodeLeftArrowText
        {
            get { return episodeLeftArrowText; }
            set
            {
                episodeLeftArrowText = value;
                OnPropertyChanged("EpisodeLeftArrowText");
            }
        }
        public bool IsRightArrowTextVisible
        {
            get { return isRightArrowTextVisible; }
            set
            {
                isRightArrowTextVisible = value;
                OnPropertyChanged("IsRightArrowTextVisible");
            }
        }

        public bool IsChatButtonVisible
        {
            get { return isChatButtonVisible; }
            set
            {
                isChatButtonVisible = value;
                OnPropertyChanged("IsChatButtonVisible");
            }
        }

        public string ChatButtonImage
        {
            get { return chatButtonImage; }
            set
            {
                chatButtonImage = value;
                OnPropertyChanged("ChatButtonImage");
            }
        }

        public string ShowName
        {
            get { return showName; }
            set
            {
                showName = value;
                OnPropertyChanged("ShowName");
            }
        }
        public string EpisodeName
        {
            get { return episodeName; }
            set
            {
                episodeName = value;
                OnPropertyChanged("EpisodeName");
            }
        }
        public bool IsMessageFrameVisible
        {
            get { return isMessageFrameVisible; }
            set
            {
                isMessageFrameVisible = value;
                OnPropertyChanged("IsMessageFrameVisible");
            }
        }
        public bool IsSwipeFrameVisible
        {
            get { return isSwipeFrameVisible; }
            set
            {
                isSwipeFrameVisible = value;
                OnPropertyChanged("IsSwipeFrameVisible");
            }
        }
        /// <summary>
        /// GetPromptData always sets this as the inverse of IsSwipeFrameVisible.
        /// </summary>
        public bool IsSwipeFrameNotVisible
        {
            get { return isSwipeFrameNotVisible; }
            set
            {
                isSwipeFrameNotVisible = value;
                OnPropertyChanged("IsSwipeFrameNotVisible");
            }
        }
        public bool IsLikeFrameVisible
        {
            get { return isLikeFrameVisible; }
            set
            {
                isLikeFrameVisible = value;
                OnPropertyChanged("IsLikeFrameVisible");
            }
        }
        public bool IsSeasonEpisodeVisible
        {
            get { return isSeasonEpisodeVisible; }
            set
            {
                isSeasonEpisodeVisible = value;
                OnPropertyChanged("IsSeasonEpisodeVisible");
            }
        }
        public string EpisodeNumber
        {
            get { return episodeNumber; }
            set
            {
                episodeNumber = value;
                OnPropertyChanged("EpisodeNumber");
            }
        }
        public string CommentText
        {
            get { return commentText; }
            set
            {
                commentText = value;
                OnPropertyChanged("CommentText");
            }
        }
        public string SeasonNumber
        {
            get { return seasonNumber; }
            set
            {
                seasonNumber = value;
                OnPropertyChanged("SeasonNumber");
            }
        }
        public string PosterURL
        {
            get { return posterURL; }
            set
            {
                posterURL = value;
                OnPropertyChanged("PosterURL");
            }
        }
        public int PromptCount
        {
            get { return promptCount; }
            set
            {
                promptCount = value;
                OnPropertyChanged("PromptCount");
            }
        }
        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                OnPropertyChanged("UserName");
            }
        }
        /// <summary>
        /// Index into Prompts of the card in view. The arrow commands move it and compare it with
        /// Prompts.Count - 1, which is the trailing create card.
        /// </summary>
        public int CarouselPosition
        {
            get { return carouselPosition; }
            set
            {
                carouselPosition = value;
                OnPropertyChanged("CarouselPosition");
            }
        }
        public bool EpisodeRecapVisible
        {
            get { return episodeRecapVisible; }
            set
            {
                episodeRecapVisible = value;
                OnPropertyChanged("EpisodeRecapVisible");
            }
        }
        public string EpisodeRecapText
        {
            get { return episodeRecapText; }
            set
            {
                episodeRecapText = value;
                OnPropertyChanged("EpisodeRecapText");
            }
        }
        /// <summary>
        /// Toggled together with SwipePromptFrame and EpisodeRecapVisible. The recap command turns
        /// details and the swipe frame off and the recap on, and the cross command reverses all
        /// three.
        /// </summary>
        public bool SeriesPromptShowDetails
        {
            get { return seriesPromptShowDetails; }
            set
            {
                seriesPromptShowDetails = value;
                OnPropertyChanged("SeriesPromptShowDetails");
            }
        }
        #endregion

        #region Commands Defination
        /// <summary>
        /// Handles click event for a prompt's hyperlink
        /// </summary>
        public async void PromptLinkClicked(object promptModel)
        {
            try
            {
                // Any parameter that is not a PromptsModel is ignored.
                if (promptModel is PromptsModel data)
                {
                    // The fixed invite link opens the system share sheet with the invitation text
                    // instead of a browser. Every other value, including an empty one, goes to
                    // Browser.OpenAsync, and any failure is logged.
                    if (!string.IsNullOrWhiteSpace(data.PromptHyperlink) && data.PromptHyperlink.Equals(@"https://invite.example/inviteUser"))
                    {
                        await Share.RequestAsync(new ShareTextRequest
                        {
                            Text = AppResource.InvitationText,
                            Title = AppResource.BravenoText
                        }).ConfigureAwait(false);
                    }
                    else
                    {
                        await Browser.OpenAsync(data.PromptHyperlink, BrowserLaunchMode.SystemPreferred);
                    }
                }
            }
            catch (Exception exception)
            {
                LogManager.Savelog("PromptLinkClicked", exception);
            }
        }
        /// <summary>
        /// Check SignalR is connected or not
        /// </summary>
        public async void CheckSignalRConnection()
        {
            try
            {
                // The connection state is compared as text against a resource string, so that
                // resource must spell the HubConnectionState name exactly for the reconnect to
                // trigger.
                if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.DisconnectedText)
                {
                    await ServiceChat.Instance.Connect();
                }
            }
            catch (Exception exception)
            {
                LogManager.Savelog("CheckSignalRConnection", exception);
            }
        }
        /// <summary>
        /// Handles click event for user prompt comments
        /// </summary>
        private async Task ExpandCommandClick()
        {
            try
            {
                // The analytics event is sent before the comment page opens. It reads
                // CommonUtils.SelectedPromptData, so it describes the card in view.
                SendDataToAmplitude(AppResource.prompt_deck_comments_enteredText);
                // Wrapped in InvokeOnMainThreadAsync so the modal push runs on the UI thread,
                // whichever thread calls this.
                await MainThread.InvokeOnMainThreadAsync(async () => await Application.Current.MainPage.Navigation.PushModalAsync(new SeriesPromptCommentPage()));
            }
            catch (Exception exception)
            {
                LogManager.Savelog("ExpandCommandClick", exception);
            }
        }
        /// <summary>
        /// Handles action of episode recap button
        /// </summary>
        public async void EpisodeRecapCommandClicked(object promptsModel)
        {
            //prompts page expand view off
            SeriesPromptShowDetails = false;
            // These three flags are set before the try, so the recap panel shows even if reading
            // the card below fails.
            SwipePromptFrame = false;
            EpisodeRecapVisible = true;
            try
            {
                var data = promptsModel as PromptsModel;
                EpisodeRecapText = data.OverView;
                // The recap font steps down with the overview's length: up to 80 characters gives
                // 30, 81 to 120 gives 20, 121 to 300 gives 16, and anything longer gives 12. A
                // 100-character overview gets 20. The size is stored on the card, not on the view
                // model.
                data.EpisodeFontSize = data.OverView.Length <= 80 ? 30 : data.OverView.Length > 80 && data.OverView.Length <= 120 ? 20 : data.OverView.Length > 120 && data.OverView.Length <= 300 ? 16 : 12;
            }
            catch (Exception exception)
            {
                LogManager.Savelog("EpisodeRecapCommandClicked", exception);
            }
        }

        /// <summary>
        /// Leaves the deck. Every path sets StopService and HitAPI true and clears CheckedFlag and
        /// both drag flags, so room count updates stop being forwarded; the paths differ only in
        /// where navigation goes.
        /// </summary>
        public async Task BackButtonClick()
        {
            try
            {
                // custom code to stop more commands calling simultaneously
                if (isCommandWork)
                {
                    #region NotificationClick
                    // When the deck was opened from a notification, a new ShowsPage root replaces
                    // the whole navigation stack instead of popping. The notification flag is also
                    // cleared, so the next back press takes the normal path.
                    if (CommonUtils.IsNotificationClick)
                    {
                        CommonUtils.StopService = true;
                        CommonUtils.CheckedFlag = false;
                        CommonUtils.IsLastItemDragged = false;
                        CommonUtils.IsFirstItemDragged = false;
                        CommonUtils.IsNotificationClick = false;
                        CommonUtils.HitAPI = true;
                        Application.Current.MainPage = new NavigationPage(new ShowsPage());
                    }
                    #endregion
                    else
                    {
                        CommonUtils.StopService = true;
                        CommonUtils.CheckedFlag = false;
                        CommonUtils.IsLastItemDragged = false;
                        CommonUtils.IsFirstItemDragged = false;
                        // NevigatePromptDeck values 1 and 2 also reset to a fresh ShowsPage root
                        // and are then cleared to 0. Any other value pops just this page off the
                        // stack.
                        if (CommonUtils.NevigatePromptDeck == 2 || CommonUtils.NevigatePromptDeck == 1)
                        {
                            CommonUtils.NevigatePromptDeck = 0;
                            CommonUtils.HitAPI = true;
                            Application.Current.MainPage = new NavigationPage(new ShowsPage());
                        }
                        else
                        {
                            CommonUtils.HitAPI = true;
                            await Application.Current.MainPage.Navigation.PopAsync().ConfigureAwait(true);
                        }
                    }
                }

            }
            catch (Exception exception)
            {
                LogManager.Savelog("BackButtonClick", exception);
            }
        }

        /// <summary>
        /// Closes the episode recap and restores the details and swipe frame, reversing the flags
        /// set by EpisodeRecapCommandClicked.
        /// </summary>
        public async Task CrossButtonCommandClick()
        {
            try
            {
                if (isCommandWork)
                {
                    SeriesPromptShowDetails = true;
                    SwipePromptFrame = true;
                    EpisodeRecapVisible = false;
                }
            }
            catch (Exception exception)
            {
                LogManager.Savelog("BackButtonClick", exception);
            }
        }

        /// <summary>
        /// Syncs the view model to the card now in view. Real prompt cards get a PromptTempId from
        /// 1 upward. The trailing create card is built without one, so its 0 sends it to the else
        /// branch, which hides chat, comments and likes and shows the arrow labels instead.
        /// </summary>
        public async Task SwipePromptCommandFunc(object val)
        {
            try
            {
                if (val is PromptsModel data)
                {
                    if (PromptCount >= 1 && data.PromptTempId != 0)
                    {
                        if (Prompts != null && Prompts.Count != 0)
                        {
                            // This card becomes the selected prompt that the like, chat,
                            // create-prompt and analytics code read.
                            CommonUtils.SelectedPromptData = Prompts.Where((x) => x.PromptTempId == data.PromptTempId).FirstOrDefault();
                            SeasonNumber = AppResource.SeasonText + Prompts.Where((x) => x.PromptTempId == data.PromptTempId).FirstOrDefault().Season.ToString();

                            // The raw season and episode numbers are also stored for the chat
                            // page, next to the labelled strings shown here.
                            CommonUtils.SeasonNumberForChatPage = Prompts.Where((x) => x.PromptTempId == data.PromptTempId).FirstOrDefault().Season;
                            EpisodeNumber = AppResource.Episodetext + Prompts.Where((x) => x.PromptTempId == data.PromptTempId).FirstOrDefault().Episode.ToString();
                            CommonUtils.EpisodeNumberForChatPage = Prompts.Where((x) => x.PromptTempId == data.PromptTempId).FirstOrDefault().Episode;

                            EpisodeName = "\"" + Prompts.Where((x) => x.PromptTempId == data.PromptTempId).FirstOrDefault().EpisodeName + "\"";
                            CommentText = Prompts.Where((x) => x.PromptTempId == data.PromptTempId).FirstOrDefault().CommentText;
                            // PromptNumberCount is first taken from the card's stored label, then
                            // rebuilt by the switch below from PromptLikeCount, which the like
                            // broadcast may have updated on the card.
                            PromptNumberCount = Prompts.Where((x) => x.PromptTempId == data.PromptTempId).FirstOrDefault().PromptCount;
                            PromptLikeCount = Prompts.Where((x) => x.PromptTempId == data.PromptTempId).FirstOrDefault().PromptLikeCount;
                            PosterURL = Prompts.Where((x) => x.PromptTempId == data.PromptTempId).FirstOrDefault().PosterPath;
                            // The room follows the selected card; SubmitRightSwipeData writes the
                            // room id into every card of an episode once its room is joined.
                            CommonUtils.RoomId = CommonUtils.SelectedPromptData.RoomId;
                            switch (PromptLikeCount)
                            {
                                case 0:
                                    PromptNumberCount = AppResource.LikeText;
                                    break;
                                case 1:
                                    PromptNumberCount = 1.ToString() + AppResource.LikeText;
                                    break;
                                default:
                                    PromptNumberCount = PromptLikeCount >= 1000 ? (PromptLikeCount / 1000.0).ToString("0.#") + AppResource.KText + AppResource.LikesText : PromptLikeCount.ToString() + AppResource.LikesText;
                                    break;
                            }
                            // PromptLike 0 means this user has not liked the prompt and shows the
                            // empty heart; any other value fills it.
                            PromptLikeImage = Prompts.Where((x) => x.PromptTempId == data.PromptTempId).FirstOrDefault().PromptLike == 0 ? AppResource.DislikeHeartText : AppResource.LikeHeartText;

                            // IsSwipe marks cards of an episode whose room has been joined. For
                            // those cards the button shows the go-live image, and a tap opens the
                            // chat page without a new room request.
                            ChatButtonImage = data.IsSwipe ? AppResource.GoLiveChatButtonText : AppResource.ChatButtonText;
                            IsChatButtonVisible = true;
                            IsCommentSectionVisible = true;
                            IsLikeFrameVisible = true;
                            IsRightArrowTextVisible = false;
                            IsLeftArrowTextVisible = false;
                        }
                    }
                    else
                    {
                        // Arrow view for the create card, or when the cache is empty. Chat,
                        // comments and likes are hidden, and the left labels repeat the header of
                        // the last real card, because SeasonNumber and EpisodeNumber are not
                        // changed on this branch.
                        IsChatButtonVisible = false;
                        IsCommentSectionVisible = false;
                        IsLikeFrameVisible = false;
                        IsRightArrowTextVisible = true;
                        IsLeftArrowTextVisible = true;
                        SeasonLeftArrowText = SeasonNumber;
                        EpisodeLeftArrowText = EpisodeNumber;
                        // The right labels preview the next episode. Its first TempPromptList
                        // entry has the temp id one past the last real card, Prompts[Count - 2],
                        // because the last item is the create card. Example: cards with ids 1, 2
                        // and 3 plus the create card give Count 4; Prompts[2] has id 3, so id 4 is
                        // looked up.
                        if (Prompts[0].PromptTempId - 2 != 0)
                        {
                            SeasonRightArrowText = AppResource.SeasonText + CommonUtils.TempPromptList.Where((x) => x.PromptTempId == Prompts[Prompts.Count - 2].PromptTempId + 1).FirstOrDefault().Season.ToString();
                            EpisodeRightArrowText = AppResource.Episodetext + CommonUtils.TempPromptList.Where((x) => x.PromptTempId == Prompts[Prompts.Count - 2].PromptTempId + 1).FirstOrDefault().Episode.ToString();
                        }
                    }

                    // Landing on the last item, the create card, forces the arrow view here as
                    // well, whichever branch ran above.
                    if (CarouselPosition == Prompts.Count - 1)
                    {
                        SeasonLeftArrowText = SeasonNumber;
                        EpisodeLeftArrowText = EpisodeNumber;
                        if (Prompts[0].PromptTempId - 2 != 0)
                        {
                            SeasonRightArrowText = AppResource.SeasonText + CommonUtils.TempPromptList.Where((x) => x.PromptTempId == Prompts[Prompts.Count - 2].PromptTempId + 1).FirstOrDefault().Season.ToString();
                            EpisodeRightArrowText = AppResource.Episodetext + CommonUtils.TempPromptList.Where((x) => x.PromptTempId == Prompts[Prompts.Count - 2].PromptTempId + 1).FirstOrDefault().Episode.ToString();
                        }
                        IsChatButtonVisible = false;
                        IsCommentSectionVisible = false;
                        IsLikeFrameVisible = false;
                        IsRightArrowTextVisible = true;
                        IsLeftArrowTextVisible = true;
                    }
                    // Sent for every card landed on, including the create card. On the create
                    // card, CommonUtils.SelectedPromptData is still the previous real card, so the
                    // event describes that card.
                    SendDataToAmplitude(AppResource.prompt_deck_prompt_viewedText);
                }
            }
            catch (Exception exception)
            {
                LogManager.Savelog("SwipePromptCommandFunc", exception);
            }
        }

        /// <summary>
        /// Goes home from the deck title. It sets the same StopService, CheckedFlag and HitAPI
        /// values as BackButtonClick and replaces the navigation stack with a fresh ShowsPage root.
        /// </summary>
        public void BravenoTextClicked()
        {
            try
            {
                CommonUtils.StopService = true;
                CommonUtils.CheckedFlag = false;
                CommonUtils.HitAPI = true;
                Preferences.Set("", 1);
                Application.Current.MainPage = new NavigationPage(new ShowsPage());
            }
            catch (Exception exception)
            {
                LogManager.Savelog("BravenoTextClicked", exception);
            }
        }

        /// <summary>
        /// Starts prompt creation from a fresh shared request, filled with the season, episode and
        /// episode name of CommonUtils.SelectedPromptData, and sets IsEpisodeSeasonSelected. When
        /// tapped on the create card, the selected prompt is still the last real card viewed, so
        /// its episode is the one used.
        /// </summary>
        public void CreatePromptClicked()
        {
            try
            {
                CommonUtils.IsEpisodeSeasonSelected = true;
                CommonUtils.AddUserPromptData = new AddUserPromptsRequestModel();
                CommonUtils.AddUserPromptData.Season = CommonUtils.SelectedPromptData.Season;
                CommonUtils.AddUserPromptData.Episode = CommonUtils.SelectedPromptData.Episode;
                CommonUtils.AddUserPromptData.EpisodeName = CommonUtils.SelectedPromptData.EpisodeName;

                Application.Current.MainPage.Navigation.PushAsync(new SelectPromptTypeToCreatePromptPage());
            }
            catch (Exception exception)
            {
                LogManager.Savelog("CreatePromptClicked", exception);
            }
        }

        /// <summary>
        /// Shows the busy state, waits one second, then copies the selected prompt into
        /// CommonUtils.SwipedPromptDeatils, which SubmitRightSwipeData reads for the room request.
        /// IsBusy is cleared in SubmitRightSwipeData's finally block, not here.
        /// </summary>
        public async void ChatButtonClicked()
        {
            try
            {
                IsBusy = true;
                // ConfigureAwait(false) lets the rest of the method run on a pool thread, which is
                // why SubmitRightSwipeData is marshalled back to the main thread.
                await Task.Delay(1000).ConfigureAwait(false);

                CommonUtils.SwipedPromptDeatils = CommonUtils.SelectedPromptData;
                await MainThread.InvokeOnMainThreadAsync(() => SubmitRightSwipeData());
            }
            catch (Exception exception)
            {
                LogManager.Savelog("ChatButtonClicked", exception);
            }
        }
        /// <summary>
        /// Like prompt , define command here
        /// </summary>
        public async void LikePromptCommandClicked()
        {
            try
            {
                var likePromptData = Prompts.Where((x) => x.PromptTempId == CommonUtils.SelectedPromptData.PromptTempId).FirstOrDefault();
                // An empty heart means the prompt is not liked yet, so the tap sends a like; a
                // filled heart sends true = false, an unlike.
                if (PromptLikeImage.Equals(AppResource.DislikeHeartText))
                {
                    SendDataToAmplitude("Prompt_Liked");
                    await ServiceChat.Instance.SendLikeToPrompt(CommonUtils.SelectedPromptData.Id, CommonUtils.UserDetails.UserId, true, CommonUtils.SelectedPromptData.Season,
                        CommonUtils.SelectedPromptData.Episode, CommonUtils.SelectedShowData.ShowId).ConfigureAwait(false);
                }
                else
                {
                    SendDataToAmplitude("Prompt_Disliked");
                    await ServiceChat.Instance.SendLikeToPrompt
                        (CommonUtils.SelectedPromptData.Id, CommonUtils.UserDetails.UserId,
                    false, CommonUtils.SelectedPromptData.Season, CommonUtils.SelectedPromptData.Episode, CommonUtils.SelectedShowData.ShowId).ConfigureAwait(false);
                }
            }
            catch (Exception exception)
            {
                LogManager.Savelog("LikePromptCommandClicked", exception);
            }
        }

        /// <summary>
        /// Carousel on swiping backward click handled in left arrow here
        /// </summary>
        public void LeftArrowClicked()
        {
            if (IsPricessing)
                return;
            IsPricessing = true;
            try
            {
                if (CarouselPosition != 0)
                {
                    CarouselPosition--;
                    isScrollWork = false;
                }
                else
                {
                    // Temp id 1 is the first prompt cached, so there is no earlier episode and the
                    // call ends; the finally block still clears the guard.
                    if (Prompts[0].PromptTempId - 1 == 0)
                        return;
                    var temp = CommonUtils.TempPromptList.Where((x) => x.PromptTempId == Prompts[0].PromptTempId - 1).LastOrDefault();
                    int season = temp.Season;
                    int episode = temp.Episode;
                    isScrollWork = true;
                    // Assigning a new collection raises the Prompts change so the carousel
                    // rebinds; the items are then added one by one.
                    Prompts = new ObservableCollection<PromptsModel>();
                    foreach (var item in new ObservableCollection<PromptsModel>(CommonUtils.TempPromptList.Where((x) => x.Season == season && x.Episode == episode).ToList()))
                    {
                        Prompts.Add(item);
                    }
                    PromptsModel promptsModel = new PromptsModel()
                    {
                        IsPromptVisible = false,
                        IsRecapScreenVisible = false,
                        IsCreateAPromptVisible = true,
                    };
                    Prompts.Add(promptsModel);
                }
            }
            catch (Exception exception)
            {
                LogManager.Savelog("LeftArrowClicked", exception);
                IsPricessing = false;
            }
            finally
            {
                IsPricessing = false;
            }
        }
        /// <summary>
        /// Carousel on swiping forward click handled in right arrow here
        /// </summary>
        public void RightArrowClicked()
        {
            if (IsPricessing)
                return;
            IsPricessing = true;
            try
            {
                // Any position before the last item is a real card, so moving on is just an index
                // step with no reload.
                if (CarouselPosition < Prompts.Count - 1)
                {
                    CarouselPosition++;
                }
                else   // Load more episode prompt in the carousel list
                {
                    var temp = CommonUtils.TempPromptList.Where((x) => x.PromptTempId == Prompts[Prompts.Count - 2].PromptTempId + 1).FirstOrDefault();
                    int season = temp.Season;
                    int episode = temp.Episode;
                    Prompts = new ObservableCollection<PromptsModel>();
                    foreach (var item in new ObservableCollection<PromptsModel>(CommonUtils.TempPromptList.Where((x) => x.Season == season && x.Episode == episode).ToList()))
                    {
                        Prompts.Add(item);
                    }
                    PromptsModel promptsModel = new PromptsModel()
                    {
                        IsPromptVisible = false,
                        IsRecapScreenVisible = false,
                        IsCreateAPromptVisible = true,
                    };
                    Prompts.Add(promptsModel);
                }
            }
            catch (Exception exception)
            {
                LogManager.Savelog("RightArrowClicked", exception);
                IsPricessing = false;
            }
            finally
            {
                IsPricessing = false;
            }
        }

        /// <summary>
        /// Gets prompts in dashboard view
        /// </summary>
        public async void GetPromptData()
        {
            try
            {
                GetPromptDetailResponse promptObj = await ServiceUtil.GetPromptDetails(ShowName, CommonUtils.SeasonNumber, CommonUtils.EpisodeNumber);
                if (promptObj.StatusCode == 200)
                {
                    if (promptObj.PromptData != null)
                    {
                        if (promptObj.PromptData.Count != 0)
                        {
                            IsSwipeFrameVisible = true;
                            IsSwipeFrameNotVisible = false;
                            IsMessageFrameVisible = false;
                            // Temp ids number the response items 1, 2, 3 and so on in the order
                            // received. The arrow commands move between episodes by these ids, so
                            // the server's order decides which episode counts as next.
                            var index = 0;
                            foreach (var item in promptObj.PromptData)
                            {
                                // Cards written by the app's own account show the logo and no name
                                // text. Other cards show the user name and its first character as
                                // the initial, with a name font of 22 up to 7 characters, 18 for 8
                                // to 14, and 14 beyond that. Every card starts in the prompt
                                // layout, with the recap and create layouts off.
                                PromptsModel data = new PromptsModel()
                                {

                                    IsPromptVisible = true,
                                    IsRecapScreenVisible = false,
                                    IsCreateAPromptVisible = false,
                                    Images = CommonUtils.SelectedShowData.PosterURL,
                                    RoomId = item.RoomId,
                                    UserName = item.UserName,
                                    Prompt = item.Prompt,
                                    IsBravenoImageVisible = item.UserName == AppResource.BravenoText,
                                    IsUserNameTextVisible = !(item.UserName == AppResource.BravenoText),
                                    UserNameText = item.UserName == AppResource.BravenoText ? string.Empty : item.UserName,
                                    InitialName = item.UserName == AppResource.BravenoText ? string.Empty : item.UserName.FirstOrDefault().ToString(),
                                    UserNameTextFontSize = item.UserName == AppResource.BravenoText ? 0 : item.UserName.Length <= 7 ? 22 : item.UserName.Length > 7 && item.UserName.Length < 15 ? 18 : 14,
                                    ShowName = item.Nameofshow,
                                    IsGeneric = item.IsGeneric,
                                    Author = item.Author,
                                    Season = item.Season,
                                    Episode = item.Episode,
                                    PromptType = item.PromptType,
                                    EpisodeName = item.EpisodeName,
                                    OverView = item.OverView,
                                    IsSwipe = item.IsSwipe,
                                    PosterPath = item.PosterPath
                                };
                                // Prompt text shrinks as it grows, using separate Android and
                                // non-Android tables checked from the longest length down. A
                                // 95-character prompt gets 29 on Android and 30 elsewhere; a null
                                // prompt gets 0.
                                if (Device.RuntimePlatform == "Android")
                                {
                                    data.PromptFontSize = item.Prompt == null ? 0 :
                                            item.Prompt.Length >= 250 ? 18 :
                                            item.Prompt.Length >= 240 ? 18.5 :
                                            item.Prompt.Length >= 210 ? 19 :
                                            item.Prompt.Length >= 200 ? 20 :
                                            item.Prompt.Length >= 190 ? 21 :
                                            item.Prompt.Length >= 150 ? 22 :
                                            item.Prompt.Length >= 140 ? 24 :
                                            item.Prompt.Length >= 120 ? 25.5 :
                                            item.Prompt.Length >= 100 ? 27 :
                                            item.Prompt.Length >= 90 ? 29 :
                                            item.Prompt.Length >= 80 ? 30 :
                                            item.Prompt.Length >= 70 ? 32 :
                                            item.Prompt.Length >= 60 ? 34 :
                                            item.Prompt.Length >= 50 ? 36 :
                                            item.Prompt.Length >= 40 ? 38 :
                                            item.Prompt.Length >= 30 ? 41 : 44;
                                }
                                else
                                {
                                    data.PromptFontSize = item.Prompt == null ? 0 :
                                             item.Prompt.Length >= 250 ? 18 :
                                             item.Prompt.Length >= 240 ? 19 :
                                             item.Prompt.Length >= 210 ? 20 :
                                             item.Prompt.Length >= 190 ? 21 :
                                             item.Prompt.Length >= 180 ? 22 :
                                             item.Prompt.Length >= 150 ? 23 :
                                             item.Prompt.Length >= 140 ? 25 :
                                             item.Prompt.Length >= 130 ? 26 :
                                             item.Prompt.Length >= 120 ? 27 :
                                             item.Prompt.Length >= 110 ? 28 :
                                             item.Prompt.Length >= 100 ? 29 :
                                             item.Prompt.Length >= 90 ? 30 :
                                             item.Prompt.Length >= 80 ? 32 :
                                             item.Prompt.Length >= 70 ? 34 :
                                             item.Prompt.Length >= 60 ? 36 :
                                             item.Prompt.Length >= 50 ? 38 :
                                             item.Prompt.Length >= 40 ? 40 :
                                             item.Prompt.Length >= 30 ? 42 : 45;
                                }


                                // Picks the type icon. Joke and Poll reuse the Question and Quote
                                // images, the newer types use fixed image names, and any other
                                // type leaves PromptImage unset.
                                switch (item.PromptType)
                                {
                                    case @"Question":
                                        data.PromptImage = AppResource.QuestionImgText;
                                        break;
                                    case @"Quote":
                                        data.PromptImage = AppResource.QuoteImgText;
                                        break;
                                    case @"Prediction":
                                        data.PromptImage = AppResource.PreditionImgText;
                                        break;
                                    case @"Opinion":
                                        data.PromptImage = AppResource.OpinionImgText;
                                        break;
                                    case @"Factoid":
                                        data.PromptImage = AppResource.FactoidImgText;
                                        break;
                                    case @"Joke":
                                        data.PromptImage = AppResource.QuestionImgText;
                                        break;
                                    case @"Poll":
                                        data.PromptImage = AppResource.QuoteImgText;
                                        break;
                                    case @"Interview":
                                        data.PromptImage = "InterviewPromptType";
                                        break;
                                    case @"Soundtrack":
                                        data.PromptImage = "SoundtrackPromptType";
                                        break;
                                    case @"Podcast":
                                        data.PromptImage = "PodcastPromptType";
                                        break;
                                    case @"Review":
                                        data.PromptImage = "ReviewPromptType";
                                        break;
                                    case @"Video":
                                        data.PromptImage = "VideoPromptType";
                                        break;
                                    case @"Recap":
                                        data.PromptImage = "RecapPromptType";
                                        break;
                                }
                                data.TimeLeftToJoin = (item.TimeInMinute / 60).ToString();
                                // Splits the minutes into hours and minutes. For 135 minutes, hrs
                                // = (135 - 15) / 60 = 2 and min = 15, giving "2" plus the h text,
                                // a space and "15", with the m text as the unit. For 120 minutes,
                                // min is 0, so the card shows "2" with the h text as the unit.
                                int hrs = (item.TimeInMinute - (item.TimeInMinute % 60)) / 60;
                                int min = item.TimeInMinute - (hrs * 60);
                                data.HoursText = min == 0 ? AppResource.hText : AppResource.mText;
                                data.TimeLeftToJoin = min == 0 ? hrs.ToString() : hrs.ToString() + AppResource.hText + " " + min.ToString();
                                // With no comments, or a count below zero, the card invites a
                                // comment; otherwise it reads the view text, the count and the
                                // comments text.
                                data.CommentText = item.CommentCount <= 0 ? AppResource.LeaveaCommentText : (AppResource.ViewText + (item.CommentCount).ToString() + AppResource.commentsText);
                                data.PromptLikeCount = item.LikeCount;
                                switch (item.LikeCount)
                                {
                                    case 0:
                                        data.PromptCount = AppResource.LikeText;
                                        break;
                                    case 1:
                                        data.PromptCount = 1.ToString() + AppResource.LikeText;
                                        break;
                                    default:
                                        data.PromptCount = item.LikeCount >= 1000 ? (item.LikeCount / 1000.0).ToString("0.#") + AppResource.KText + AppResource.LikesText : item.LikeCount.ToString() + AppResource.LikesText;
                                        break;
                                }
                                data.CommentCount = item.CommentCount;
                                data.PromptLike = item.PromptLike;
                                data.SpotsLeft = item.UserCount;
                                data.Id = item.PromptId;
                                // Pre-increment gives the first card temp id 1, which leaves 0 for
                                // the create card, the value SwipePromptCommandFunc tests for.
                                data.PromptTempId = ++index;
                                // Generic items become recap cards titled with the season, episode
                                // and quoted episode name. The name font steps from 24 down to 16
                                // by length, quotes included: a 5-letter name is 7 characters long
                                // and gets 24, and a 20-character quoted name gets 22.
                                if (item.IsGeneric)
                                {
                                    data.SeasonEpisodeText = AppResource.SeasonText + item.Season.ToString() + " " + AppResource.Episodetext + item.Episode.ToString();
                                    data.PromptEpisodeName = "\"" + item.EpisodeName + "\"";
                                    data.IsRecapScreenVisible = true;
                                    data.IsPromptVisible = false;
                                    data.PromptEpisodeFontSize = data.PromptEpisodeName.Length <= 15 ? 24 : data.PromptEpisodeName.Length > 15 && data.PromptEpisodeName.Length <= 20 ? 22 : data.PromptEpisodeName.Length > 20 && data.PromptEpisodeName.Length <= 25 ? 20 : data.PromptEpisodeName.Length > 25 && data.PromptEpisodeName.Length <= 30 ? 18 : 16;
                                }
                                // Sponsored items replace the prompt layout with one of four
                                // frames. With an image, prompt and link text, the image frame set
                                // here stays on. With no image, the without-image frame is used.
                                // With an image but no prompt, the without-text frame is used.
                                // With an image and prompt but no link text, the without-link
                                // frame is used. Each branch sets its own font table, and on
                                // platforms other than Android and iOS the general size above is
                                // kept.
                                if (item.IsSponsored)
                                {
                                    data.IsSponsored = true;
                                    data.HyperlinkText = item.HyperlinkText;
                                    data.Prompt = item.Prompt;
                                    data.IsPromptVisible = false;
                                    data.IsWithPromptImageFrameVisible = true;
                                    // A missing logo falls back to a fixed image name so the
                                    // sponsored frame always has a logo.
                                    data.Logo = item.Logo == null ? "wordmark_talk_bubble" : item.Logo;
                                    data.PromptHyperlink = item.PromptHyperlink;
                                    if (Device.RuntimePlatform == "Android")
                                    {
                                        data.PromptFontSize = string.IsNullOrWhiteSpace(item.Prompt) ? 0 :
                                            item.Prompt.Length >= 135 ? 11.5 :
                                            item.Prompt.Length >= 130 ? 11 :
                                            item.Prompt.Length >= 125 ? 12.5 :
                                            item.Prompt.Length >= 120 ? 12 :
                                            item.Prompt.Length >= 115 ? 13.5 :
                                            item.Prompt.Length >= 110 ? 13 :
                                            item.Prompt.Length >= 105 ? 12.5 :
                                            item.Prompt.Length >= 100 ? 12 :
                                            item.Prompt.Length >= 95 ? 13.5 :
                                            item.Prompt.Length >= 90 ? 13 :
                                            item.Prompt.Length >= 85 ? 14.5 :
                                            item.Prompt.Length >= 80 ? 14 :
                                            item.Prompt.Length >= 75 ? 16.5 :
                                            item.Prompt.Length >= 70 ? 16 :
                                            item.Prompt.Length >= 65 ? 16.5 :
                                            item.Prompt.Length >= 60 ? 16 :
                                            item.Prompt.Length >= 55 ? 18.5 :
                                            item.Prompt.Length >= 50 ? 18 :
                                            item.Prompt.Length >= 45 ? 19.5 :
                                            item.Prompt.Length >= 40 ? 19 :
                                            item.Prompt.Length >= 35 ? 20 :
                                            item.Prompt.Length >= 30 ? 22 :
                                            item.Prompt.Length >= 20 ? 25 :
                                            item.Prompt.Length >= 10 ? 28 : 29;
                                    }
                                    else if (Device.RuntimePlatform == "iOS")
                                    {
                                        data.PromptFontSize = string.IsNullOrWhiteSpace(item.Prompt) ? 0 :
                                            item.Prompt.Length >= 135 ? 12.5 :
                                            item.Prompt.Length >= 130 ? 12 :
                                            item.Prompt.Length >= 125 ? 13.5 :
                                            item.Prompt.Length >= 120 ? 13 :
                                            item.Prompt.Length >= 115 ? 14.5 :
                                            item.Prompt.Length >= 110 ? 14 :
                                            item.Prompt.Length >= 105 ? 13.5 :
                                            item.Prompt.Length >= 100 ? 13 :
                                            item.Prompt.Length >= 95 ? 14.5 :
                                            item.Prompt.Length >= 90 ? 14 :
                                            item.Prompt.Length >= 85 ? 15.5 :
                                            item.Prompt.Length >= 80 ? 15 :
                                            item.Prompt.Length >= 75 ? 16.5 :
                                            item.Prompt.Length >= 70 ? 16 :
                                            item.Prompt.Length >= 65 ? 17.5 :
                                            item.Prompt.Length >= 60 ? 17 :
                                            item.Prompt.Length >= 55 ? 18.5 :
                                            item.Prompt.Length >= 50 ? 18 :
                                            item.Prompt.Length >= 45 ? 19.5 :
                                            item.Prompt.Length >= 40 ? 19 :
                                            item.Prompt.Length >= 35 ? 20 :
                                            item.Prompt.Length >= 30 ? 22 :
                                            item.Prompt.Length >= 20 ? 25 :
                                            item.Prompt.Length >= 10 ? 28 : 29;
                                    }
                                    data.Picture = item.Picture;
                                    data.IsSponsored = item.IsSponsored;
                                    if (string.IsNullOrWhiteSpace(item.Picture))
                                    {
                                        data.IsWithoutImageFrameVisible = true;
                                        data.IsWithoutHyperLinkFrameVisible = false;
                                        data.IsWithoutPromptTextFrameVisible = false;
                                        data.IsWithPromptImageFrameVisible = false;
                                        if (Device.RuntimePlatform == "Android")
                                        {
                                            data.PromptFontSize = item.Prompt == null ? 0 :
                                        item.Prompt.Length >= 250 ? 17 :
                                        item.Prompt.Length >= 240 ? 17.5 :
                                        item.Prompt.Length >= 210 ? 18 :
                                        item.Prompt.Length >= 200 ? 19 :
                                        item.Prompt.Length >= 190 ? 20 :
                                        item.Prompt.Length >= 180 ? 21 :
                                        item.Prompt.Length >= 150 ? 21.5 :
                                        item.Prompt.Length >= 140 ? 23 :
                                        item.Prompt.Length >= 120 ? 24 :
                                        item.Prompt.Length >= 100 ? 26 :
                                        item.Prompt.Length >= 90 ? 28 :
                                        item.Prompt.Length >= 80 ? 29 :
                                        item.Prompt.Length >= 70 ? 31 :
                                        item.Prompt.Length >= 60 ? 33 :
                                        item.Prompt.Length >= 50 ? 35 :
                                        item.Prompt.Length >= 40 ? 37.5 :
                                        item.Prompt.Length >= 35 ? 39.5 :
                                        item.Prompt.Length >= 30 ? 42 : 45;
                                        }
                                        else if (Device.RuntimePlatform == "iOS")
                                        {
                                            data.PromptFontSize = item.Prompt == null ? 0 :
                                        item.Prompt.Length >= 250 ? 18 :
                                        item.Prompt.Length >= 240 ? 19 :
                                        item.Prompt.Length >= 210 ? 20 :
                                        item.Prompt.Length >= 190 ? 21 :
                                        item.Prompt.Length >= 180 ? 22 :
                                        item.Prompt.Length >= 150 ? 23 :
                                        item.Prompt.Length >= 140 ? 25 :
                                        item.Prompt.Length >= 130 ? 26 :
                                        item.Prompt.Length >= 120 ? 27 :
                                        item.Prompt.Length >= 110 ? 28 :
                                        item.Prompt.Length >= 100 ? 29 :
                                        item.Prompt.Length >= 90 ? 30 :
                                        item.Prompt.Length >= 80 ? 32 :
                                        item.Prompt.Length >= 70 ? 34 :
                                        item.Prompt.Length >= 60 ? 36 :
                                        item.Prompt.Length >= 50 ? 38 :
                                        item.Prompt.Length >= 40 ? 40 :
                                        item.Prompt.Length >= 30 ? 42 : 45;
                                        }

                                    }
                                    else if (string.IsNullOrWhiteSpace(item.Prompt))
                                    {
                                        data.IsWithoutHyperLinkFrameVisible = false;
                                        data.IsWithoutPromptTextFrameVisible = true;
                                        data.IsWithoutImageFrameVisible = false;
                                        data.IsWithPromptImageFrameVisible = false;
                                    }
                                    else if (string.IsNullOrWhiteSpace(item.HyperlinkText))
                                    {
                                        if (Device.RuntimePlatform == "Android")
                                        {
                                            data.PromptFontSize = string.IsNullOrWhiteSpace(item.Prompt) ? 0 :
                                            item.Prompt.Length >= 135 ? 13.5 :
                                            item.Prompt.Length >= 130 ? 13 :
                                            item.Prompt.Length >= 125 ? 14.5 :
                                            item.Prompt.Length >= 120 ? 14 :
                                            item.Prompt.Length >= 115 ? 15.5 :
                                            item.Prompt.Length >= 110 ? 15 :
                                            item.Prompt.Length >= 105 ? 14.5 :
                                            item.Prompt.Length >= 100 ? 14 :
                                            item.Prompt.Length >= 95 ? 15.5 :
                                            item.Prompt.Length >= 90 ? 15 :
                                            item.Prompt.Length >= 85 ? 16.5 :
                                            item.Prompt.Length >= 80 ? 16 :
                                            item.Prompt.Length >= 75 ? 18.5 :
                                            item.Prompt.Length >= 70 ? 18 :
                                            item.Prompt.Length >= 65 ? 18.5 :
                                            item.Prompt.Length >= 60 ? 18 :
                                            item.Prompt.Length >= 55 ? 20.5 :
                                            item.Prompt.Length >= 50 ? 20 :
                                            item.Prompt.Length >= 45 ? 21.5 :
                                            item.Prompt.Length >= 40 ? 21 :
                                            item.Prompt.Length >= 35 ? 22 :
                                            item.Prompt.Length >= 30 ? 24 :
                                            item.Prompt.Length >= 20 ? 27 : 30;
                                        }
                                        else if (Device.RuntimePlatform == "iOS")
                                        {
                                            data.PromptFontSize = string.IsNullOrWhiteSpace(item.Prompt) ? 0 :
                                            item.Prompt.Length >= 135 ? 15.5 :
                                            item.Prompt.Length >= 130 ? 15 :
                                            item.Prompt.Length >= 125 ? 16.5 :
                                            item.Prompt.Length >= 120 ? 16 :
                                            item.Prompt.Length >= 115 ? 17.5 :
                                            item.Prompt.Length >= 105 ? 17 :
                                            item.Prompt.Length >= 100 ? 16 :
                                            item.Prompt.Length >= 95 ? 17.5 :
                                            item.Prompt.Length >= 90 ? 17 :
                                            item.Prompt.Length >= 85 ? 18.5 :
                                            item.Prompt.Length >= 80 ? 18 :
                                            item.Prompt.Length >= 75 ? 20.5 :
                                            item.Prompt.Length >= 70 ? 20 :
                                            item.Prompt.Length >= 65 ? 20.5 :
                                            item.Prompt.Length >= 60 ? 20 :
                                            item.Prompt.Length >= 55 ? 22.5 :
                                            item.Prompt.Length >= 50 ? 22 :
                                            item.Prompt.Length >= 45 ? 23.5 :
                                            item.Prompt.Length >= 40 ? 23 :
                                            item.Prompt.Length >= 35 ? 25 :
                                            item.Prompt.Length >= 30 ? 27 :
                                            item.Prompt.Length >= 20 ? 30 : 35;
                                        }
                                        data.IsWithoutHyperLinkFrameVisible = true;
                                        data.IsWithoutPromptTextFrameVisible = false;
                                        data.IsWithoutImageFrameVisible = false;
                                        data.IsWithPromptImageFrameVisible = false;
                                    }
                                }
                                // Cards whose prompt id is already cached are skipped, so loading
                                // the same episode again adds nothing to the cache.
                                if (!CommonUtils.TempPromptList.Any((x) => x.Id == item.PromptId))
                                    CommonUtils.TempPromptList.Add(data);
                                // PromptCount tracks the size of the whole cache, not of Prompts.
                                // SwipePromptCommandFunc needs it to be 1 or more before it treats
                                // a card as a real prompt.
                                PromptCount = 0;
                                PromptCount = CommonUtils.TempPromptList.Count;
                            }
                            // PromptRecord must run first: it builds Prompts, which
                            // SwipePromptCommandFunc reads to sync the header to the first card.
                            PromptRecord();
                            await SwipePromptCommandFunc(Prompts.FirstOrDefault()).ConfigureAwait(true);

                        }
                        else
                        {
                            // Empty list: the swipe frame is swapped for the message frame, and
                            // the comment and like rows are hidden.
                            IsSwipeFrameVisible = false;
                            IsSwipeFrameNotVisible = true;
                            IsMessageFrameVisible = true;
                            IsCommentSectionVisible = false;
                            IsLikeFrameVisible = false;
                        }
                    }
                    else
                    {
                        IsSwipeFrameVisible = false;
                        IsSwipeFrameNotVisible = true;
                        IsMessageFrameVisible = true;
                        IsCommentSectionVisible = false;
                        IsLikeFrameVisible = false;
                    }
                }

            }
            catch (Exception exception)
            {
                LogManager.Savelog("GetPromptData", exception);
            }
        }

        /// <summary>
        /// Enters chat for the swiped prompt. With the plain chat image, it requests a room from
        /// the server, reconnects the hub if needed, posts join messages, marks the episode's cards
        /// as joined and opens ChatRoomPage. With the go-live image, it opens the page directly. A
        /// non-200 response, or a hub that is still not connected, opens nothing. The finally block
        /// clears IsBusy on every path.
        /// </summary>
        public async void SubmitRightSwipeData()
        {
            try
            {
                SendDataToAmplitude(AppResource.prompt_deck_live_chat_enteredText);
                // Comparing against the plain chat image means a room is requested only for
                // episodes not yet joined in this deck.
                if (ChatButtonImage.Equals(AppResource.ChatButtonText))
                {
                    var rightSwipeCreateChattingRoomRequest = new RightSwipeCreateChattingRoomRequest();
                    rightSwipeCreateChattingRoomRequest.Author = CommonUtils.UserDetails.UserName;
                    rightSwipeCreateChattingRoomRequest.PromptId = CommonUtils.SwipedPromptDeatils.Id;
                    rightSwipeCreateChattingRoomRequest.UserId = CommonUtils.UserDetails.UserId;
                    //season episode
                    rightSwipeCreateChattingRoomRequest.Episode = CommonUtils.SwipedPromptDeatils.Episode;
                    rightSwipeCreateChattingRoomRequest.Season = CommonUtils.SwipedPromptDeatils.Season;
                    rightSwipeCreateChattingRoomRequest.ShowId = CommonUtils.SelectedShowData.ShowId;
                    rightSwipeCreateChattingRoomRequest.IsSendNotification = false;
                    var chatRoomResponse = await ServiceUtil.RightSwipeCreateChattingRoom(rightSwipeCreateChattingRoomRequest);
                    if (chatRoomResponse.StatusCode == 200)
                    {
                        // The room id and size from the response are stored before connecting,
                        // because the join messages and JoinGroup below address the room by
                        // CommonUtils.RoomId.
                        CommonUtils.RoomId = chatRoomResponse.RoomID;
                        CommonUtils.RoomCount = chatRoomResponse.RoomCount;
                        // Reconnect failures are logged here, so the connected check below still
                        // runs and simply skips entering the chat.
                        try
                        {
                            await MainThread.InvokeOnMainThreadAsync(async () =>
                            {
                                if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.DisconnectedText)
                                {
                                    await ServiceChat.Instance.Connect();
                                }
                            });
                        }
                        catch (Exception exception)
                        {
                            LogManager.Savelog("SubmitRightSwipeData", exception);
                        }
                        if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.ConnectedText)
                        {
                            // A room count of 1 means this user is the only one in the room. The
                            // timer and room-count flags are cleared, and a first-one notice is
                            // posted before the joined message. Otherwise both flags are set and
                            // only the joined message is posted.
                            if (chatRoomResponse.RoomCount == 1)
                            {
                                CommonUtils.IsTimerStarted = false;
                                CommonUtils.IsRoomCountFlag = false;
                                await ServiceChat.Instance.SendMessageToGroup(CommonUtils.RoomId.ToString(), "0",
                                                   AppResource.YouTheFirstOneHereWeNotifyYouWhenOthersJoinText, "", DateTime.UtcNow, true);

                                await ServiceChat.Instance.SendMessageToGroup(CommonUtils.RoomId.ToString(), "0", CommonUtils.UserDetails.UserName + AppResource.HasJoinedText, "", DateTime.UtcNow, true);

                            }
                            else
                            {
                                CommonUtils.IsTimerStarted = true;
                                CommonUtils.IsRoomCountFlag = true;
                                await ServiceChat.Instance.SendMessageToGroup(CommonUtils.RoomId.ToString(), "0", CommonUtils.UserDetails.UserName + AppResource.HasJoinedText, "", DateTime.UtcNow, true);
                            }
                            // Runs only once the room exists and the connection is up, so the next
                            // tap goes to the chat page without a new request.
                            ChatButtonImage = AppResource.GoLiveChatButtonText;
                            // Every card of the same season and episode is marked joined and given
                            // the new room id, so swiping to any of them shows the go-live image
                            // and selects this room.
                            Prompts.ToList().Where((w) => w.Season == CommonUtils.SelectedPromptData.Season && w.Episode == CommonUtils.SelectedPromptData.Episode).ToList().ForEach((s) => s.IsSwipe = true);
                            Prompts.ToList().Where((w) => w.Season == CommonUtils.SelectedPromptData.Season && w.Episode == CommonUtils.SelectedPromptData.Episode).ToList().ForEach((s) => s.RoomId = chatRoomResponse.RoomID);
                            // Stops the deck's services and clears the notification flag before
                            // navigating, as the other exit paths do.
                            CommonUtils.StopService = true;
                            ServiceChat.Instance.JoinGroup(CommonUtils.RoomId.ToString());
                            CommonUtils.HitAPI = true;
                            CommonUtils.IsNotificationClick = false;
                            await Application.Current.MainPage.Navigation.PushAsync(new ChatRoomPage());
                        }
                    }
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new ChatRoomPage());
                }
            }
            catch (Exception exception)
            {
                LogManager.Savelog("SubmitRightSwipeData", exception);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds a fresh property set for one analytics event and stores it in
        /// CommonUtils.AmplitudeProperties before tracking. Device id, stored phone number and app
        /// version go under the event-properties key; then come the show, season and episode labels
        /// and the selected prompt's type, spots left, text and comment count. If no prompt is
        /// selected, the property reads throw and the event is only logged.
        /// </summary>
        public void SendDataToAmplitude(string eventName)
        {
            try
            {
                CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
                var eventMydictvariable = new Dictionary<string, object>();
                APIServices.APIModel.RequestModel.Event eventObj = new APIServices.APIModel.RequestModel.Event
                {
                    DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty),
                    UserId = Preferences.Get(AppResource.PhoneNumberText, string.Empty),
                    AppVersion = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber()
                };
                eventMydictvariable.Add(AppResource.eventsPropertiesText, eventObj);
                CommonUtils.AmplitudeProperties = eventMydictvariable;
                CommonUtils.AmplitudeProperties.Add(AppResource.showText, ShowName);
                // Season and episode are the formatted header labels, the season or episode text
                // plus the number, not the raw numbers.
                CommonUtils.AmplitudeProperties.Add(AppResource.SeasonText, SeasonNumber);
                CommonUtils.AmplitudeProperties.Add(AppResource.Episodetext, EpisodeNumber);
                CommonUtils.AmplitudeProperties.Add(AppResource.prompt_typeText, CommonUtils.SelectedPromptData.PromptType);
                CommonUtils.AmplitudeProperties.Add(AppResource.spots_leftText, CommonUtils.SelectedPromptData.SpotsLeft);
                CommonUtils.AmplitudeProperties.Add(AppResource.prompt_textText, CommonUtils.SelectedPromptData.Prompt);
                CommonUtils.AmplitudeProperties.Add(AppResource.numberOfCommentsText, CommonUtils.SelectedPromptData.CommentCount);
                amplitude.Track(eventName, CommonUtils.AmplitudeProperties);
            }
            catch (Exception exception)
            {
                LogManager.Savelog("SendDataToAmplitude", exception);
            }
        }

        /// <summary>
        /// Adds a create a prompt button to the end of the prompt record
        /// </summary>
        public void PromptRecord()
        {
            try
            {
                // Prompts is cleared before the cache is checked, so an empty cache leaves an
                // empty carousel instead of the previous episode's cards.
                Prompts = new ObservableCollection<PromptsModel>();
                if (CommonUtils.TempPromptList.Count != 0)
                {
                    int season = CommonUtils.TempPromptList[0].Season;
                    int episode = CommonUtils.TempPromptList[0].Episode;
                    // Only cards matching the first cached entry's season and episode are shown;
                    // the other episodes stay in the cache for the arrow commands to load.
                    Prompts = new ObservableCollection<PromptsModel>(CommonUtils.TempPromptList.Where((x) => x.Season == season && x.Episode == episode).ToList());
                    PromptsModel data = new PromptsModel();
                    data.IsPromptVisible = false;
                    data.IsRecapScreenVisible = false;
                    data.IsCreateAPromptVisible = true;
                    Prompts.Add(data);
                }

                #region Carousel display
                var promptDetails = Prompts.FirstOrDefault();
                if (promptDetails != null)
                {
                    EpisodeName = "\"" + promptDetails.EpisodeName + "\"";
                    SeasonNumber = AppResource.SeasonText + " " + promptDetails.Season.ToString();
                    EpisodeNumber = AppResource.Episodetext + " " + promptDetails.Episode.ToString();
                    CommentText = promptDetails.CommentText;
                    PromptNumberCount = promptDetails.PromptCount;
                    PromptLikeImage = Prompts.Where((x) => x.PromptTempId == promptDetails.PromptTempId).FirstOrDefault().PromptLike == 0 ? AppResource.DislikeHeartText : AppResource.LikeHeartText;
                    // Setting the selected prompt here lets the like, chat and analytics code work
                    // before any swipe event has fired.
                    CommonUtils.SelectedPromptData = promptDetails;
                }
                #endregion
            }
            catch (Exception exception)
            {
                LogManager.Savelog("PromptRecord", exception);
            }
        }

        #endregion
    }
}

/*
 * View model for the chat-room screen. It sends chat messages and reactions, reports a message or
 * the whole room, opens other users' profiles, leaves the room, and logs analytics events. It
 * shares state with the rest of the app through the static CommonUtils (RoomId, UserDetails,
 * SwipedPromptDeatils and others). Its popups are driven by boolean properties that the command
 * handlers switch on and off. ReportSingleChatCommandClicked stores the tapped message in
 * selectedMessage, so it must run before the reaction and message-report handlers that read it.
 * Each handler catches its own exceptions and passes them to LogManager.Savelog instead of
 * rethrowing.
 */
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Interfaces;
using Braveno.Models;
using Braveno.Services.AmplitudeServices;
using Braveno.Services.ServicesChat;
using Braveno.Utility;
using Braveno.Views;
using Braveno.Views.ChatSection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Braveno.Services.MessageAndProfileServices;
using static Braveno.Services.SharedServices;

namespace Braveno.ViewModel
{
    public partial class ChatRoomPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Used only by SendDataToAmplitude; if it is never assigned, Track throws there and the
        /// error is logged rather than propagated.
        /// </summary>
        Amplitude amplitude;
        public string BackGroundImagePicker { get; set; }
        public bool isCommanWork;
        ImageSource sendButtonImage;
        public Action RefreshScrollDown;
        #region Fields

        string userName;
        string posterUrl;
        string showName;
        string episodeName;
        string initailNameFame;

        /// <summary>
        /// Exposes the episodeNumber field to bindings and raises a change notification on every
        /// set, even when the value is unchanged.
        /// </summary>
        public string S_No
        {
            get
            {
                return episodeNumber;
            }
            set
            {
                episodeNumber = value;
                OnPropertyChanged();
            }
        }
        string episodeNumber;

        string seasonNumber;

        bool isSearchLabelVisible;
        bool isInviteFriendListVisible;
        bool isInvitationSentVisible;
        bool isReportMessageFrameVisible;
        /// <summary>
        /// Shown instead of SenderMessageReportFrameVisible when the tapped message belongs to
        /// another user; the two are always set as opposites by ReportSingleChatCommandClicked.
        /// </summary>
        public bool ReceiverMessageReportFrameVisible
        {
            get
            {
                return receiverReportChatFrameVisible;
            }

            set
            {

                receiverReportChatFrameVisible = value;
                OnPropertyChanged();
            }
        }
        bool receiverReportChatFrameVisible;

        /// <summary>
        /// Shown when the tapped message's UserId matches the signed-in user's id.
        /// </summary>
        public bool SenderMessageReportFrameVisible
        {
            get
            {
                return senderReportChatFrameVisible;
            }

            set
            {

                senderReportChatFrameVisible = value;
                OnPropertyChanged();
            }
        }
        bool senderReportChatFrameVisible;

        bool isReportChatFrameVisible;



        bool statusLabelVisible;


        bool checkboxImageVisible;

        bool isSpoilerWarningVisible;

        bool isChatFullVisible;

        bool isTimeExpiredVisible;

        bool isFriendButtonVisivble;

        bool isFriendButttonEnable;

        bool isFriendButtonInVisivble;
        double searchTextSize;
        string searchEntryText;
        bool isCloseVisible;
        ObservableCollection<FriendListModel> friendLists;
        List<FriendListModel> friendListsTemp;
        string message;

        DateTime messageTime;

        /// <summary>
        /// Setting a new collection raises PropertyChanged so bound views rebind to it.
        /// </summary>
        public ObservableCollection<MessageModel> MessageList
        {
            get
            {
                return messageList;
            }
            set
            {
                messageList = value;
                OnPropertyChanged();
            }
        }
        ObservableCollection<MessageModel> messageList;

        bool isSendbuttonEnable;

        ObservableCollection<SearchData> searchData;
        bool isExitMenuVisible;
        bool isLeaveChatVisible;
        string promptText;
        string promptEpisodeName;
        double promptTextSize;
        ImageSource promptImage;


        ObservableCollection<ImageReactionModel> imageReactionList;

        string reportMessage;
        ImageSource backGroundImage;
        Color searchBorderColor;
        Color editorBorderColor;
        MessageModel selectedMessage;

        #endregion

            /// <summary>
            /// Reaction codes with 0 meaning no reaction, matching the convention that
            /// ImageReactionCommandClicked uses when it sends 0 to clear a reaction.
            /// </summary>
            enum LastMessageReactionsByUser
        {
            None = 0,
            Like = 1,
            ThumbDown = 2,
            Heart = 3,
            QuestionMark = 4,
            CryingFace = 5
        }

        #region Methods
        /// <summary>
        /// Adds the message to MessagesList for immediate display and then sends it to the room's
        /// group. If the send fails, the local message stays in the list and only the exception is
        /// logged.
        /// </summary>
        async Task MessageSent()
        {
            try
            {
                // Whitespace-only input is dropped; otherwise the text is trimmed, so "  hi " is
                // sent as "hi".
                if (string.IsNullOrWhiteSpace(Message))
                {
                    return;
                }
                string text = Message.Trim();
                MessageModel newMessage = new MessageModel
                {
                    User = CommonUtils.UserDetails.UserName,
                    UserId = CommonUtils.UserDetails.UserId,
                    Message = text,
                    MessageDate = DateTime.UtcNow,
                    MessageTime = DateTime.UtcNow.ToLocalTime().ToString(AppResource.TText),
                    InitialLetter = CommonUtils.UserDetails.UserName.FirstOrDefault(),
                    IsOtherUserMessage = false,
                    IsSystemMessage = false
                };
                // Consecutive messages from the same user name are grouped. GetOwnMessageData
                // adjusts the previous message, and the new one gets the continuation flags.
                // Otherwise the new message starts a fresh own-message block that shows its time.
                var lastMessage = MessagesList.LastOrDefault();
                if (lastMessage != null && !string.IsNullOrEmpty(lastMessage.User) && lastMessage.User.Equals(newMessage.User))
                {
                    GetOwnMessageData(lastMessage);
                    newMessage.IsOwnMessageOld = false;
                    newMessage.IsOwnMessageSecondOld = false;
                    newMessage.IsOwnMessageSecondOldNew = true;
                    newMessage.IsOwnMessageNewTime = true;
                    newMessage.IsOwnMessageNew = true;
                    newMessage.IsOwnMessage = false;
                }
                else
                {
                    newMessage.IsOwnMessageNewTime = false;
                    newMessage.IsOwnMessageTime = true;
                    newMessage.IsOwnMessageNew = false;
                    newMessage.IsOwnMessage = true;
                    newMessage.IsOwnMessageOld = true;
                    newMessage.IsOwnMessageOldNew = false;
                    newMessage.IsOwnMessageSecondOld = false;
                    newMessage.IsOwnMessageSecondOldNew = true;
                }
                // Clearing Message before the awaits empties the input field even if the network
                // send later fails.
                Message = string.Empty;
                // The ObservableCollection is bound to the UI, so it is changed on the main
                // thread. Because of ConfigureAwait(false), the code after this await may continue
                // on a pool thread.
                await MainThread.InvokeOnMainThreadAsync(() => MessagesList.Add(newMessage)).ConfigureAwait(false);
                await ServiceChat.Instance.SendMessageToGroup(CommonUtils.RoomId.ToString(), CommonUtils.UserDetails.UserId.ToString(), text,
                    CommonUtils.UserDetails.UserName, DateTime.UtcNow, false).ConfigureAwait(false);
                // Sent after the server call finishes, so the view scrolls to the newest message
                // only once the send has completed without throwing.
                MessagingCenter.Send(this, AppResource.ScrollToMessageText);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("MessageSent", ex);
            }
        }

        /// <summary>
        /// Marks the user as off the chat screen and tells the server the room's messages are read,
        /// then navigates back. It pops if there is a page to return to. Otherwise, for example
        /// when the screen was opened as the root page, it makes a new ChatSummeryPage the root and
        /// stores 2 under the from-page preference. Because the method is async void, callers
        /// cannot await it.
        /// </summary>
        public async void UpdateReadMessageMethod()
        {
            try
            {
                CommonUtils.IsUserOnChatScreen = false;
                await MessageAndProfileServiceUtil.UpdateReadMessage(CommonUtils.RoomId, CommonUtils.UserDetails.UserId).ConfigureAwait(false);
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (Application.Current.MainPage.Navigation.NavigationStack.Count > 1)
                    {
                        await Application.Current.MainPage.Navigation.PopAsync();
                    }
                    else
                    {
                        CommonUtils.IsNotificationClick = false;
                        Preferences.Set(AppResource.FromPageText, 2);
                        Application.Current.MainPage = new NavigationPage(new ChatSummeryPage());
                    }
                }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("UpdateReadMessageMethod", ex);
            }
        }

        void BackCommandClicked()
        {
            UpdateReadMessageMethod();
        }

        /// <summary>
        /// The exit menu holds the leave, explore-more and report-room options handled below.
        /// </summary>
        void ShowMenuCommandClicked()
        {
            IsExitMenuVisible = true;
        }

        /// <summary>
        /// Swaps the exit menu for the leave-chat confirmation popup.
        /// </summary>
        void ChatExitMethod()
        {
            IsExitMenuVisible = false;
            IsLeaveChatVisible = true;
        }

        void CloseLeaveChatPopUpClicked()
        {
            IsLeaveChatVisible = false;
        }

        /// <summary>
        /// The confirmation popup is hidden before the server call. Navigation to the summary page
        /// happens only on a non-null response with status 200, so any other outcome simply returns
        /// the user to the room.
        /// </summary>
        async void LeaveChatClicked()
        {
            try
            {
                IsBusy = true;
                IsLeaveChatVisible = false;
                var exitRoom = await ServiceUtil.ExitRoom(CommonUtils.SwipedPromptDeatils.Id, CommonUtils.RoomId).ConfigureAwait(false);
                if (exitRoom != null && exitRoom.StatusCode == 200)
                {
                    CommonUtils.IsUserOnChatScreen = false;
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new LeavePostChatSummaryPage());
                    }).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("LeaveChatClicked", ex);
            }
            finally
            {
                // Clears the busy indicator whether the exit succeeded, failed or threw.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Copies season, episode and episode name from the swiped prompt into CommonUtils before
        /// SeriesPromptPage is created, so those values are already set when that page is
        /// constructed.
        /// </summary>
        async void ExploreMorePormptsClicked()
        {
            try
            {
                IsExitMenuVisible = false;
                CommonUtils.SeasonNumber = CommonUtils.SwipedPromptDeatils.Season;
                CommonUtils.EpisodeNumber = CommonUtils.SwipedPromptDeatils.Episode;
                CommonUtils.EpisodeName = CommonUtils.SwipedPromptDeatils.EpisodeName;
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new SeriesPromptPage());
                }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ExploreMorePormptsClicked", ex);
            }
        }

        /// <summary>
        /// Hides every popup and report frame at once, whichever one is open.
        /// </summary>
        void ClosePopupCommandClicked()
        {
            IsExitMenuVisible = false;
            IsReportChatFrameVisible = false;
            IsReportMessageFrameVisible = false;
            SenderMessageReportFrameVisible = false;
            ReceiverMessageReportFrameVisible = false;
        }

        /// <summary>
        /// Closes the invite-friend list, the invitation-sent notice and the exit menu together.
        /// </summary>
        void CrossButtonCommandClicked()
        {
            IsInviteFriendListVisible = false;
            IsInvitationSentVisible = false;
            IsExitMenuVisible = false;
        }

        /// <summary>
        /// If param is not a MessageModel, selectedMessage becomes null and the next line throws,
        /// which is caught and logged. The previously selected message has already been overwritten
        /// at that point.
        /// </summary>
        void ReportSingleChatCommandClicked(object param)
        {
            try
            {
                selectedMessage = param as MessageModel;
                ReportMessage = selectedMessage.Message;
                // Rebuilds the five reaction choices on each tap, in a fixed order. Each choice
                // carries the ReactionTypes value that ImageReactionCommandClicked later compares
                // and sends.
                ImageReactionList = new ObservableCollection<ImageReactionModel>
                {
                    new ImageReactionModel { ReactionImageId = (int)ReactionTypes.OkIcon, ReactionImage = AppResource.OwnLeftLikeReactionText },
                    new ImageReactionModel { ReactionImageId = (int)ReactionTypes.ThumbDownIcon, ReactionImage = AppResource.OwnLeftThumbDownReactionText },
                    new ImageReactionModel { ReactionImageId = (int)ReactionTypes.LoveIcon, ReactionImage = AppResource.OwnLeftHeartReactionText },
                    new ImageReactionModel { ReactionImageId = (int)ReactionTypes.QuestionMarkIcon, ReactionImage = AppResource.OwnLeftQuestionMarkReactionText },
                    new ImageReactionModel { ReactionImageId = (int)ReactionTypes.CryingFaceIcon, ReactionImage = AppResource.OwnLeftCryingFaceReactionText }
                };
                bool isOwnMessage = selectedMessage.UserId == CommonUtils.UserDetails.UserId;
                SenderMessageReportFrameVisible = isOwnMessage;
                ReceiverMessageReportFrameVisible = !isOwnMessage;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ReportSingleChatCommandClicked", ex);
            }
        }

        /// <summary>
        /// Works as a toggle. Tapping the reaction the user already gave to selectedMessage removes
        /// it; tapping any other reaction sets that one instead.
        /// </summary>
        async void ImageReactionCommandClicked(object param)
        {
            try
            {
                ImageReactionModel reaction = param as ImageReactionModel;
                SenderMessageReportFrameVisible = false;
                ReceiverMessageReportFrameVisible = false;
                // For example, if selectedMessage.UserLike equals the LoveIcon id and the heart is
                // tapped, IsRemoveReaction becomes true and reactionId is 0. The flag is stored on
                // CommonUtils rather than locally.
                CommonUtils.IsRemoveReaction = selectedMessage.UserLike == reaction.ReactionImageId;
                int reactionId = CommonUtils.IsRemoveReaction ? 0 : reaction.ReactionImageId;
                // Sends one boolean per reaction type, with at most the flag matching reactionId
                // true. When reactionId is 0, each flag compares against 0.
                await ServiceChat.Instance.SendLikeToChat(selectedMessage.Message, CommonUtils.RoomId, CommonUtils.UserDetails.UserId,
                    reactionId == (int)ReactionTypes.OkIcon, reactionId == (int)ReactionTypes.ThumbDownIcon, reactionId == (int)ReactionTypes.LoveIcon,
                    reactionId == (int)ReactionTypes.QuestionMarkIcon, reactionId == (int)ReactionTypes.CryingFaceIcon,
                    selectedMessage.MessageId, CommonUtils.SwipedPromptDeatils.Id).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ImageReactionCommandClicked", ex);
            }
        }

        /// <summary>
        /// Moves from the reaction frame to the report-confirmation frame; selectedMessage keeps
        /// the message chosen earlier.
        /// </summary>
        void ReportMessagePopUPCommandClick()
        {
            SenderMessageReportFrameVisible = false;
            ReceiverMessageReportFrameVisible = false;
            IsReportMessageFrameVisible = true;
        }

        /// <summary>
        /// Reports only the message held in selectedMessage, with MessageReport true and RoomReport
        /// false. The confirmation frame stays open unless the server returns 200. A null result
        /// throws on StatusCode and is logged.
        /// </summary>
        async void ReportSingleMessageCommandClicked()
        {
            try
            {
                IsBusy = true;
                var request = new ReportChatRequestModel
                {
                    MessageId = selectedMessage.MessageId,
                    UserId = CommonUtils.UserDetails.UserId,
                    Message = selectedMessage.Message,
                    MessageReport = true,
                    RoomId = CommonUtils.RoomId,
                    RoomReport = false
                };
                var result = await MessageAndProfileServiceUtil.ReportChat(request).ConfigureAwait(false);
                if (result.StatusCode == 200)
                {
                    IsReportMessageFrameVisible = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ReportSingleMessageCommandClicked", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Replaces the exit menu with the room-report confirmation frame.
        /// </summary>
        void UserReportPOPUPCommandClick()
        {
            IsExitMenuVisible = false;
            IsReportChatFrameVisible = true;
        }

        /// <summary>
        /// Reports the whole room, so no message id or text is included; the frame closes only on
        /// status 200.
        /// </summary>
        async void ReportChatRoomCommandClicked()
        {
            try
            {
                IsBusy = true;
                var request = new ReportChatRequestModel
                {
                    UserId = CommonUtils.UserDetails.UserId,
                    MessageReport = false,
                    RoomId = CommonUtils.RoomId,
                    RoomReport = true
                };
                var result = await MessageAndProfileServiceUtil.ReportChat(request).ConfigureAwait(false);
                if (result.StatusCode == 200)
                {
                    IsReportChatFrameVisible = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ReportChatRoomCommandClicked", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Opens a profile only for a message with a non-zero UserId that is not the signed-in
        /// user's own. The other user's name and id are placed in CommonUtils before the profile
        /// page is pushed, and taps on the user's own messages do nothing.
        /// </summary>
        async void UserProfileCommandClicked(object param)
        {
            try
            {
                MessageModel messageModel = param as MessageModel;
                if (messageModel.UserId != 0 && messageModel.UserId != CommonUtils.UserDetails.UserId)
                {
                    CommonUtils.OtherUserName = messageModel.User;
                    CommonUtils.OtherUserId = messageModel.UserId;
                    CommonUtils.IsCommentPage = false;
                    await Application.Current.MainPage.Navigation.PushAsync(new OtherUserProfilePage()).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("UserProfileCommandClicked", ex);
            }
        }

        /// <summary>
        /// Reconnects only when the hub state's text equals DisconnectedText; other states such as
        /// connecting or reconnecting are left alone.
        /// </summary>
        public async void CheckSignalRConnection()
        {
            try
            {
                if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.DisconnectedText)
                {
                    await ServiceChat.Instance.Connect();
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("CheckSignalRConnection", ex);
            }
        }

        /// <summary>
        /// Builds a new property dictionary and replaces CommonUtils.AmplitudeProperties with it.
        /// It adds the device, user and app-version details, then the swiped prompt's details, and
        /// tracks the event under eventname.
        /// </summary>
        public void SendDataToAmplitude(string eventname)
        {
            try
            {
                Dictionary<string, object> commonDict = new Dictionary<string, object>();
                var commonvalue = new Event()
                {
                    DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty),
                    UserId = Preferences.Get(AppResource.PhoneNumberText, string.Empty),
                    AppVersion = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber()
                };
                commonDict.Add(AppResource.eventsPropertiesText, commonvalue);
                CommonUtils.AmplitudeProperties = commonDict;
                CommonUtils.AmplitudeProperties.Add(AppResource.showText, CommonUtils.SwipedPromptDeatils.ShowName);
                CommonUtils.AmplitudeProperties.Add(AppResource.SeasonText, CommonUtils.SwipedPromptDeatils.Season);
                CommonUtils.AmplitudeProperties.Add(AppResource.Episodetext, CommonUtils.SwipedPromptDeatils.Episode);
                CommonUtils.AmplitudeProperties.Add(AppResource.prompt_typeText, CommonUtils.SwipedPromptDeatils.PromptType);
                CommonUtils.AmplitudeProperties.Add(AppResource.prompt_textText, CommonUtils.SwipedPromptDeatils.Prompt);
                // Spots left assumes five per room. For example, with a RoomCount of 3 the value
                // sent is 2.
                CommonUtils.AmplitudeProperties.Add(AppResource.num_of_spots_leftText, 5 - CommonUtils.RoomCount);
                amplitude.Track(eventname, CommonUtils.AmplitudeProperties);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SendDataToAmplitude", ex);
            }
        }
        #endregion
    }
}

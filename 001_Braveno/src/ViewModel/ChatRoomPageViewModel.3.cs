/*
 * ChatRoomPageViewModel holds the bindable state of the chat room page and drives its friend
 * invitations, prompt loading and room-joining steps. The setters raise OnPropertyChanged so the
 * view refreshes. Some setters, such as those for Message and SearchEntryText, also restyle
 * related properties. Much of the data lives in static CommonUtils fields: GetAllPromptDetails
 * fills SwipedPromptDeatils, SelectedShowData, SeasonNumber, EpisodeNumber and RoomId, and
 * ShowSelectedFriend reads them to build entries in CommonUtils.InviteUserDetails, so the prompt
 * details must be loaded before friends are selected. InviteFriendCommandClicked sends that list
 * to the server, and CheckRoomCount joins the chat group and starts a room-count timer.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Net.Http;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.Helper;
using Braveno.Models;
using static Braveno.Services.MessageAndProfileServices;
using Braveno.Utility;
using Xamarin.Essentials;
using Braveno.Services.ServicesChat;
using Braveno.AppLog;
using Braveno.Views.ChatSection;
using Microsoft.AppCenter.Analytics;
#endregion

namespace Braveno.ViewModel
{
    public partial class ChatRoomPageViewModel : BaseViewModel
    {
        #region Commands
        /// <summary>
        /// ICommand properties the page binds to; those with a private setter can only be assigned
        /// from inside this class.
        /// </summary>
        public ICommand UserProfileCommand { get; set; }
        public ICommand ImageReactionCommand { get; set; }
        public ICommand GetAllFriendListCommand { get; set; }
        public ICommand SendMsgCommand { get; private set; }
        public ICommand CrossButtonCommand { get; private set; }
        public ICommand BirdClickedCommand { get; private set; }
        public ICommand ProfileClickedCommand { get; private set; }
        public ICommand ChatExitCommand { get; set; }
        public ICommand ShowMenuCommand { get; set; }
        public ICommand ClosePopupCommand { get; set; }
        public ICommand BackCommand { get; set; }
        public ICommand CloseLeaveChatPopUpCommand { get; set; }
        public ICommand LeaveChatCommand { get; set; }
        public ICommand ExploreMorePormptsCommand { get; set; }
        public ICommand ClearAllTextCommand { get; set; }
        public ICommand InviteFriendCommand { get; set; }
        public ICommand ReportSingleMessageCommand { get; set; }
        public ICommand ReportChatRoomCommand { get; set; }
        public ICommand UserReportPOPUPCommand { get; set; }
        public ICommand ReportMessagePopUPCommand { get; set; }
        public ICommand ReportSingleChatCommand { get; set; }
        #endregion

        #region GetterSetter
        /// <summary>
        /// Image of the send button; the Message setter switches it between the enabled and
        /// disabled images.
        /// </summary>
        public ImageSource SendButtonImage
        {
            get { return sendButtonImage; }
            set { sendButtonImage = value; OnPropertyChanged(nameof(SendButtonImage)); }
        }
        public string UserName
        {
            get { return userName; }
            set { userName = value; OnPropertyChanged(nameof(UserName)); }
        }
        public string PosterUrl
        {
            get { return posterUrl; }
            set { posterUrl = value; OnPropertyChanged(nameof(PosterUrl)); }
        }
        public string ShowName
        {
            get { return showName; }
            set { showName = value; OnPropertyChanged(nameof(ShowName)); }
        }
        public string EpisodeName
        {
            get { return episodeName; }
            set { episodeName = value; OnPropertyChanged(nameof(EpisodeName)); }
        }
        public string InitailNameFame
        {
            get { return initailNameFame; }
            set { initailNameFame = value; OnPropertyChanged(nameof(InitailNameFame)); }
        }
        public string EpisodeNumber
        {
            get { return episodeNumber; }
            set { episodeNumber = value; OnPropertyChanged(nameof(EpisodeNumber)); }
        }
        public string SeasonNumber
        {
            get { return seasonNumber; }
            set { seasonNumber = value; OnPropertyChanged(nameof(SeasonNumber)); }
        }
        public bool IsSearchLabelVisible
        {
            get { return isSearchLabelVisible; }
            set { isSearchLabelVisible = value; OnPropertyChanged(nameof(IsSearchLabelVisible)); }
        }
        public bool IsInviteFriendListVisible
        {
            get { return isInviteFriendListVisible; }
            set { isInviteFriendListVisible = value; OnPropertyChanged(nameof(IsInviteFriendListVisible)); }
        }
        public bool IsInvitationSentVisible
        {
            get { return isInvitationSentVisible; }
            set { isInvitationSentVisible = value; OnPropertyChanged(nameof(IsInvitationSentVisible)); }
        }
        public bool IsReportMessageFrameVisible
        {
            get { return isReportMessageFrameVisible; }
            set { isReportMessageFrameVisible = value; OnPropertyChanged(nameof(IsReportMessageFrameVisible)); }
        }
        public bool ReceiverReportChatFrameVisible
        {
            get { return receiverReportChatFrameVisible; }
            set { receiverReportChatFrameVisible = value; OnPropertyChanged(nameof(ReceiverReportChatFrameVisible)); }
        }
        public bool SenderReportChatFrameVisible
        {
            get { return senderReportChatFrameVisible; }
            set { senderReportChatFrameVisible = value; OnPropertyChanged(nameof(SenderReportChatFrameVisible)); }
        }
        public bool IsReportChatFrameVisible
        {
            get { return isReportChatFrameVisible; }
            set { isReportChatFrameVisible = value; OnPropertyChanged(nameof(IsReportChatFrameVisible)); }
        }
        public bool StatusLabelVisible
        {
            get { return statusLabelVisible; }
            set { statusLabelVisible = value; OnPropertyChanged(nameof(StatusLabelVisible)); }
        }
        public bool CheckboxImageVisible
        {
            get { return checkboxImageVisible; }
            set { checkboxImageVisible = value; OnPropertyChanged(nameof(CheckboxImageVisible)); }
        }
        public bool IsSpoilerWarningVisible
        {
            get { return isSpoilerWarningVisible; }
            set { isSpoilerWarningVisible = value; OnPropertyChanged(nameof(IsSpoilerWarningVisible)); }
        }
        public bool IsChatFullVisible
        {
            get { return isChatFullVisible; }
            set { isChatFullVisible = value; OnPropertyChanged(nameof(IsChatFullVisible)); }
        }
        public bool IsTimeExpiredVisible
        {
            get { return isTimeExpiredVisible; }
            set { isTimeExpiredVisible = value; OnPropertyChanged(nameof(IsTimeExpiredVisible)); }
        }
        public bool IsFriendButtonVisivble
        {
            get { return isFriendButtonVisivble; }
            set { isFriendButtonVisivble = value; OnPropertyChanged(nameof(IsFriendButtonVisivble)); }
        }
        public bool IsFriendButttonEnable
        {
            get { return isFriendButttonEnable; }
            set { isFriendButttonEnable = value; OnPropertyChanged(nameof(IsFriendButttonEnable)); }
        }
        public bool IsFriendButtonInVisivble
        {
            get { return isFriendButtonInVisivble; }
            set { isFriendButtonInVisivble = value; OnPropertyChanged(nameof(IsFriendButtonInVisivble)); }
        }
        public Color SearchBorderColor
        {
            get { return searchBorderColor; }
            set { searchBorderColor = value; OnPropertyChanged(nameof(SearchBorderColor)); }
        }
        public double SearchTextSize
        {
            get { return searchTextSize; }
            set { searchTextSize = value; OnPropertyChanged(nameof(SearchTextSize)); }
        }
        /// <summary>
        /// Text of the friend search box; its setter also restyles the box.
        /// </summary>
        public string SearchEntryText
        {
            get { return searchEntryText; }
            set
            {
                searchEntryText = value;
                // Reads the property after the field has been assigned, so the style follows the
                // new value: null or empty gives the E9E9E9 border, any other text gives the
                // B4AEAE border.
                SearchBorderColor = string.IsNullOrEmpty(SearchEntryText) ? Color.FromHex(AppResource.E9E9E9Text) : Color.FromHex(AppResource.B4AEAEText);
                // Font size is 10 while the box is empty and 16 as soon as it holds text; for
                // example, typing "a" switches it from 10 to 16.
                SearchTextSize = string.IsNullOrEmpty(SearchEntryText) ? 10 : 16;
                OnPropertyChanged(nameof(SearchEntryText));
            }
        }
        public bool IsCloseVisible
        {
            get { return isCloseVisible; }
            set { isCloseVisible = value; OnPropertyChanged(nameof(IsCloseVisible)); }
        }
        /// <summary>
        /// Friend rows shown in the invite list; ClearAllText appends to it and expects it to be
        /// non-null.
        /// </summary>
        public ObservableCollection<FriendListModel> FriendLists
        {
            get { return friendLists; }
            set { friendLists = value; OnPropertyChanged(nameof(FriendLists)); }
        }
        public List<FriendListModel> FriendListsTemp
        {
            get { return friendListsTemp; }
            set { friendListsTemp = value; OnPropertyChanged(nameof(FriendListsTemp)); }
        }
        /// <summary>
        /// Text being typed; setting it also updates the send button state, the send button image
        /// and the editor border.
        /// </summary>
        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                // Whitespace counts as empty, so a message of "   " leaves the send button
                // disabled, shows the disabled image and uses the ECEBEB border.
                IsSendbuttonEnable = (!string.IsNullOrWhiteSpace(message));
                SendButtonImage = (!string.IsNullOrWhiteSpace(message) ? (ImageSource)AppResource.MessageSendEnableText : (ImageSource)AppResource.MessageSendDisableText);
                EditorBorderColor = (!string.IsNullOrWhiteSpace(message) ? Color.FromHex(AppResource.B4AEAEText) : Color.FromHex(AppResource.ECEBEBText));
                // The change notice for Message is raised last, after the dependent properties
                // have already raised theirs.
                OnPropertyChanged(nameof(Message));
            }
        }
        public DateTime MessageTime
        {
            get { return messageTime; }
            set { messageTime = value; OnPropertyChanged(nameof(MessageTime)); }
        }
        /// <summary>
        /// Messages of the room shown by the page; the property notifies only when the whole
        /// collection is replaced.
        /// </summary>
        public ObservableCollection<MessageModel> MessagesList
        { 
            get { return messageList; }
            set { messageList = value; OnPropertyChanged(nameof(MessagesList)); }
        }
        public bool IsSendbuttonEnable
        {
            get { return isSendbuttonEnable; }
            set { isSendbuttonEnable = value; OnPropertyChanged(nameof(IsSendbuttonEnable)); }
        }
        public ObservableCollection<SearchData> SearchData
        {
            get { return searchData; }
            set { searchData = value; OnPropertyChanged(nameof(SearchData)); }
        }
        public bool IsExitMenuVisible
        {
            get { return isExitMenuVisible; }
            set { isExitMenuVisible = value; OnPropertyChanged(nameof(IsExitMenuVisible)); }
        }
        public bool IsLeaveChatVisible
        {
            get { return isLeaveChatVisible; }
            set { isLeaveChatVisible = value; OnPropertyChanged(nameof(IsLeaveChatVisible)); }
        }
        public string PromptText
        {
            get { return promptText; }
            set { promptText = value; OnPropertyChanged(nameof(PromptText)); }
        }
        public string PromptEpisodeName
        {
            get { return promptEpisodeName; }
            set { promptEpisodeName = value; OnPropertyChanged(nameof(PromptEpisodeName)); }
        }
        public double PromptTextSize
        {
            get { return promptTextSize; }
            set { promptTextSize = value; OnPropertyChanged(nameof(PromptTextSize)); }
        }
        public ImageSource PromptImage
        { 
            get { return promptImage; } 
            set { promptImage = value; OnPropertyChanged(nameof(PromptImage)); }
        }
        public Color EditorBorderColor 
        {
            get { return editorBorderColor; }
            set { editorBorderColor = value; OnPropertyChanged(nameof(EditorBorderColor)); }
        }
        public ObservableCollection<ImageReactionModel> ImageReactionList { get { return imageReactionList; } set { imageReactionList = value; OnPropertyChanged(nameof(ImageReactionList)); } }
        public string ReportMessage
        {
            get { return reportMessage; }
            set { reportMessage = value; OnPropertyChanged(nameof(ReportMessage)); }
        }
        public ImageSource BackGroundImage {
            get { return backGroundImage; }
            set { backGroundImage = value; OnPropertyChanged(nameof(BackGroundImage)); }
        }
        #endregion

        #region Method
        /// <summary>
        /// To Clear all text
        /// </summary>
        void ClearAllText()
        {
            // Resets the search and merges the shared friend data back into FriendLists, marking
            // each friend as checked or unchecked by whether they appear in FriendSearchedData.
            try
            {
                SearchEntryText = string.Empty;
                // Sorts the shared CommonUtils.FriendData list in place by FriendName, so every
                // other reader of that list also sees the new order; rows appended below come out
                // alphabetical.
                CommonUtils.FriendData.Sort((x, y) => string.Compare(x.FriendName, y.FriendName));
                foreach (var item in CommonUtils.FriendData)
                {
                    FriendListModel searchFriendData = new FriendListModel();
                    searchFriendData.FriendName = item.FriendName;
                    searchFriendData.FriendId = item.FriendId;
                    searchFriendData.FriendInitailName = item.FriendInitailName;
                    // Matching is by name, not id, so two friends with the same name are both
                    // shown as checked when either one was searched.
                    if (CommonUtils.FriendSearchedData.Any(x => x.FriendName.Equals(item.FriendName)))
                    {
                        searchFriendData.CheckBoxImage = AppResource.checkboxSkyText;
                        searchFriendData.ShowTextColor = Color.FromHex(AppResource.B4AEAEText);
                        searchFriendData.ImageHeight = 14.00;
                    }
                    else
                    {
                        searchFriendData.CheckBoxImage = AppResource.UncheckedText;
                        // Only unchecked rows get the ellipse placeholder image; checked rows keep
                        // the default InitailNameFame.
                        searchFriendData.InitailNameFame = AppResource.ProfileEllipseText;
                        searchFriendData.ShowTextColor = Color.Black;
                        searchFriendData.ImageHeight = 14.00;
                    }

                    // The duplicate check is also by name, so a friend already in FriendLists
                    // keeps its existing row and state and is not restyled here.
                    if (!FriendLists.Any(x => x.FriendName.Equals(searchFriendData.FriendName)))
                    {
                        FriendLists.Add(searchFriendData);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception, for example from a null FriendName in Equals, stops the loop; rows
                // appended before it stay in FriendLists.
                LogManager.Savelog("ClearAllText", e);
            }
        }
        #endregion

        #region CommandImplementation
        /// <summary>
        /// Each read of this property returns a new Command. Its parameter is the tapped
        /// FriendListModel, and the command toggles that friend in or out of
        /// CommonUtils.InviteUserDetails according to the friend's current checkbox image.
        /// </summary>
        public Command ShowSelectedFriend
        {
            get
            {
                return new Command((param) =>
                {
                    try
                    {
                        // A parameter that is not a FriendListModel becomes null, and the name
                        // lookup just below then throws into the catch.
                        FriendListModel SelectedItem = param as FriendListModel;
                        InitailNameFame = AppResource.ProfileEllipseText;
                        FriendListModel selectedFriend = new FriendListModel();
                        // The styling below changes the matching object in CommonUtils.FriendData,
                        // found by name, not the tapped item itself.
                        selectedFriend = CommonUtils.FriendData.Where(x => x.FriendName.Equals(SelectedItem.FriendName)).FirstOrDefault();
                        // The checkbox image string is the only record of selection state; an item
                        // showing any other image falls through both branches and nothing changes.
                        if (SelectedItem.CheckBoxImage == AppResource.UncheckedText)
                        {
                            // Builds the invite entry from shared state. CommonUtils.UserDetails,
                            // SelectedShowData and SwipedPromptDeatils must already be set, which
                            // GetAllPromptDetails does for the last two.
                            ListInviteUserFriend listInviteUserFriend = new ListInviteUserFriend()
                            {
                                SenderUserId = CommonUtils.UserDetails.UserId,
                                ReciverUserId = SelectedItem.FriendId,
                                RoomId = CommonUtils.RoomId,
                                ShowId = CommonUtils.SelectedShowData.ShowId,
                                Season = CommonUtils.SeasonNumber,
                                Episode = CommonUtils.EpisodeNumber,
                                PromptId = CommonUtils.SwipedPromptDeatils.Id,
                                IsActive = 1
                            };
                            // The entry is added only from the unchecked state, so tapping the
                            // same friend twice adds and then removes it rather than adding a
                            // duplicate.
                            CommonUtils.InviteUserDetails.Add(listInviteUserFriend);
                            selectedFriend.ShowTextColor = (System.Drawing.Color)Color.FromHex(AppResource.StatusLabelColorText);
                            selectedFriend.CheckBoxImage = AppResource.checkboxSkyText;
                            selectedFriend.ImageHeight = 20.00;
                            selectedFriend.InitailNameFame = AppResource.ProfileEllipseText;
                            // The first selected friend enables the invite button and hides its
                            // disabled variant.
                            IsFriendButtonVisivble = true;
                            IsFriendButttonEnable = true;
                            IsFriendButtonInVisivble = false;
                        }
                        else if (SelectedItem.CheckBoxImage == AppResource.checkboxSkyText)
                        {
                            // Of this object only ReciverUserId is used, as the key for the
                            // removal below.
                            ListInviteUserFriend listInviteUserFriend = new ListInviteUserFriend()
                            {
                                SenderUserId = CommonUtils.UserDetails.UserId,
                                ReciverUserId = SelectedItem.FriendId,
                                RoomId = CommonUtils.RoomId,
                                ShowId = CommonUtils.SelectedShowData.ShowId,
                                Season = CommonUtils.SeasonNumber,
                                Episode = CommonUtils.EpisodeNumber,
                                PromptId = CommonUtils.SwipedPromptDeatils.Id,
                                IsActive = 1
                            };
                            // Removes the first invite entry whose receiver id matches the tapped
                            // friend.
                            CommonUtils.InviteUserDetails.Remove(CommonUtils.InviteUserDetails.FirstOrDefault(x => x.ReciverUserId == listInviteUserFriend.ReciverUserId));
                            selectedFriend.ShowTextColor = Color.FromHex(AppResource.B4AEAEText);
                            selectedFriend.CheckBoxImage = AppResource.UncheckedText;
                            selectedFriend.ImageHeight = 20.00;
                            selectedFriend.InitailNameFame = AppResource.BlackEllipseText;

                            // The invite button is disabled again only once no invitees remain;
                            // for example, with two friends selected, unchecking one keeps it
                            // enabled.
                            if (CommonUtils.InviteUserDetails.Count == 0)
                            {
                                IsFriendButtonVisivble = false;
                                IsFriendButttonEnable = false;
                                IsFriendButtonInVisivble = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogManager.Savelog("ShowSelectedFriend", e);
                    }
                    finally
                    {
                        // IsBusy is cleared on every path, including after an exception.
                        IsBusy = false;
                    }


                });
            }
        }
        #endregion
        /// <summary>
        /// To invite friend to a chat room
        /// </summary>
        public async void InviteFriendCommandClicked()
        {
            // IsFriendButttonEnable serves as a guard against repeated taps. It is set to false
            // before the server call, so a second tap during the await is ignored until the call
            // finishes.
            try
            {
                if (IsFriendButttonEnable)
                {
                    
                    SendDataToAmplitude(AppResource.Invite_Friend_to_Chattext);
                    IsFriendButttonEnable = false;
                    InviteUserFriendsRequestModel inviteUserFriends = new InviteUserFriendsRequestModel();
                    // Sends the whole CommonUtils.InviteUserDetails list that ShowSelectedFriend
                    // built.
                    inviteUserFriends.ListInviteUserFriendData = CommonUtils.InviteUserDetails;
                    // ConfigureAwait(false) means the code after this await may not run on the UI
                    // thread, which is why the page navigations below go through MainThread.
                    var inviteFriendList = await MessageAndProfileServiceUtil.InviteFriendList(inviteUserFriends).ConfigureAwait(false);
                    // FriendStatus is stored before the status code is checked, so any response
                    // overwrites it. A null response throws here, and the catch logs it.
                    CommonUtils.FriendStatus = inviteFriendList.FriendStatus;
                    // A 200 response with InvitationSend shows the confirmation panel; 105 and 104
                    // open a warning page; any other response leaves the panels as they were.
                    if (inviteFriendList.StatusCode == 200 && inviteFriendList.FriendStatus == (int)AppConstant.FriendStatus.InvitationSend)
                    {
                        IsInvitationSentVisible = true;
                        IsInviteFriendListVisible = false;
                        IsExitMenuVisible = false;
                    }

                    else if (inviteFriendList.StatusCode == 200 && inviteFriendList.FriendStatus == 105)//Already In Group 
                    {
                        IsInvitationSentVisible = false;
                        IsInviteFriendListVisible = false;
                        IsExitMenuVisible = false;
                        // The navigation is not awaited, so the method re-enables the button
                        // without waiting for the warning page to appear.
                        MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            await App.Current.MainPage.Navigation.PushAsync(new ChatWarningPage((short)ChatWarningEnum.AlreadyInGroup)).ConfigureAwait(false);
                        });
                    }

                    else if (inviteFriendList.StatusCode == 200 && inviteFriendList.FriendStatus == 104) //Already Chatroom Full
                    {
                        IsInvitationSentVisible = false;
                        IsInviteFriendListVisible = false;
                        IsExitMenuVisible = false;
                        MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            await App.Current.MainPage.Navigation.PushAsync(new ChatWarningPage((short)ChatWarningEnum.ChatRoomFull)).ConfigureAwait(false);
                        });
                    }
                    // Re-enables the button on the success path; the finally block does the same
                    // after an exception.
                    IsFriendButttonEnable = true;
                }                
            }
            catch (Exception e)
            {
                LogManager.Savelog("InviteFriendCommandClicked", e);
            }
            finally
            {
                IsFriendButttonEnable = true;
                // Clears IsBusy whether or not the invite was sent.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Loads the friend list, then swaps the exit menu for the invite list. If GetFriendList
        /// throws, both panels stay as they were.
        /// </summary>
        public void GetAllFriendListCommandClicked()
        {
            try
            {
                GetFriendList();
                IsExitMenuVisible = false;
                IsInviteFriendListVisible = true;
            }
            catch (Exception e)
            {
                LogManager.Savelog("GetAllFriendListCommandClicked", e);
            }
        }

        public async Task GetAllPromptDetails()
        {
            try
            {
                // The id is converted from CommonUtils.PromptAndRoomId. A value that cannot be
                // converted throws, the catch logs it, and no shared state changes.
                PromptDetailsResponseModel promptDetails = await MessageAndProfileServiceUtil.GetChatPageDetails(Convert.ToInt32(CommonUtils.PromptAndRoomId)).ConfigureAwait(false);
                // A null response or a null Data leaves all shared prompt, show and room state
                // untouched, including RoomId.
                if (promptDetails != null && promptDetails.Data != null)
                {
                    // Both shared objects are replaced with new instances, so any fields of the
                    // previous prompt or show not copied below are dropped.
                    CommonUtils.SwipedPromptDeatils = new PromptsModel();
                    CommonUtils.SelectedShowData = new SearchData();
                    CommonUtils.SwipedPromptDeatils.Id = promptDetails.Data.Id;
                    CommonUtils.SwipedPromptDeatils.Prompt = promptDetails.Data.Prompt;
                    CommonUtils.SwipedPromptDeatils.Season = promptDetails.Data.Season;
                    // Episode and Season go to the general CommonUtils fields, while PromptEpisode
                    // and PromptSeason go to the separate fields used by the chat page.
                    CommonUtils.SeasonNumber = promptDetails.Data.Season;
                    CommonUtils.EpisodeNumberForChatPage = promptDetails.Data.PromptEpisode;
                    CommonUtils.EpisodeNumber = promptDetails.Data.Episode;
                    CommonUtils.SeasonNumberForChatPage = promptDetails.Data.PromptSeason;
                    CommonUtils.SwipedPromptDeatils.Episode = promptDetails.Data.Episode;
                    CommonUtils.SwipedPromptDeatils.EpisodeName = promptDetails.Data.EpisodeName;
                    CommonUtils.SwipedPromptDeatils.PromptType = promptDetails.Data.PromptType;
                    CommonUtils.SwipedPromptDeatils.ShowName = promptDetails.Data.Show;
                    CommonUtils.SelectedShowData.ShowName = promptDetails.Data.Show;
                    CommonUtils.SelectedShowData.ShowId = promptDetails.Data.ShowId;
                    CommonUtils.SelectedShowData.PosterURL = promptDetails.Data.PosterPath;
                    CommonUtils.SwipedPromptDeatils.UserName = promptDetails.Data.UserName;
                    CommonUtils.RoomCount = promptDetails.Data.UserCount;

                    // The font size steps down as the prompt gets longer. Lengths up to 40 give
                    // 32, 41 to 70 give 28, 71 to 90 give 27, 91 to 100 give 25, 101 to 120 give
                    // 23, 121 to 170 give 21, 171 to 250 give 19, and anything longer gives 17.
                    // For example, a 55-character prompt gets 28. A null Prompt throws here, after
                    // the fields above are set, and RoomId is then not updated.
                    CommonUtils.SwipedPromptDeatils.PromptFontSize = promptDetails.Data.Prompt.Length <= 40 ? 32 :
                                    (promptDetails.Data.Prompt.Length > 40 && promptDetails.Data.Prompt.Length <= 70) ? 28 :
                                    (promptDetails.Data.Prompt.Length > 70 && promptDetails.Data.Prompt.Length <= 90) ? 27 :
                                    (promptDetails.Data.Prompt.Length > 90 && promptDetails.Data.Prompt.Length <= 100) ? 25 :
                                    (promptDetails.Data.Prompt.Length > 100 && promptDetails.Data.Prompt.Length <= 120) ? 23 :
                                    (promptDetails.Data.Prompt.Length > 120 && promptDetails.Data.Prompt.Length <= 170) ? 21 :
                                    (promptDetails.Data.Prompt.Length > 170 && promptDetails.Data.Prompt.Length <= 250) ? 19 : 17;

                    // Joke reuses the question image and Poll reuses the quote image. The last six
                    // types use image names given directly, and an unlisted type leaves
                    // PromptImage as a new PromptsModel has it.
                    switch (promptDetails.Data.PromptType)
                    {
                        case "Question":
                            CommonUtils.SwipedPromptDeatils.PromptImage = (ImageSource)AppResource.QuestionImgText;
                            break;
                        case "Quote":
                            CommonUtils.SwipedPromptDeatils.PromptImage = (ImageSource)AppResource.QuoteImgText;
                            break;
                        case "Prediction":
                            CommonUtils.SwipedPromptDeatils.PromptImage = (ImageSource)AppResource.PreditionImgText;
                            break;
                        case "Opinion":
                            CommonUtils.SwipedPromptDeatils.PromptImage = (ImageSource)AppResource.OpinionImgText;
                            break;
                        case "Factoid":
                            CommonUtils.SwipedPromptDeatils.PromptImage = (ImageSource)AppResource.FactoidImgText;
                            break;
                        case "Joke":
                            CommonUtils.SwipedPromptDeatils.PromptImage = (ImageSource)AppResource.QuestionImgText;
                            break;
                        case "Poll":
                            CommonUtils.SwipedPromptDeatils.PromptImage = (ImageSource)AppResource.QuoteImgText;
                            break;
                        case "Interview":
                            CommonUtils.SwipedPromptDeatils.PromptImage = (ImageSource)"InterviewPromptType";
                            break;
                        case "Soundtrack":
                            CommonUtils.SwipedPromptDeatils.PromptImage = (ImageSource)"SoundtrackPromptType";
                            break;
                        case "Podcast":
                            CommonUtils.SwipedPromptDeatils.PromptImage = (ImageSource)"PodcastPromptType";
                            break;
                        case "Review":
                            CommonUtils.SwipedPromptDeatils.PromptImage = (ImageSource)"ReviewPromptType";
                            break;
                        case "Video":
                            CommonUtils.SwipedPromptDeatils.PromptImage = (ImageSource)"VideoPromptType";
                            break;
                        case "Recap":
                            CommonUtils.SwipedPromptDeatils.PromptImage = (ImageSource)"RecapPromptType";
                            break;
                    }
                    // RoomId is set last, only once the whole response has been copied without
                    // error.
                    CommonUtils.RoomId = Convert.ToInt32(CommonUtils.PromptAndRoomId);
                }
            }
            catch (Exception e)
            {
                LogManager.Savelog("GetAllPromptDetails", e);
            }
            finally
            {
                // IsBusy is cleared whether or not the load succeeded.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Runs only when the chat hub reports the connected state; otherwise the method does
        /// nothing, and IsBusy is not cleared.
        /// </summary>
        public void CheckRoomCount()
        {
            try
            {
                if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.ConnectedText)
                {
                    // Device.StartTimer first fires after 3600 seconds, one hour, and repeats
                    // every hour for as long as the callback returns true.
                    Device.StartTimer(TimeSpan.FromSeconds(3600), () =>
                    {
                        // Once IsTimerStarted is set, the next tick returns false and the timer
                        // stops.
                        if (CommonUtils.IsTimerStarted)
                        {
                            return false;
                        }

                        // The main-thread work is not awaited, so the callback returns true before
                        // the room check finishes.
                        MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            // RoomCount is read at tick time, so any later update to
                            // CommonUtils.RoomCount changes the outcome.
                            if (CommonUtils.RoomCount == 1)
                            {
                                CommonUtils.IsNoOneJoinVisible = true;
                                CommonUtils.IsRoomCountFlag = false;
                                // Posts the "no one else joined" notice to the room's group.
                                await ServiceChat.Instance.SendMessageToGroup(CommonUtils.RoomId.ToString(), "0", AppResource.SorryNoOneElseJoinedInTimeText, 
                            "", DateTime.UtcNow, true).ConfigureAwait(false);
                                // Set only after the notice is sent, so the following tick stops
                                // the timer.
                                CommonUtils.IsTimerStarted = true;
                            }
                        });
                        return true;


                    });
                    // These flags are set right after the timer is registered, well before its
                    // first tick. If RoomCount is 1, IsTimerStarted is false and the timer keeps
                    // running; with RoomCount 3, IsTimerStarted is true and the first tick stops
                    // the timer without sending anything.
                    CommonUtils.IsTimerStarted = (CommonUtils.RoomCount == 1 ? false : true);
                    CommonUtils.IsRoomCountFlag = (CommonUtils.RoomCount == 1 ? false : true);
                    CommonUtils.StopService = true;
                    // Joins the hub group named by the room id, the same group that the timer's
                    // notice is sent to.
                    ServiceChat.Instance.JoinGroup(CommonUtils.RoomId.ToString());
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                LogManager.Savelog("CheckRoomCount", e);
            }
        }
    }
}

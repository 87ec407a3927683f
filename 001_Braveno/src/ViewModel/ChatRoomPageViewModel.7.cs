/*
 * Processes chat traffic and the invite list for the current room. ReceiveMessage handles each
 * pushed message for CommonUtils.RoomId: it updates the user's own last entry, appends another
 * user's message with grouping flags, or appends a system notice, then asks the page to scroll.
 * OnShowSelectedFriend toggles a friend between unchecked and checked, keeping
 * CommonUtils.InviteUserDetails and the shared CommonUtils.FriendData entry in step. GetFriendList
 * rebuilds both friend collections from the invite-status service and resets the invite list. The
 * remaining handlers each forward a command to one other method of the view model.
 */
using System;
using System.Threading.Tasks;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.Utility;
using Xamarin.Forms;
using Braveno.Views;
using static Braveno.Models.PromptsModel;
using static Braveno.Services.MessageAndProfileServices;
using Braveno.Models;
using System.Linq;
using Xamarin.Essentials;
using System.Collections.Generic;
using Braveno.Helper;
using System.Collections.ObjectModel;
using Microsoft.AspNetCore.SignalR.Client;
using System.Net.WebSockets;
using Microsoft.AppCenter.Analytics;

namespace Braveno.ViewModel
{
    public partial class ChatRoomPageViewModel : BaseViewModel
    {
        /// <summary>
        /// group is the room id as text, userRightSwipe is stored as the message id, and userId is
        /// the sender id as text. A null or empty group returns without any change.
        /// </summary>
        void ReceiveMessage(string message, string userName, string group, DateTime datetime, int userRightSwipe, string userId)
        {

            if (!string.IsNullOrEmpty(group))
            {
                // Messages whose group parses to a different room id are ignored entirely,
                // including the scroll request.
                if (Convert.ToInt32(group) == CommonUtils.RoomId)
                {
                    // Taken before anything is added, so this is the entry that preceded the
                    // incoming message.
                    var lastMsg = MessagesList.LastOrDefault();
                    // An echo of the user's own message adds no entry. Instead, the entry shown
                    // last receives the server's message id and sender id.
                    if (!string.IsNullOrEmpty(userName) && userName.Equals(CommonUtils.UserDetails.UserName))
                    {
                        lastMsg.MessageId = userRightSwipe;
                        lastMsg.UserId = Convert.ToInt32(userId);
                    }

                    if (!userName.Equals(CommonUtils.UserDetails.UserName) && !string.IsNullOrWhiteSpace(userName))
                    {
                        // The text form is compared as well. For example, group "7" with RoomId 7
                        // passes both checks, while "07" passes the numeric check but fails this
                        // one, so nothing is added.
                        if (group.Equals(CommonUtils.RoomId.ToString()))
                        {
                            MessageModel msg = new MessageModel();
                            msg.User = userName;
                            msg.Message = message;
                            // A null or empty userId gives 0 instead of being parsed.
                            msg.UserId = userId != null && !string.IsNullOrEmpty(userId) ? Convert.ToInt32(userId) : 0;
                            msg.MessageId = userRightSwipe;
                            // The server time is converted to local time and formatted with the
                            // AppResource.TText format string.
                            msg.MessageTime = datetime.ToLocalTime().ToString(AppResource.TText);
                            // The first character of the sender name becomes the avatar letter.
                            msg.InitialLetter = userName.FirstOrDefault();
                            msg.IsOwnMessage = false;
                            msg.IsSystemMessage = false;

                            // Grouping flags are set only when a previous entry exists. The first
                            // message in an empty list keeps MessageModel's default flags.
                            if (MessagesList.Count != 0)
                            {
                                // Same sender as the previous entry: that entry loses its time
                                // flags and the new message takes the new-time flags. Within a run
                                // of messages from one sender, only the latest carries them.
                                if (lastMsg.User.Equals(msg.User))
                                {

                                    lastMsg.IsOtherUserMessageTime = false;
                                    lastMsg.IsOtherUserMessageNewTime = false;

                                    lastMsg.IsOtherUserMessageOld = false;
                                    lastMsg.IsOtherUserMessageOldNew = true;

                                    lastMsg.IsOtherUserMessageSecondOld = true;
                                    lastMsg.IsOtherUserMessageSecondOldNew = false;

                                    msg.IsOtherUserMessageOld = false;
                                    msg.IsOtherUserMessageSecondOld = false;
                                    msg.IsOtherUserMessageSecondOldNew = true;

                                    msg.IsOtherUserMessageNewTime = true;
                                    msg.IsOtherUserMessageNew = true;

                                    msg.IsOtherUserMessage = false;
                                }
                                else
                                {
                                    // Different sender: the new message starts a run with
                                    // IsOtherUserMessage and IsOtherUserMessageTime set, and the
                                    // previous entry is left as it was.
                                    msg.IsOtherUserMessageNewTime = false;

                                    msg.IsOtherUserMessageTime = true;
                                    msg.IsOtherUserMessageNew = false;

                                    msg.IsOtherUserMessageOld = false;
                                    msg.IsOtherUserMessage = true;
                                    msg.IsOtherUserMessageOld = true;
                                    msg.IsOtherUserMessageOldNew = false;


                                    msg.IsOtherUserMessageSecondOld = false;
                                    msg.IsOtherUserMessageSecondOldNew = true;


                                }
                            }
                            MessagesList.Add(msg);
                        }

                    }


                    // An empty user name marks a server notice, such as join, leave or timeout
                    // text, which is added as a system entry.
                    if (string.IsNullOrEmpty(userName))
                    {
                        MessageModel msg = new MessageModel();
                        msg.User = userName;

                        // Rewrites the user's own notice into the second person: the user's name
                        // followed by the "has" text is replaced with the "You" text followed by
                        // the "have" text.
                        if (message.Contains(CommonUtils.UserDetails.UserName + AppResource.hasWithSpaceText))
                        {
                            msg.Message = message.Replace(CommonUtils.UserDetails.UserName + AppResource.hasWithSpaceText, AppResource.YouText + AppResource.haveWithSpaceText);
                        }
                        else
                        {
                            msg.Message = message;
                        }
                        // Whatever this evaluates to, IsSystemMessage is set to true again below,
                        // so entries in this branch always end as system messages.
                        msg.IsSystemMessage = message.Contains(AppResource.SorryNoOneElseJoinedInTimeText) || message.Contains(AppResource.YouAreTheLastOneHereText) || message.Contains(AppResource.hasLefttext) || message.Contains(AppResource.HasJoinedText);
                        // The nested conditionals reduce to one rule: true only when the
                        // no-one-joined text is present.
                        msg.IsSorryNoOneJoinVisible = message.Contains(AppResource.SorryNoOneElseJoinedInTimeText) ? true : message.Contains(AppResource.YouAreTheLastOneHereText) ? false : message.Contains(AppResource.hasLefttext) || message.Contains(AppResource.HasJoinedText) ? false : false;
                        // True only when a left or joined text appears and neither the
                        // no-one-joined nor the last-one text does. For example, a message with
                        // both the last-one and joined texts gives false.
                        msg.IsJoinLeftMessageVisible = message.Contains(AppResource.SorryNoOneElseJoinedInTimeText) ? false : message.Contains(AppResource.YouAreTheLastOneHereText) ? false : message.Contains(AppResource.hasLefttext) || message.Contains(AppResource.HasJoinedText) ? true : false;
                        // True only when the last-one text appears and the no-one-joined text does
                        // not.
                        msg.IsLastOneMessageVisible = message.Contains(AppResource.SorryNoOneElseJoinedInTimeText) ? false : message.Contains(AppResource.YouAreTheLastOneHereText) ? true : message.Contains(AppResource.hasLefttext) || message.Contains(AppResource.HasJoinedText) ? false : false;
                        msg.MessageTime = datetime.ToLocalTime().ToString(AppResource.TText);
                        msg.InitialLetter = userName.FirstOrDefault();
                        msg.IsOwnMessage = false;
                        msg.IsOtherUserMessage = false;
                        msg.IsSystemMessage = true;

                        //TO REMOVE THE YOU THE FIRST ONE HERE TEXT
                        var firstMessage = MessagesList.Where(x => x.Message.Contains(AppResource.YouTheFirstOneHereWeNotifyYouWhenOthersJoinText)).FirstOrDefault();
                        // Only the first matching notice is hidden, and only when a later server
                        // notice arrives.
                        if (firstMessage != null)
                        {
                            firstMessage.IsFirtJoinMessageVisible = false;
                        }

                        MessagesList.Add(msg);

                    }

                    //TO SCROLL THE LIST TO LAST MESSAGE
                    MessagingCenter.Send(this, AppResource.ScrollToMessageText);
                }


            }

        }

        /// <summary>
        /// A tap toggles on the row's checkbox image. Unchecked adds an invite carrying the room,
        /// show, season, episode and swiped prompt, and checked removes that friend's invite.
        /// GetFriendList puts the same objects into FriendLists and CommonUtils.FriendData, so
        /// changing the FriendData entry changes the displayed row.
        /// </summary>
        void OnShowSelectedFriend(object param)
        {
            try
            {
                FriendListModel selectedItem = param as FriendListModel;
                InitailNameFame = AppResource.ProfileEllipseText;
                FriendListModel searchFriendData = new FriendListModel();
                   // The entry is matched by name, so with two friends of the same name the first
                   // one is changed even if the second was tapped.
                   searchFriendData = CommonUtils.FriendData.Where(x => x.FriendName.Equals(selectedItem.FriendName)).FirstOrDefault();

                if (selectedItem.CheckBoxImage == AppResource.UncheckedText)
                {
                     var item = new ListInviteUserFriend
                    {
                        SenderUserId = CommonUtils.UserDetails.UserId,
                        ReciverUserId = selectedItem.FriendId,
                        RoomId = CommonUtils.RoomId,
                        ShowId = CommonUtils.SelectedShowData.ShowId,
                        Season = CommonUtils.SeasonNumber,
                        Episode = CommonUtils.EpisodeNumber,
                        PromptId = CommonUtils.SwipedPromptDeatils.Id,
                        IsActive = 1
                    };
                    // Repeated taps alternate rather than duplicate: once added, the row shows the
                    // checked image, so the next tap takes the removal path.
                    CommonUtils.InviteUserDetails.Add(item);

                    searchFriendData.ShowTextColor = (System.Drawing.Color)Color.FromHex("#241F21");
                    searchFriendData.CheckBoxImage = AppResource.checkboxSkyText;
                    searchFriendData.ImageHeight = 20;
                    searchFriendData.InitailNameFame = AppResource.ProfileEllipseText;
                    // Any checked friend shows and enables the invite button.
                    IsFriendButtonVisivble = true;
                    IsFriendButttonEnable = true;
                    IsFriendButtonInVisivble = false;

                }
                else if (selectedItem.CheckBoxImage == AppResource.checkboxSkyText)
                {
                    // The friend's invite is found by ReciverUserId, since a fresh instance would
                    // match no entry.
                    var item = new ListInviteUserFriend
                    {
                        SenderUserId = CommonUtils.UserDetails.UserId,
                        ReciverUserId = selectedItem.FriendId,
                        RoomId = CommonUtils.RoomId,
                        ShowId = CommonUtils.SelectedShowData.ShowId,
                        Season = CommonUtils.SeasonNumber,
                        Episode = CommonUtils.EpisodeNumber,
                        PromptId = CommonUtils.SwipedPromptDeatils.Id,
                        IsActive = 1
                    };
                    // Only the first invite for this friend id is removed. If none matches, Remove
                    // receives null and the list is unchanged.
                    CommonUtils.InviteUserDetails.Remove(CommonUtils.InviteUserDetails.FirstOrDefault(x => x.ReciverUserId == item.ReciverUserId));

                    searchFriendData.ShowTextColor = (System.Drawing.Color)Color.FromHex("#928F90");
                    searchFriendData.CheckBoxImage = AppResource.UncheckedText;
                    searchFriendData.ImageHeight = 20;
                    searchFriendData.InitailNameFame = AppResource.BlackEllipseText;

                    // The button is turned off only when the last invite is removed. For example,
                    // checking two friends and unchecking one leaves one invite, and the button
                    // stays on.
                    if (CommonUtils.InviteUserDetails.Count == 0)
                    {
                        IsFriendButtonVisivble = false;
                        IsFriendButttonEnable = false;
                        IsFriendButtonInVisivble = true;
                    }

                }
            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog("ShowSelectedFriend", ex);
            }
            finally
            {
                // IsBusy is cleared whether the toggle succeeded or threw.
                IsBusy = false;
            }
        }
        /// <summary>
        /// Lets a command start MessageSent without awaiting it. ConfigureAwait(false) lets the
        /// continuation run off the calling context.
        /// </summary>
        async void OnMessageSent()
        {
            await MessageSent().ConfigureAwait(false);
        }
        /// <summary>
        /// Both collections are replaced before the service call, so the list is empty and the
        /// invite button hidden while the request is pending.
        /// </summary>
        private async void GetFriendList()
        {
            try
            {
              

                FriendLists = new ObservableCollection<FriendListModel>();
                CommonUtils.FriendData = new List<FriendListModel>();
                IsFriendButtonInVisivble = true;
                IsFriendButtonVisivble = false;
                IsFriendButttonEnable = false;
                // The code after this await resumes on the calling context. The collection
                // updates below then happen there too.
                var ResponseModel = await MessageAndProfileServiceUtil.SendInviteFriendStatus(CommonUtils.UserDetails.UserId, CommonUtils.RoomId, CommonUtils.SwipedPromptDeatils.Id, CommonUtils.SelectedShowData.ShowId, CommonUtils.EpisodeNumber, CommonUtils.SeasonNumber);

                // With null Data, both lists stay empty and InviteUserDetails keeps its earlier
                // entries.
                if (ResponseModel.Data != null)
                {
                    foreach (var item in ResponseModel.Data)
                    {
                        FriendListModel friendListModel = new FriendListModel();
                        // The first character of the received user name becomes the avatar letter.
                        friendListModel.FriendInitailName = item.ReceivedUserName.FirstOrDefault();
                        friendListModel.FriendName = item.ReceivedUserName;
                        friendListModel.FriendId = item.ReceivedUserId;
                        friendListModel.ShowTextColor = (System.Drawing.Color)Color.FromHex("#928F90");
                        friendListModel.InitailNameFame = AppResource.ProfileEllipseText;

                        IsFriendButtonInVisivble = true;
                        IsFriendButtonVisivble = false;
                        IsFriendButttonEnable = false;

                        // Status 1 shows the Invited label and 2 the Joined label. Any other value
                        // gets the unchecked image, which makes the row selectable through
                        // OnShowSelectedFriend. StatusLabelVisible and CheckboxImageVisible are
                        // view-model-wide, so after the loop they hold the last friend's values.
                        switch (item.InviteStatus)
                        {
                            case 1:
                                friendListModel.FriendStatusLabel = AppResource.InvitedText;
                                StatusLabelVisible = true;
                                CheckboxImageVisible = false;
                                break;
                            case 2:
                                friendListModel.FriendStatusLabel = AppResource.JoinedText;
                                StatusLabelVisible = false;
                                CheckboxImageVisible = true;
                                break;
                            default:
                                friendListModel.CheckBoxImage = AppResource.UncheckedText;
                                StatusLabelVisible = false;
                                CheckboxImageVisible = false;
                                break;
                        }
                        FriendLists.Add(friendListModel);
                        // Adding the same instance to both lists is what lets OnShowSelectedFriend
                        // update the visible row through CommonUtils.FriendData.
                        CommonUtils.FriendData.Add(friendListModel);
                    }
                    // Pending selections are cleared after a load with data, matching the freshly
                    // built rows, none of which is checked.
                    CommonUtils.InviteUserDetails = new List<ListInviteUserFriend>();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, leaving whatever rows were added before the
                // error.
                AppLog.LogManager.Savelog("GetFriendList", ex);
            }
            finally
            {
                // IsBusy is cleared after a load, a failure, or null data alike.
                IsBusy = false;
            }



        }

        /// <summary>
        /// From here on the handlers hold no logic of their own: each calls one method and passes
        /// any command parameter through unchanged.
        /// </summary>
        void OnChatExit()
        {
            ChatExitMethod();

        }
        void OnLeaveChat()
        {
            LeaveChatClicked();
        }
        void OnExploreMorePrompts()
        {
            ExploreMorePormptsClicked();
        }
        void OnShowMenu()
        {
            ShowMenuCommandClicked();
        }
        void OnClosePopup()
        {
            ClosePopupCommandClicked();
        }
        void OnBack()
        {
            BackCommandClicked();

            }
        void OnCrossButton()
        {
            CrossButtonCommandClicked();
        }
        void OnClearAllText()
        {
            ClearAllText();
        }
        void OnCloseLeaveChatPopUp()
        {
            CloseLeaveChatPopUpClicked();
        }
        void OnInviteFriend()
        {
            InviteFriendCommandClicked();
        }
        void OnGetAllFriendList()
        {
            GetAllFriendListCommandClicked();          
        }
        void OnReportSingleMessage()
        {
            ReportSingleMessageCommandClicked();
        }
        void OnReportChatRoom() 
        {
            ReportChatRoomCommandClicked(); 
        }
        void OnUserReportPopUp() 
        {
            UserReportPOPUPCommandClick();
        }
        void OnReportMessagePopUp() 
        {
            ReportMessagePopUPCommandClick();
        }
        /// <summary>
        /// param is the command parameter, forwarded as received.
        /// </summary>
        void OnReportSingleChat(object param)
        {
            ReportSingleChatCommandClicked(param);
        }
        void OnImageReaction(object param) 
        {
            ImageReactionCommandClicked(param);
        }
        void OnUserProfile(object param)
        {
            UserProfileCommandClicked(param);
        }
    }
}

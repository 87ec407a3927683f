using Braveno.Models;
using Braveno.Services.AmplitudeServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    public partial class ChatRoomPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Only declared in this part of the class; nothing here assigns or uses it.
        /// </summary>
        Amplitude amplitude;
        /// <summary>
        /// Plain auto-property with no change notification. Bindings will not see updates made
        /// after the first read.
        /// </summary>
        public string BackGroundImagePicker { get; set; }
        /// <summary>
        /// Public field, not a property. Xamarin.Forms bindings resolve properties only, so this
        /// flag can be read from code but cannot be bound.
        /// </summary>
        public bool isCommanWork;
        /// <summary>
        /// Every OnPropertyChanged() call here passes no argument. This relies on the base class
        /// taking the caller member name, so renaming a property also renames the change event the
        /// bindings listen for.
        /// </summary>
        public ImageSource SendButtonImage { get { return sendButtonImage; } set { sendButtonImage = value; OnPropertyChanged(); } }
        ImageSource sendButtonImage;
        /// <summary>
        /// Public field rather than an event, so assigning replaces any previous handler, and it
        /// stays null until the view sets it. Callers must check for null before invoking it.
        /// </summary>
        public Action RefreshScrollDown;
        #region Fields
        public string UserName { get { return userName; } set { userName = value; OnPropertyChanged(); } }

        string userName;
        /// <summary>
        /// PosterUrl is the one text property here whose setter does not call OnPropertyChanged. A
        /// binding reads it only once, when the binding context is set, and later assignments will
        /// not refresh the screen.
        /// </summary>
        public string PosterUrl { get { return posterUrl; } set { posterUrl = value; } }
        string posterUrl;
        public string ShowName
        {
            get
            {
                return showName;
            }
            set
            {
                showName = value;
                OnPropertyChanged();
            }
        }
        string showName;
        public string EpisodeName
        {
            get
            {
                return episodeName;
            }
            set
            {
                episodeName = value;
                OnPropertyChanged();
            }
        }
        string episodeName;
        public string InitailNameFame
        {
            get
            {
                return initailNameFame;
            }
            set
            {
                initailNameFame = value;
                OnPropertyChanged();
            }
        }
        string initailNameFame;

        /// <summary>
        /// The getter and setter use the episodeNumber field, so S_No is the bound name for the
        /// episode number. Renaming the property breaks any XAML that binds to "S_No".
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

        public string SeasonNumber
        {
            get
            {
                return seasonNumber;
            }
            set
            {
                seasonNumber = value;
                OnPropertyChanged();
            }
        }
        string seasonNumber;

        public bool IsSearchLabelVisible
        {
            get
            {
                return isSearchLabelVisible;
            }

            set
            {

                isSearchLabelVisible = value;
                OnPropertyChanged();
            }
        }
        bool isSearchLabelVisible;
        public bool IsInviteFriendListVisible
        {
            get
            {
                return isInviteFriendListVisible;
            }

            set
            {

                isInviteFriendListVisible = value;
                OnPropertyChanged();
            }
        }
        bool isInviteFriendListVisible;
        public bool IsInvitationSentVisible
        {
            get
            {
                return isInvitationSentVisible;
            }

            set
            {

                isInvitationSentVisible = value;
                OnPropertyChanged();
            }
        }
        bool isInvitationSentVisible;
        public bool IsReportMessageFrameVisible
        {
            get
            {
                return isReportMessageFrameVisible;
            }

            set
            {

                isReportMessageFrameVisible = value;
                OnPropertyChanged();
            }
        }
        bool isReportMessageFrameVisible;
        /// <summary>
        /// The getter and setter use the receiverReportChatFrameVisible field. The field name and
        /// the property name differ, so a search for one will not find the other.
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
        /// Backed by senderReportChatFrameVisible. The same naming mismatch applies as for the
        /// receiver frame.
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

        public bool IsReportChatFrameVisible
        {
            get
            {
                return isReportChatFrameVisible;
            }

            set
            {

                isReportChatFrameVisible = value;
                OnPropertyChanged();
            }
        }
        bool isReportChatFrameVisible;



        public bool StatusLabelVisible
        {
            get
            {
                return statusLabelVisible;
            }

            set
            {

                statusLabelVisible = value;
                OnPropertyChanged();
            }
        }
        bool statusLabelVisible;


        public bool CheckboxImageVisible
        {
            get
            {
                return checkboxImageVisible;
            }

            set
            {

                checkboxImageVisible = value;
                OnPropertyChanged();
            }
        }
        bool checkboxImageVisible;

        /// <summary>
        /// Every notice flag defaults to false, so spoiler, full-room and time-expired notices stay
        /// hidden until the code explicitly sets them.
        /// </summary>
        public bool IsSpoilerWarningVisible
        {
            get
            {
                return isSpoilerWarningVisible;
            }

            set
            {
                isSpoilerWarningVisible = value;
                OnPropertyChanged();
            }
        }
        bool isSpoilerWarningVisible;

        public bool IsChatFullVisible
        {
            get
            {
                return isChatFullVisible;
            }

            set
            {

                isChatFullVisible = value;
                OnPropertyChanged();
            }
        }
        bool isChatFullVisible;

        public bool IsTimeExpiredVisible
        {
            get
            {
                return isTimeExpiredVisible;
            }

            set
            {

                isTimeExpiredVisible = value;
                OnPropertyChanged();
            }
        }
        bool isTimeExpiredVisible;

        /// <summary>
        /// IsFriendButtonVisivble and IsFriendButtonInVisivble are two independent flags. Nothing
        /// here keeps them opposite, so whoever sets one must set the other.
        /// </summary>
        public bool IsFriendButtonVisivble
        {
            get
            {
                return isFriendButtonVisivble;
            }

            set
            {
                isFriendButtonVisivble = value;
                OnPropertyChanged();
            }
        }
        bool isFriendButtonVisivble;

        /// <summary>
        /// Enabled state is separate from visibility. A visible button can still be disabled
        /// through this flag.
        /// </summary>
        public bool IsFriendButttonEnable
        {
            get
            {
                return isFriendButttonEnable;
            }

            set
            {
                isFriendButttonEnable = value;
                OnPropertyChanged();
            }
        }
        bool isFriendButttonEnable;

        public bool IsFriendButtonInVisivble
        {
            get
            {
                return isFriendButtonInVisivble;
            }

            set
            {
                isFriendButtonInVisivble = value;
                OnPropertyChanged();
            }
        }
        bool isFriendButtonInVisivble;
        /// <summary>
        /// Numeric font size bound by the view. The default is 0 until something sets it, and a
        /// zero font size may render text invisibly.
        /// </summary>
        public double SearchTextSize
        {
            get
            {
                return searchTextSize;
            }

            set
            {
                searchTextSize = value;
                OnPropertyChanged();
            }
        }
        double searchTextSize;
        public string SearchEntryText
        {
            get
            {
                return searchEntryText;
            }

            set
            {
                searchEntryText = value;
                OnPropertyChanged();
            }
        }
        string searchEntryText;
        public bool IsCloseVisible { get { return isCloseVisible; } set { isCloseVisible = value; OnPropertyChanged(); } }
        bool isCloseVisible;
        /// <summary>
        /// Replacing the whole collection raises PropertyChanged, so the list view rebinds. Adding
        /// or removing items in place raises CollectionChanged only, and setting it to null empties
        /// the bound list.
        /// </summary>
        public ObservableCollection<FriendListModel> FriendLists
        {
            get
            {
                return friendLists;
            }
            set
            {
                friendLists = value;
                OnPropertyChanged();
            }
        }
        ObservableCollection<FriendListModel> friendLists;
        /// <summary>
        /// Plain List with no collection notifications. A view bound to it updates only when a new
        /// list is assigned, not when items are added.
        /// </summary>
        public List<FriendListModel> FriendListsTemp
        {
            get
            {
                return friendListsTemp;
            }
            set
            {
                friendListsTemp = value;
                OnPropertyChanged();
            }
        }
        List<FriendListModel> friendListsTemp;
        public string Message
        {
            get
            {
                return message;
            }

            set
            {
                message = value;
                OnPropertyChanged();
            }
        }
        string message;

        /// <summary>
        /// DateTime is a value type, so an unset MessageTime reads as DateTime.MinValue, not null.
        /// </summary>
        public DateTime MessageTime
        {
            get
            {
                return messageTime;
            }

            set
            {
                messageTime = value;
                OnPropertyChanged();
            }
        }
        DateTime messageTime;

        /// <summary>
        /// Same rule as FriendLists. Appending a message is signalled through the
        /// ObservableCollection, while assigning a new instance rebinds the list. Assigning null
        /// leaves the chat list empty.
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

        public bool IsSendbuttonEnable
        {
            get
            {
                return isSendbuttonEnable;
            }
            set
            {
                isSendbuttonEnable = value;
                OnPropertyChanged();
            }
        }
        bool isSendbuttonEnable;

        /// <summary>
        /// The property and its element type are both named SearchData. Inside this class the bare
        /// name refers to the property, so use the qualified type name where the type is meant.
        /// </summary>
        public ObservableCollection<SearchData> SearchData
        {
            get
            {
                return searchData;
            }
            set
            {
                searchData = value;
                OnPropertyChanged();
            }
        }
        ObservableCollection<SearchData> searchData;
        public bool IsExitMenuVisible
        {
            get
            {
                return isExitMenuVisible;
            }

            set
            {
                isExitMenuVisible = value;
                OnPropertyChanged();
            }
        }
        bool isExitMenuVisible;
        public bool IsLeaveChatVisible
        {
            get
            {
                return isLeaveChatVisible;
            }

            set
            {
                isLeaveChatVisible = value;
                OnPropertyChanged();
            }
        }
        bool isLeaveChatVisible;
        public string PromptText
        {
            get { return promptText; }
            set
            {
                promptText = value;
                OnPropertyChanged();
            }
        }
        string promptText;
        public string PromptEpisodeName
        {
            get { return promptEpisodeName; }
            set
            {
                promptEpisodeName = value;
                OnPropertyChanged();
            }
        }
        string promptEpisodeName;
        /// <summary>
        /// Same default-of-zero rule as SearchTextSize applies to the prompt text.
        /// </summary>
        public double PromptTextSize
        {
            get { return promptTextSize; }
            set { promptTextSize = value; OnPropertyChanged(); }
        }
        double promptTextSize;
        public ImageSource PromptImage
        {
            get { return promptImage; }
            set
            {
                promptImage = value;
                OnPropertyChanged();
            }
        }
        ImageSource promptImage;


        /// <summary>
        /// Reactions use the same whole-collection replacement rule as the other lists.
        /// </summary>
        public ObservableCollection<ImageReactionModel> ImageReactionList
        {
            get
            {
                return imageReactionList;
            }

            set
            {
                imageReactionList = value;
                OnPropertyChanged();

            }
        }
        ObservableCollection<ImageReactionModel> imageReactionList;

        public string ReportMessage { get { return reportMessage; } set { reportMessage = value; OnPropertyChanged(); } }
        string reportMessage;
        /// <summary>
        /// Bound image source, while BackGroundImagePicker holds a string without notification.
        /// Changing only the string does not update what is displayed.
        /// </summary>
        public ImageSource BackGroundImage { get { return backGroundImage; } set { backGroundImage = value; OnPropertyChanged(); } }
        ImageSource backGroundImage;

        #endregion

    }
}

/*
 * Holds the state for each chat message and each notification list row as objects the views bind
 * to. MessageModel keeps the message text, the sender, the timestamps and a large set of separate
 * visibility flags and reaction image values. Almost every property writes its backing field and
 * then passes its own name to OnPropertyChanged from BaseViewModel; a few auto-properties skip
 * that call. The code that fills a MessageModel chooses which layout variant shows by setting
 * these flags. Nothing here derives one flag from another or keeps them exclusive.
 * NotificationDataListModel is a flat row made only of plain auto-properties.
 */
using System;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.ViewModel;
using Xamarin.Forms;

namespace Braveno.Models
{
    /// <summary>
    /// Bindable model for one chat entry. No equality check comes before OnPropertyChanged, so each
    /// notifying setter raises the change on every assignment, even when the new value equals the
    /// old one.
    /// </summary>
    public class MessageModel: BaseViewModel
    {
        #region Private variables
        /// <summary>
        /// Each field below backs one notifying property and is read and written only through that
        /// property here. Writing a field directly would skip the change notification.
        /// </summary>
        private bool isOwnMessage;
        /// <summary>
        /// Stored as a single char, so a new model holds the null character until InitialLetter is
        /// assigned.
        /// </summary>
        private char initialLetter;
        private string messageTime;
        /// <summary>
        /// Starts at DateTime.MinValue until MessageDate is assigned.
        /// </summary>
        private DateTime messageDate;
        private string message;
        private int messageId;
        private string user;
        private int userId;
        private bool isOwnMessageTime;
        private bool isOwnMessageNewTime;
        /// <summary>
        /// The explicit false matches the bool default, so this initializer and the one on
        /// isOtherUserMessageNewTime change nothing at construction.
        /// </summary>
        private bool isOwnMessageOld=false;
        private bool isOwnMessageOldNew;
        private bool isOwnMessageSecondOld;
        private bool isOwnMessageSecondOldNew;
        private bool isSystemMessage;
        private bool isFirtJoinMessageVisible;
        private bool isJoinLeftMessageVisible;
        private bool isOtherUserMessageOld;
        private bool isOtherUserMessageNew;
        private bool isOtherUserMessageTime;
        private bool isOtherUserMessageSecondOld;
        private bool isOtherUserMessageSecondOldNew;
        private bool isOtherUserMessageNewTime=false;
        private bool isOtherUserMessageOldNew;
        private bool isSorryNoOneJoinVisible;
        private bool isLastOneMessageVisible;
        private bool isLastUser;
        private bool isPromptVisible;
        private bool isBravenoImageVisible;
        private bool isUserNameTextVisible;
        /// <summary>
        /// Backing field for InitialName. Its spelling differs from the property, but the
        /// InitialName setter passes the property's spelling to OnPropertyChanged.
        /// </summary>
        private string initalName;
        private string userNameText;

        /// <summary>
        /// Reaction state: the counts and ids are plain ints that start at zero. Each layout
        /// variant below pairs a bool flag with a string image value for that variant.
        /// </summary>
        private bool isLikerByUser;
        private int totalReactionCount;
        private int userLike;
        private int lastMessageReaction;
        private int lastReactionUserId;
        private bool isOwnMessageOldReaction;
        private string isOwnMessageOldReactionImage;
        private bool isOwnMessageOldNewReaction;
        private string isOwnMessageOldNewReactionImage;
        private bool isOwnMessageSecondOldReaction;
        private string isOwnMessageSecondOldReactionImage;
        private bool isOwnMessageSecondOldNewReaction;
        private string isOwnMessageSecondOldNewReactionImage;
        private bool isOtherUserMessageOldReaction;
        private string isOtherUserMessageOldReactionImage;
        private bool isOtherUserMessageOldNewReaction;
        private string isOtherUserMessageOldNewReactionImage;
        private bool isOtherUserMessageSecondOldReaction;
        private string isOtherUserMessageSecondOldReactionImage;
        private bool isOtherUserMessageSecondOldNewReaction;
        private string isOtherUserMessageSecondOldNewReactionImage;
        #endregion
        #region Properties
        /// <summary>
        /// Every notifying property follows this pattern: store the value, then pass the property
        /// name as a string literal. The literal must match the property name exactly, or listeners
        /// keyed on that name will not see the change.
        /// </summary>
        public bool IsOwnMessage
        {
            get => isOwnMessage;
            set {
                isOwnMessage = value;
                OnPropertyChanged("IsOwnMessage");
            }
        }
        public char InitialLetter
        {
            get => initialLetter;
            set
            {
                initialLetter = value;
                OnPropertyChanged("InitialLetter");
            }
        }
        /// <summary>
        /// Kept as preformatted text. Nothing here formats it from MessageDate, so the two can
        /// disagree if only one is updated.
        /// </summary>
        public string MessageTime
        {
            get => messageTime;
            set
            {
                messageTime = value;
                OnPropertyChanged("MessageTime");
            }
        }
        public DateTime MessageDate
        {
            get => messageDate;
            set
            {
                messageDate = value;
                OnPropertyChanged("MessageDate");
            }
        }
        public string Message
        {
            get => message;
            set
            {
                message = value;
                OnPropertyChanged("Message");
            }
        }
        public int MessageId
        {
            get => messageId;
            set
            {
                messageId = value;
                OnPropertyChanged("MessageId");
            }
        }
        public string User
        {
            get => user;
            set
            {
                user = value;
                OnPropertyChanged("User");
            }
        }
        public int UserId
        {
            get => userId;
            set
            {
                userId = value;
                OnPropertyChanged("UserId");
            }
        }
        /// <summary>
        /// The own-message layout flags (Time, NewTime, New, Old, OldNew, SecondOld, SecondOldNew)
        /// are separate booleans. Any mix can be true at once, so the caller must clear the ones
        /// that should not show.
        /// </summary>
        public bool IsOwnMessageTime
        {
            get => isOwnMessageTime;
            set {
                isOwnMessageTime = value;
                OnPropertyChanged("IsOwnMessageTime");
            }
        }
        public bool IsOwnMessageNewTime
        {
            get => isOwnMessageNewTime;
            set {
                isOwnMessageNewTime = value;
                OnPropertyChanged("IsOwnMessageNewTime");
            }
        }
        /// <summary>
        /// Unlike its neighbours, this auto-property does not call OnPropertyChanged, so changing
        /// it after the view has read it raises no notification from this class.
        /// </summary>
        public bool IsOwnMessageNew { get; set; }
        public bool IsOwnMessageOld
        {
            get => isOwnMessageOld;
            set
            {
                isOwnMessageOld = value;
                OnPropertyChanged("IsOwnMessageOld");
            }
        }
        public bool IsOwnMessageOldNew
        {
            get => isOwnMessageOldNew;
            set
            {
                isOwnMessageOldNew = value;
                OnPropertyChanged("IsOwnMessageOldNew");
            }
        }
        public bool IsOwnMessageSecondOld
        {
            get => isOwnMessageSecondOld;
            set
            {
                isOwnMessageSecondOld = value;
                OnPropertyChanged("IsOwnMessageSecondOld");
            }
        }
        public bool IsOwnMessageSecondOldNew
        {
            get => isOwnMessageSecondOldNew;
            set
            {
                isOwnMessageSecondOldNew = value;
                OnPropertyChanged("IsOwnMessageSecondOldNew");
            }
        }
        public bool IsSystemMessage
        {
            get => isSystemMessage;
            set
            {
                isSystemMessage = value;
                OnPropertyChanged("IsSystemMessage");
            }
        }
        /// <summary>
        /// "Firt" is spelled the same way in the property and in the notification string, and the
        /// two must stay identical for the notification to match.
        /// </summary>
        public bool IsFirtJoinMessageVisible
        {
            get => isFirtJoinMessageVisible;
            set
            {
                isFirtJoinMessageVisible = value;
                OnPropertyChanged("IsFirtJoinMessageVisible");
            }
        }
        public bool IsJoinLeftMessageVisible
        {
            get => isJoinLeftMessageVisible;
            set {
                isJoinLeftMessageVisible = value;
                OnPropertyChanged("IsJoinLeftMessageVisible");
            }
        }
        /// <summary>
        /// Like IsOwnMessageNew, this is a plain auto-property, so later changes to it are not
        /// announced.
        /// </summary>
        public bool IsOtherUserMessage { get; set; }
        /// <summary>
        /// The other-user layout flags mirror the own-message set and are likewise separate;
        /// setting one clears none of the others.
        /// </summary>
        public bool IsOtherUserMessageOld
        {
            get => isOtherUserMessageOld;
            set
            {
                isOtherUserMessageOld = value;
                OnPropertyChanged("IsOtherUserMessageOld");
            }
        }
        public bool IsOtherUserMessageNew
        {
            get => isOtherUserMessageNew;
            set
            {
                isOtherUserMessageNew = value;
                OnPropertyChanged("IsOtherUserMessageNew");
            }
        }
        public bool IsOtherUserMessageTime
        {
            get => isOtherUserMessageTime;
            set
            {
                isOtherUserMessageTime = value;
                OnPropertyChanged("IsOtherUserMessageTime");
            }
        }
        public bool IsOtherUserMessageSecondOld
        {
            get => isOtherUserMessageSecondOld;
            set
            {
                isOtherUserMessageSecondOld = value;
                OnPropertyChanged("IsOtherUserMessageSecondOld");
            }
        }
        public bool IsOtherUserMessageSecondOldNew
        {
            get => isOtherUserMessageSecondOldNew;
            set
            {
                isOtherUserMessageSecondOldNew = value;
                OnPropertyChanged("IsOtherUserMessageSecondOldNew");
            }
        }
        public bool IsOtherUserMessageNewTime
        {
            get => isOtherUserMessageNewTime;
            set
            {
                isOtherUserMessageNewTime = value;
                OnPropertyChanged("IsOtherUserMessageNewTime");
            }
        }
        public bool IsOtherUserMessageOldNew
        {
            get => isOtherUserMessageOldNew;
            set
            {
                isOtherUserMessageOldNew = value;
                OnPropertyChanged("IsOtherUserMessageOldNew");
            }
        }
        /// <summary>
        /// SenderId is separate from UserId, and nothing here keeps the two equal. Both SenderId
        /// and IsMoreUser are plain auto-properties without notification.
        /// </summary>
        public int SenderId { get; set; }
        public bool IsMoreUser { get; set; }
        public bool IsSorryNoOneJoinVisible
        {
            get => isSorryNoOneJoinVisible;
            set {
                isSorryNoOneJoinVisible = value;
                OnPropertyChanged("IsSorryNoOneJoinVisible");
            }
        }
        public bool IsLastOneMessageVisible
        {
            get => isLastOneMessageVisible;
            set {
                isLastOneMessageVisible = value;
                OnPropertyChanged("IsLastOneMessageVisible");
            }
        }
        public bool IsLastUser
        {
            get => isLastUser;
            set
            {
                isLastUser = value;
                OnPropertyChanged("IsLastUser");
            }
        }
        public bool IsPromptVisible
        {
            get => isPromptVisible;
            set {
                isPromptVisible = value;
                OnPropertyChanged("IsPromptVisible");
            }
        }
        public bool IsBravenoImageVisible
        {
            get => isBravenoImageVisible;
            set {
                isBravenoImageVisible = value;
                OnPropertyChanged("IsBravenoImageVisible");
            }
        }
        public bool IsUserNameTextVisible
        {
            get => isUserNameTextVisible;
            set {
                isUserNameTextVisible = value;
                OnPropertyChanged("IsUserNameTextVisible");
            }
        }
        public string InitialName
        {
            get => initalName;
            set
            {
                initalName = value;
                OnPropertyChanged("InitialName");
            }
        }
        public string UserNameText
        {
            get => userNameText;
            set
            {
                userNameText = value;
                OnPropertyChanged("UserNameText");
            }
        }
        /// <summary>
        /// This bool is kept apart from the int UserLike and nothing here syncs the two, so code
        /// that updates a reaction must set both.
        /// </summary>
        public bool IsLikerByUser { get => isLikerByUser;
            set
            {
                isLikerByUser = value;
                OnPropertyChanged("IsLikerByUser");
            }
        }
        /// <summary>
        /// Not derived from any other field here; it holds whatever count the caller assigns.
        /// </summary>
        public int TotalReactionCount { get => totalReactionCount;
            set
            {
                totalReactionCount = value;
                OnPropertyChanged("TotalReactionCount");
            }
        }
        public int UserLike {
            get => userLike;
            set
            {
                userLike = value;
                OnPropertyChanged("UserLike");
            }
        }
        /// <summary>
        /// LastMessageReaction and LastReactionUserId are set separately, and nothing ties the
        /// stored reaction to the stored user, so callers update both together.
        /// </summary>
        public int LastMessageReaction
        {
            get => lastMessageReaction;
            set
            {
                lastMessageReaction = value;
                OnPropertyChanged("LastMessageReaction");
            }
        }
        public int LastReactionUserId
        {
            get => lastReactionUserId;
            set
            {
                lastReactionUserId = value;
                OnPropertyChanged("LastReactionUserId");
            }
        }
        /// <summary>
        /// The prompt display values in this block are plain auto-properties, so values assigned
        /// after the item is shown are not announced.
        /// </summary>
        public string PromptText { get; set; }
        public string SeasonEpisodeText { get; set; }
        public string PromptEpisodeName { get; set; }
        /// <summary>
        /// This is an int here, while PromptsModel.PromptEpisodeFontSize is a double. Copying from
        /// that class needs an explicit cast, which truncates: 13.5 becomes 13.
        /// </summary>
        public int PromptEpisodeFontSize { get; set; }
        public double PromptTextSize { get; set; }
        /// <summary>
        /// Holds an ImageSource despite its name, so no conversion from a string is needed to use
        /// it as an image.
        /// </summary>
        public ImageSource PromptType { get; set; }
        /// <summary>
        /// Each own-message layout variant has a matching pair: a bool for whether its reaction
        /// shows and a string image value. Setting one half of a pair does not touch the other.
        /// </summary>
        public bool IsOwnMessageOldReaction { get => isOwnMessageOldReaction;
            set
            {
                isOwnMessageOldReaction = value;
                OnPropertyChanged("IsOwnMessageOldReaction");
            }
        }
        public string IsOwnMessageOldReactionImage { get => isOwnMessageOldReactionImage; 
            set
            {
                isOwnMessageOldReactionImage = value;
                OnPropertyChanged("IsOwnMessageOldReactionImage");
            }
        }
        public bool IsOwnMessageOldNewReaction { get => isOwnMessageOldNewReaction;
            set
            {
                isOwnMessageOldNewReaction = value;
                OnPropertyChanged("IsOwnMessageOldNewReaction");
            } 
        }
        public string IsOwnMessageOldNewReactionImage { get => isOwnMessageOldNewReactionImage;
            set
            {
                isOwnMessageOldNewReactionImage = value;
                OnPropertyChanged("IsOwnMessageOldNewReactionImage");
            }
        }
        public bool IsOwnMessageSecondOldReaction { get => isOwnMessageSecondOldReaction;
            set
            {
                isOwnMessageSecondOldReaction = value;
                OnPropertyChanged("IsOwnMessageSecondOldReaction");
            }
        }
        public string IsOwnMessageSecondOldReactionImage { get => isOwnMessageSecondOldReactionImage;
            set
            {
                isOwnMessageSecondOldReactionImage = value;
                OnPropertyChanged("IsOwnMessageSecondOldReactionImage");
            }
        }
        public bool IsOwnMessageSecondOldNewReaction { get => isOwnMessageSecondOldNewReaction;
            set
            {
                isOwnMessageSecondOldNewReaction = value;
                OnPropertyChanged("IsOwnMessageSecondOldNewReaction");
            }
        }
        public string IsOwnMessageSecondOldNewReactionImage { get => isOwnMessageSecondOldNewReactionImage; 
            set
            {
                isOwnMessageSecondOldNewReactionImage = value;
                OnPropertyChanged("IsOwnMessageSecondOldNewReactionImage");
            }
        }

        /// <summary>
        /// The other-user reaction pairs follow the same per-variant bool and string pattern as the
        /// own-message pairs above.
        /// </summary>
        public bool IsOtherUserMessageOldReaction { get => isOtherUserMessageOldReaction;
            set
            {
                isOtherUserMessageOldReaction = value;
                OnPropertyChanged("IsOtherUserMessageOldReaction");
            } 
        }
        public string IsOtherUserMessageOldReactionImage { get => isOtherUserMessageOldReactionImage; 
            set
            {
                isOtherUserMessageOldReactionImage = value;
                OnPropertyChanged("IsOtherUserMessageOldReactionImage");
            }
        }
        public bool IsOtherUserMessageOldNewReaction { get => isOtherUserMessageOldNewReaction; 
            set
            {
                isOtherUserMessageOldNewReaction = value;
                OnPropertyChanged("IsOtherUserMessageOldNewReaction");
            }
        }
        public string IsOtherUserMessageOldNewReactionImage { get => isOtherUserMessageOldNewReactionImage;
            set
            {
                isOtherUserMessageOldNewReactionImage = value;
                OnPropertyChanged("IsOtherUserMessageOldNewReactionImage");
            }
        }
        public bool IsOtherUserMessageSecondOldReaction { get => isOtherUserMessageSecondOldReaction;
            set
            {
                isOtherUserMessageSecondOldReaction = value;
                OnPropertyChanged("IsOtherUserMessageSecondOldReaction");
            }
        }
        public string IsOtherUserMessageSecondOldReactionImage { get => isOtherUserMessageSecondOldReactionImage;
            set
            {
                isOtherUserMessageSecondOldReactionImage = value;
                OnPropertyChanged("IsOtherUserMessageSecondOldReactionImage");
            } 
        }
        public bool IsOtherUserMessageSecondOldNewReaction { get => isOtherUserMessageSecondOldNewReaction;
            set
            {
                isOtherUserMessageSecondOldNewReaction = value;
                OnPropertyChanged("IsOtherUserMessageSecondOldNewReaction");
            } 
        }
        public string IsOtherUserMessageSecondOldNewReactionImage { get => isOtherUserMessageSecondOldNewReactionImage; 
            set
            {
                isOtherUserMessageSecondOldNewReactionImage = value;
                OnPropertyChanged("IsOtherUserMessageSecondOldNewReactionImage");
            }
        }
        #endregion
    }

    /// <summary>
    /// List row for one notification. TimeOfNotification is a string here, so any DateTime must be
    /// formatted before it is assigned. Despite the BaseViewModel base, every property is a plain
    /// auto-property and raises no change notification.
    /// </summary>
    public class NotificationDataListModel : BaseViewModel
    {
        public int ID { get; set; }
        public int NotificationTypeId { get; set; }
        public int NotificationId { get; set; }
        /// <summary>
        /// Nothing here computes this value; it stays 0 unless whoever builds the row sets it.
        /// </summary>
        public double GridHeight { get; set; }
        public string NotificationTitle { get; set; }
        /// <summary>
        /// This id is a string, unlike the int ids above, so it must be parsed before it can be
        /// compared with int room ids.
        /// </summary>
        public string PromptRoomId { get; set; }
        public string NotificationBody { get; set; }
        public string TimeOfNotification { get; set; }
        public bool IsUnreadImageVisible { get; set; }
        public ImageSource NotificationIconImage { get; set; }
        public ImageSource NotificationReadUnreadImage { get; set; }

    }
}

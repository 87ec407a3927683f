/*
 * Bindable model for one prompt or comment entry. Identity and text are plain auto-properties. The
 * visibility flags, the user name text, the like image and the like count call OnPropertyChanged
 * whenever they are reassigned.
 */
using Braveno.ViewModel;
using Xamarin.Forms;

namespace Braveno.Models
{
    public class PromptCommentModel: BaseViewModel
    {
        public int UserId { get; set; }
        /// <summary>
        /// CommentID and CommentId are two separate properties that differ only in case. Nothing
        /// here keeps them equal, so readers must use the one that the filling code sets.
        /// </summary>
        public int CommentID { get; set; }
        public string UserName { get; set; }
        public string UserComment { get; set; }
        public string CommentTime { get; set; }
        public int CommentId { get; set; }
        public bool IsPromptVisible { get; set; }
        public bool IsCommentSectionVisible { get; set; }
        public string Prompt { get; set; }
        public double PromptTextSize { get; set; }
        public ImageSource PromptImageType { get; set; }

        /// <summary>
        /// Each field below backs the notifying property that follows it; writing the field
        /// directly would skip the notification.
        /// </summary>
        private bool isCommentLine;
        public bool IsCommentLine
        {
            get => isCommentLine;
            set
            {
                isCommentLine = value;
                OnPropertyChanged("IsCommentLine");
            }
        }

        private bool isBravenoImageVisible;

        public bool IsBravenoImageVisible

        {
            get => isBravenoImageVisible;
            set
            {
                isBravenoImageVisible = value;
                OnPropertyChanged("IsBravenoImageVisible");
            }
        }
        private bool isCommentLikeCountVisible;

        public bool IsCommentLikeCountVisible
        {
            get => isCommentLikeCountVisible;
            set
            {
                isCommentLikeCountVisible = value;
                OnPropertyChanged("IsCommentLikeCountVisible");
            }
        }
        private bool isUserNameTextVisible;

        public bool IsUserNameTextVisible
        {
            get => isUserNameTextVisible;
            set
            {
                isUserNameTextVisible = value;
                OnPropertyChanged("IsUserNameTextVisible");
            }
        }
        /// <summary>
        /// This field is spelled initalName and backs InitialName; the notification string uses the
        /// property's spelling.
        /// </summary>
        private string initalName;
        public string InitialName
        {
            get => initalName;
            set
            {
                initalName = value;
                OnPropertyChanged("InitialName");
            }
        }

        private string userNameText;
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
        /// Stored as a string image value, unlike PromptImageType, which is an ImageSource.
        /// </summary>
        private string likeCommentImage;
        public string LikeCommentImage
        {
            get => likeCommentImage;
            set
            {
                likeCommentImage = value;
                OnPropertyChanged("LikeCommentImage");
            }
        }
        /// <summary>
        /// Holds whatever count is assigned. It is not linked to IsCommentLikeCountVisible, so
        /// hiding the count at zero is left to the caller.
        /// </summary>
        private int commentLikeCount;

        public int CommentLikeCount
        {
            get => commentLikeCount;
            set
            {
                commentLikeCount = value;
                OnPropertyChanged("CommentLikeCount");
            }
        }
    }
}

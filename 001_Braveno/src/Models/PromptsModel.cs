/*
 * Bindable model for one prompt card, plus the action that starts creating a new prompt. Many
 * descriptive values are plain auto-properties, while display state such as spots, time left,
 * season, episode, font sizes and visibility flags goes through OnPropertyChanged. Each instance
 * gets its own CreateNewPromptCommand, but every one of those commands runs the same static
 * CreatePromptClicked. That method ignores the instance and reads the shared
 * CommonUtils.SelectedPromptData, which must be set before the command runs. The handler then
 * seeds a new AddUserPromptsRequestModel and pushes the prompt-type selection page.
 */
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.Utility;
using Braveno.ViewModel;
using System;

using System.Windows.Input;
using Xamarin.Forms;

namespace Braveno.Models
{
    public class PromptsModel : BaseViewModel
    {
        /// <summary>
        /// Id, RoomId and PromptTempId are separate ints; nothing here ties them together.
        /// </summary>
        public int Id { get; set; }
        public ICommand CreateNewPromptCommand { get; set; }
        public string Images { get; set; }
        public string Prompt { get; set; }
        public string CommentText { get; set; }
        /// <summary>
        /// PromptCount is text while CommentCount and PromptLikeCount are ints, so none of these
        /// counts is computed from another.
        /// </summary>
        public string PromptCount { get; set; }
        public string OverView { get; set; }
        public int RoomId { get; set; }
        public string Author { get; set; }
        public string ShowName { get; set; }
        public bool IsGeneric { get; set; }
        public bool IsSwipe { get; set; }
        public int CommentCount { get; set; }
        public int PromptLikeCount { get; set; }
        /// <summary>
        /// PromptLike is an int kept apart from PromptLikeCount; neither is updated when the other
        /// changes.
        /// </summary>
        public int PromptLike { get; set; }
        public string PosterPath { get; set; }
        public string PromptHyperlink { get; set; }
        public string HyperlinkText { get; set; }
        public string Picture { get; set; }
        public string Logo { get; set; }
        public bool IsSponsored { get; set; }
        /// <summary>
        /// These four frame visibility flags are separate auto-properties. Any combination can be
        /// true, and changes made after display are not announced.
        /// </summary>
        public bool IsWithoutImageFrameVisible { get; set; }
        public bool IsWithoutPromptTextFrameVisible { get; set; }
        public bool IsWithoutHyperLinkFrameVisible { get; set; }
        public bool IsWithPromptImageFrameVisible { get; set; }

        /// <summary>
        /// There is no range check here, so negative values are stored as given.
        /// </summary>
        private int spotsLeft;
        public int SpotsLeft
        {
            get =>   spotsLeft;
            set
            {
                spotsLeft = value;
                OnPropertyChanged("SpotsLeft");
            }
        }
        /// <summary>
        /// Preformatted text that nothing here recomputes, so a countdown needs the caller to
        /// reassign it.
        /// </summary>
        private string timeLeftToJoin;
        public string TimeLeftToJoin
        {
            get => timeLeftToJoin;
            set
            {
                timeLeftToJoin = value;
                OnPropertyChanged("TimeLeftToJoin");
            }
        }
        private string hoursText;
        public string HoursText
        {
            get => hoursText;
            set
            {
                hoursText = value;
                OnPropertyChanged("HoursText");
            }
        }
        /// <summary>
        /// Season and Episode are ints that start at 0. SeasonEpisodeText is a separate string not
        /// derived from them, so the ints and the text must be updated together.
        /// </summary>
        private int season;
        public int Season
        {
            get => season;
            set
            {
                season = value;
                OnPropertyChanged("Season");
            }
        }
        private int episode;
        public int Episode
        {
            get => episode;
            set
            {
                episode = value;
                OnPropertyChanged("Episode");
            }
        }
        private string episodeName;
        public string EpisodeName
        {
            get => episodeName;
            set
            {
                episodeName = value;
                OnPropertyChanged("EpisodeName");
            }
        }
        private string seasonEpisodeText;
        public string SeasonEpisodeText
        {
            get =>  seasonEpisodeText;
            set
            {
                seasonEpisodeText = value;
                OnPropertyChanged("SeasonEpisodeText");
            }
        }
        private string promptEpisodeName;
        public string PromptEpisodeName
        {
            get => promptEpisodeName;
            set
            {
                promptEpisodeName = value;
                OnPropertyChanged("PromptEpisodeName");
            }
        }
        private string userName;
        public string UserName
        {
            get => userName;
            set
            {
                userName = value;
                OnPropertyChanged("UserName");
            }
        }
        public string ShowType { get; set; }
        private string promptType;
        /// <summary>
        /// This is a string, whereas PromptImage is an ImageSource set separately; nothing converts
        /// one into the other.
        /// </summary>
        public string PromptType
        {
            get => promptType;
            set
            {
                promptType = value;
                OnPropertyChanged("PromptType");
            }
        }
        public bool IsQuestion { get; set; }
        public string EmotiveTags { get; set; }
        private ImageSource promptImage;
        public ImageSource PromptImage
        {
            get => promptImage;
            set
            {
                promptImage = value;
                OnPropertyChanged("PromptImage");
            }
        }
        /// <summary>
        /// Defaults to 0 until assigned. The font sizes in this class have no fallback value, so an
        /// unset size stays zero.
        /// </summary>
        private double promptFontSize;
        public double PromptFontSize
        {
            get => promptFontSize;
            set
            {
                promptFontSize = value;
                OnPropertyChanged("PromptFontSize");
            }
        }
        public int PromptTempId { get; set; }

        /// <summary>
        /// The field is spelled isPromptVisivle and backs IsPromptVisible; the notification uses
        /// the property's spelling.
        /// </summary>
        private bool isPromptVisivle;
        public bool IsPromptVisible
        {
            get => isPromptVisivle;
            set
            {
                isPromptVisivle = value;
                OnPropertyChanged("IsPromptVisible");
            }
        }
        private double promptEpisodeFontSize;

        public double PromptEpisodeFontSize
        {
            get => promptEpisodeFontSize;
            set
            {
                promptEpisodeFontSize = value;
                OnPropertyChanged("PromptEpisodeFontSize");
            }
        }
        private double episodeFontSize;

        public double EpisodeFontSize
        {
            get => episodeFontSize;
            set
            {
                episodeFontSize = value;
                OnPropertyChanged("EpisodeFontSize");
            }
        }
        private bool isRecapScreenVisible;

        public bool IsRecapScreenVisible
        {
            get => isRecapScreenVisible;
            set
            {
                isRecapScreenVisible = value;
                OnPropertyChanged("IsRecapScreenVisible");
            }
        }
        private bool isCreateAPromptVisible;

        public bool IsCreateAPromptVisible
        {
            get => isCreateAPromptVisible;
            set
            {
                isCreateAPromptVisible = value;
                OnPropertyChanged("IsCreateAPromptVisible");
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



        private double userNameTextFontSize;

        public double UserNameTextFontSize
        {
            get => userNameTextFontSize;
            set
            {
                userNameTextFontSize = value;
                OnPropertyChanged("UserNameTextFontSize");
            }
        }

        /// <summary>
        /// Creates a fresh Command for each instance. The lambda calls the static handler, so
        /// instances share their behavior and state through CommonUtils rather than through their
        /// own fields.
        /// </summary>
        public PromptsModel()
        {

            CreateNewPromptCommand = new Command(() => CreatePromptClicked());
        }

        /// <summary>
        /// Public and static, so other code can call it directly without a PromptsModel instance.
        /// </summary>
        public static void CreatePromptClicked()
        {
            try
            {
                // The flag is set before the copy below. If SelectedPromptData is null, the copy
                // throws and the catch leaves IsEpisodeSeasonSelected true and AddUserPromptData
                // as a new, empty request.
                CommonUtils.IsEpisodeSeasonSelected = true;
                // Replaces any earlier request object and discards what was stored in it; only the
                // season, episode and episode name are copied in.
                CommonUtils.AddUserPromptData = new AddUserPromptsRequestModel();
                CommonUtils.AddUserPromptData.Season = CommonUtils.SelectedPromptData.Season;
                CommonUtils.AddUserPromptData.Episode = CommonUtils.SelectedPromptData.Episode;
                CommonUtils.AddUserPromptData.EpisodeName = CommonUtils.SelectedPromptData.EpisodeName;
                // This is set before the page below is constructed, so the value is already in
                // place when that page's constructor runs.
                CommonUtils.NevigatePromptDeck = 2;
                // PushAsync is not awaited, so the method returns once navigation starts. The
                // catch only sees exceptions thrown before the task is returned, including any
                // from the page's constructor.
                Application.Current.MainPage.Navigation.PushAsync(new Views.PromptSection.SelectPromptTypeToCreatePromptPage());
            }
            catch (Exception ex)
            {
                // Errors are logged under the method name and not rethrown. The command then
                // finishes quietly, and no navigation happens if the failure came before
                // PushAsync.
                AppLog.LogManager.Savelog("CreatePromptClicked", ex);
            }
        }


    }
}

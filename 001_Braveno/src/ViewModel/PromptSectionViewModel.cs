/*
 * Drives the steps of creating a prompt about a show: pick a season, then an episode, a prompt
 * type, write the text, and reach the success page. Each page gets a new instance, so choices
 * travel between steps in shared CommonUtils state. SelectedEpisodeClicked starts the draft,
 * SelectPromptTypeClicked adds the type, and AddPromptClicked completes and sends it, so these
 * must run in that order. The constructor reads the draft back so each page can show the choices
 * made on earlier pages.
 */
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Models;
using static Braveno.Services.MessageAndProfileServices;
using Braveno.Utility;
using Braveno.Views;
using Braveno.Views.PromptSection;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    /// <summary>
    /// View model of the create-a-prompt steps (season and episode, prompt type, prompt text,
    /// success). Each page gets its own instance; the draft travels in
    /// CommonUtils.AddUserPromptData and the show in CommonUtils.SelectedShowData.
    /// </summary>
    public class PromptSectionViewModel : BaseViewModel
    {
        #region Fields
        private string showName;
        private string showPosterForPromptText;
        private int seasonId;
        private int episodeId;
        private string episodeName;
        private ImageSource promptTypeImage;
        private ObservableCollection<PromptTypeModel> promptTypeList;
        private ObservableCollection<SeasonEpisodeModel> seasonList;
        private ObservableCollection<SeasonEpisodeModel> episodeList;
        private SeasonEpisodeModel selectedSeason;
        private string promptText;
        private string promptErrorMessage;
        private bool isPromptErrorVisible;
        /// <summary>
        /// The disabled create button shows by default; AddPromptClicked switches back to it when a
        /// prompt is rejected.
        /// </summary>
        private bool isCreatePromtDisableVisible = true;
        private bool isCreatePromtEnableVisible;
        private string initialLetterPrompt;
        private string userName;
        private double userNameTextSize;
        #endregion

        #region Commands
        public ICommand BackCommand { get; set; }
        public ICommand HomePageCommand { get; set; }
        public ICommand ClosePageCommand { get; set; }
        public ICommand SelectedSeasonCommand { get; set; }
        public ICommand SelectedEpisodeCommand { get; set; }
        public ICommand SelectPromptTypeCommand { get; set; }
        public ICommand AddPromptCommand { get; set; }
        #endregion

        public PromptSectionViewModel()
        {
            BackCommand = new Command(async () => await Application.Current.MainPage.Navigation.PopAsync().ConfigureAwait(true));
            // Same command instance as BackCommand, so closing a page just pops it.
            ClosePageCommand = BackCommand;
            HomePageCommand = new Command(() => HomePageButtonClicked());
            SelectedSeasonCommand = new Command((param) => SelectedSeasonClicked(param));
            SelectedEpisodeCommand = new Command((param) => SelectedEpisodeClicked(param));
            SelectPromptTypeCommand = new Command((param) => SelectPromptTypeClicked(param));
            AddPromptCommand = new Command(() => AddPromptClicked());

            ShowName = CommonUtils.SelectedShowData?.ShowName;
            ShowPosterForPromptText = CommonUtils.SelectedShowData?.PosterURL;
            UserName = CommonUtils.UserDetails?.UserName;
            // An empty or null user name gives an empty initial instead of failing.
            InitialLetterPrompt = string.IsNullOrEmpty(UserName) ? string.Empty : UserName.FirstOrDefault().ToString();
            // Names up to 7 characters get size 22, 8 to 14 get 18 and 15 or more get 14;
            // "Alexandra" has 9 and gets 18.
            UserNameTextSize = string.IsNullOrEmpty(UserName) || UserName.Length <= 7 ? 22 : UserName.Length < 15 ? 18 : 14;
            // Restores what earlier steps chose; on the first step there may be no draft yet and
            // these fields stay at their defaults.
            var draft = CommonUtils.AddUserPromptData;
            if (draft != null)
            {
                SeasonId = draft.Season;
                EpisodeId = draft.Episode;
                EpisodeName = draft.EpisodeName;
                PromptTypeImage = GetPromptTypeImage(draft.PromptType);
            }
            PromptTypeList = new ObservableCollection<PromptTypeModel>();
            // Ids are given in this order from 1 to 5, and each name must match a case in
            // GetPromptTypeImage to get an icon.
            var promptTypes = new[] { "Question", "Quote", "Prediction", "Opinion", "Factoid" };
            for (int i = 0; i < promptTypes.Length; i++)
            {
                PromptTypeList.Add(new PromptTypeModel { PromptTypeId = i + 1, PromptTypeName = promptTypes[i], PromptTypeImage = GetPromptTypeImage(promptTypes[i]) });
            }
            SeasonList = new ObservableCollection<SeasonEpisodeModel>();
            EpisodeList = new ObservableCollection<SeasonEpisodeModel>();
        }

        #region Properties
        public string ShowName
        {
            get { return showName; }
            set { showName = value; OnPropertyChanged("ShowName"); }
        }
        public string ShowPosterForPromptText
        {
            get { return showPosterForPromptText; }
            set { showPosterForPromptText = value; OnPropertyChanged("ShowPosterForPromptText"); }
        }
        public int SeasonId
        {
            get { return seasonId; }
            set { seasonId = value; OnPropertyChanged("SeasonId"); }
        }
        public int EpisodeId
        {
            get { return episodeId; }
            set { episodeId = value; OnPropertyChanged("EpisodeId"); }
        }
        public string EpisodeName
        {
            get { return episodeName; }
            set { episodeName = value; OnPropertyChanged("EpisodeName"); }
        }
        public ImageSource PromptTypeImage
        {
            get { return promptTypeImage; }
            set { promptTypeImage = value; OnPropertyChanged("PromptTypeImage"); }
        }
        public ObservableCollection<PromptTypeModel> PromptTypeList
        {
            get { return promptTypeList; }
            set { promptTypeList = value; OnPropertyChanged("PromptTypeList"); }
        }
        public ObservableCollection<SeasonEpisodeModel> SeasonList
        {
            get { return seasonList; }
            set { seasonList = value; OnPropertyChanged("SeasonList"); }
        }
        public ObservableCollection<SeasonEpisodeModel> EpisodeList
        {
            get { return episodeList; }
            set { episodeList = value; OnPropertyChanged("EpisodeList"); }
        }
        public SeasonEpisodeModel SelectedSeason
        {
            get { return selectedSeason; }
            set { selectedSeason = value; OnPropertyChanged("SelectedSeason"); }
        }
        public string PromptText
        {
            get { return promptText; }
            set { promptText = value; OnPropertyChanged("PromptText"); }
        }
        public string PromptErrorMessage
        {
            get { return promptErrorMessage; }
            set { promptErrorMessage = value; OnPropertyChanged("PromptErrorMessage"); }
        }
        public bool IsPromptErrorVisible
        {
            get { return isPromptErrorVisible; }
            set { isPromptErrorVisible = value; OnPropertyChanged("IsPromptErrorVisible"); }
        }
        public bool IsCreatePromtDisableVisible
        {
            get { return isCreatePromtDisableVisible; }
            set { isCreatePromtDisableVisible = value; OnPropertyChanged("IsCreatePromtDisableVisible"); }
        }
        public bool IsCreatePromtEnableVisible
        {
            get { return isCreatePromtEnableVisible; }
            set { isCreatePromtEnableVisible = value; OnPropertyChanged("IsCreatePromtEnableVisible"); }
        }
        public string InitialLetterPrompt
        {
            get { return initialLetterPrompt; }
            set { initialLetterPrompt = value; OnPropertyChanged("InitialLetterPrompt"); }
        }
        public string UserName
        {
            get { return userName; }
            set { userName = value; OnPropertyChanged("UserName"); }
        }
        public double UserNameTextSize
        {
            get { return userNameTextSize; }
            set { userNameTextSize = value; OnPropertyChanged("UserNameTextSize"); }
        }
        #endregion

        /// <summary>
        /// Returns a resource string that converts implicitly to ImageSource; an unknown or null
        /// type gives null, so no icon is shown.
        /// </summary>
        private static string GetPromptTypeImage(string promptType)
        {
            switch (promptType)
            {
                case "Question":
                    return AppResource.QuestionImgText;
                case "Quote":
                    return AppResource.QuoteImgText;
                case "Prediction":
                    return AppResource.PreditionImgText;
                case "Opinion":
                    return AppResource.OpinionImgText;
                case "Factoid":
                    return AppResource.FactoidImgText;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Lists the seasons of the chosen show, from the server.
        /// </summary>
        public async void GetSeasonList()
        {
            try
            {
                IsBusy = true;
                // Reads CommonUtils.SelectedShowData without a null check; if it is null the
                // exception is caught and logged and the list stays as it was.
                var response = await MessageAndProfileServiceUtil.GetShowDetailsByShowIdAndSeason(CommonUtils.SelectedShowData.ShowId, null).ConfigureAwait(true);
                var seasons = new ObservableCollection<SeasonEpisodeModel>();
                // Any missing part of the reply gives 0 seasons, which produces an empty list.
                var totalSeason = response?.Data?.GetAllDeatils?.Show?.TotalSeason ?? 0;
                for (int i = 1; i <= totalSeason; i++)
                {
                    // Season ids run from 1, so a show with 3 seasons gets ids 1, 2 and 3, each
                    // labelled with SeasonText followed by its number.
                    seasons.Add(new SeasonEpisodeModel { Id = i, Name = AppResource.SeasonText + i, RadioImage = AppResource.Radio1Text });
                }
                SeasonList = seasons;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("GetSeasonList", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void SelectedSeasonClicked(object param)
        {
            try
            {
                // Ignores a parameter that is not a season row.
                if (!(param is SeasonEpisodeModel season))
                    return;
                SelectedSeason = season;
                IsBusy = true;
                // The episode list comes from SelectSeasonAndEpisodeViewModel.GetEpisodeList and
                // replaces the previous one when another season is picked.
                EpisodeList = await SelectSeasonAndEpisodeViewModel.GetEpisodeList(season).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SelectedSeasonClicked", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void SelectedEpisodeClicked(object param)
        {
            try
            {
                // An episode counts only after a season was picked on this same instance, since
                // the draft needs both ids.
                if (!(param is SeasonEpisodeModel episode) || SelectedSeason == null)
                    return;
                // A new draft replaces any earlier one, so a prompt type chosen before is dropped
                // when the episode changes.
                CommonUtils.AddUserPromptData = new AddUserPromptsRequestModel
                {
                    Season = SelectedSeason.Id,
                    Episode = episode.Id,
                    EpisodeName = episode.EpisodeName
                };
                await Application.Current.MainPage.Navigation.PushAsync(new SelectPromptTypeToCreatePromptPage()).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SelectedEpisodeClicked", ex);
            }
        }

        private async void SelectPromptTypeClicked(object param)
        {
            try
            {
                // Needs the draft started by SelectedEpisodeClicked; without one the tap does
                // nothing.
                if (!(param is PromptTypeModel promptType) || CommonUtils.AddUserPromptData == null)
                    return;
                CommonUtils.AddUserPromptData.PromptType = promptType.PromptTypeName;
                // Marks in shared state that a type was chosen; HomePageButtonClicked resets it.
                CommonUtils.IsPromptTypeSelected = true;
                await Application.Current.MainPage.Navigation.PushAsync(new WritePromptTextPage()).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SelectPromptTypeClicked", ex);
            }
        }

        /// <summary>
        /// Checks the prompt for toxicity, then adds it through AddUserPrompt.
        /// </summary>
        private async void AddPromptClicked()
        {
            try
            {
                // IsBusy also blocks a second tap while the check and upload are still running.
                if (string.IsNullOrWhiteSpace(PromptText) || IsBusy)
                    return;
                IsBusy = true;
                var isToxic = await MessageAndProfileServiceUtil.CheckToxicityThroughNightFall(PromptText).ConfigureAwait(true);
                // The prompt is blocked only when it is judged toxic and GetNightfallStatusPrevent
                // also returns true; a toxic prompt is still sent when that returns false.
                if (isToxic && await MessageAndProfileServiceUtil.GetNightfallStatusPrevent().ConfigureAwait(true))
                {
                    IsPromptErrorVisible = true;
                    PromptErrorMessage = AppResource.ProfanityNotAllowedPleaseTryChangingTheTextText;
                    IsCreatePromtDisableVisible = true;
                    IsCreatePromtEnableVisible = false;
                    return;
                }
                // Assumes the draft and the selected show are set by earlier steps; if either is
                // null the exception is caught and logged.
                var draft = CommonUtils.AddUserPromptData;
                draft.UserName = CommonUtils.UserDetails.UserName;
                draft.NameOfShow = CommonUtils.SelectedShowData.ShowName;
                draft.ShowId = CommonUtils.SelectedShowData.ShowId;
                draft.Prompt = PromptText;
                var response = await MessageAndProfileServiceUtil.AddUserPrompt(draft).ConfigureAwait(true);
                // Any other status leaves the user on this page with no message; a null response
                // throws and is only logged.
                if (response.StatusCode == 200)
                {
                    CommonUtils.IsPromptWritten = true;
                    await Application.Current.MainPage.Navigation.PushAsync(new PromptAddedSuccessPage()).ConfigureAwait(true);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("AddPromptClicked", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Leaves the create flow for the home page, which reloads its rows.
        /// </summary>
        public void HomePageButtonClicked()
        {
            try
            {
                // Clears the prompt flags so the next create flow starts fresh, and HitAPI set to
                // true asks the home page to reload its data.
                CommonUtils.IsPromptTypeSelected = false;
                CommonUtils.IsPromptWritten = false;
                CommonUtils.HitAPI = true;
                // A new navigation stack replaces the create-flow pages instead of popping them
                // one by one.
                Application.Current.MainPage = new NavigationPage(new ShowsPage());
            }
            catch (Exception ex)
            {
                LogManager.Savelog("HomePageButtonClicked", ex);
            }
        }
    }
}

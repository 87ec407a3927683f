/*
 * Backs the screen that asks how much of the selected show the user has watched, sharing all show
 * state through the static CommonUtils. The constructor resets the season and episode counters and
 * starts ShowDetails. ShowDetails fills the poster, name and platform, stores the totals plus the
 * last season's episode count and last episode name, then sets the header labels and rebuilds the
 * season list. "All caught up" sends an analytics event, then posts those stored values and pushes
 * SeriesPromptPage on status 200. "Haven't finished" tracks an event and pushes
 * SelectSeasonAndEpisode, and back pops the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Interfaces;
using Braveno.Models;
using Braveno.Services.AmplitudeServices;
using static Braveno.Services.MessageAndProfileServices;
using static Braveno.Services.SharedServices;
using Braveno.Utility;
using Braveno.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Event = Braveno.APIServices.APIModel.RequestModel.Event;

namespace Braveno.ViewModel
{
    /// <summary>
    /// Derives from BindableObject so that each property setter can raise OnPropertyChanged with
    /// its property name for the page's bindings.
    /// </summary>
    public class HowMuchHaveYouWatchedViewModel : BindableObject
    {
        #region Commands
        public ICommand AllCaughtUpCommand { get; set; }
        public ICommand HaventFinishedCommand { get; set; }
        public ICommand BackCommand { get; set; }
        #endregion 

        #region Properties

        private int seasonId;
        public int SeasonId
        {
            get { return seasonId; }
            set { seasonId = value; OnPropertyChanged("SeasonId"); }
        }

        private int episodeId;
        public int EpisodeId
        {
            get { return episodeId; }
            set { episodeId = value; OnPropertyChanged("EpisodeId"); }
        }

        private int totalEpisode;
        public int TotalEpisode
        {
            get { return totalEpisode; }
            set { totalEpisode = value; OnPropertyChanged("TotalEpisode"); }
        }

        private string episodeNumber;
        public string EpisodeNumber
        {
            get { return episodeNumber; }
            set { episodeNumber = value; OnPropertyChanged("EpisodeNumber"); }
        }

        private string seasonNumber;
        public string SeasonNumber
        {
            get { return seasonNumber; }
            set { seasonNumber = value; OnPropertyChanged("SeasonNumber"); }
        }

        private bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { isBusy = value; OnPropertyChanged("IsBusy"); }
        }

        private string posterURL;
        public string PosterURL
        {
            get { return posterURL; }
            set { posterURL = value; OnPropertyChanged("PosterURL"); }
        }

        private string showName;
        public string ShowName
        {
            get { return showName; }
            set { showName = value; OnPropertyChanged("ShowName"); }
        }
        private string showType;
        public string ShowType
        {
            get { return showType; }
            set { showType = value; OnPropertyChanged("ShowType"); }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so CommonUtils.UserDetails must
        /// already be set; an exception here would not reach the constructor's catch.
        /// </summary>
        Amplitude amplitude = new Amplitude(CommonUtils.UserDetails.PhoneNumber, null);
        #endregion

        #region Constructor

        public HowMuchHaveYouWatchedViewModel()
        {
            try
            {
                Amplitude.Initialize("YOUR_AMPLITUDE_API_KEY");
                // Both ids start at 1, and nothing else in this class changes them.
                SeasonId = 1;
                EpisodeId = 1;
                AllCaughtUpCommand = new Command(() => AllCaughtUpCommandEvent());
                HaventFinishedCommand = new Command(() => HaventFinishedCommandEvent());
                BackCommand = new Command(() => BackButtonClick());
                // Zeroing the shared counters stops the labels and the caught-up request from
                // using a previous show's totals before the lookup in ShowDetails completes.
                CommonUtils.TotalEpisodeTemp = 0;
                CommonUtils.TotalSeasonTemp = 0;
                // ShowDetails is async void and is not awaited; it builds the header labels
                // (HowMuchWatchedShow) once the show lookup has filled the counts.
                ShowDetails();
            }
            catch (Exception e)
            {
                LogManager.Savelog("HowMuchHaveYouWatchedViewModel", e);
            }
        }
        #endregion

        public void HowMuchWatchedShow()
        {
            try
            {
                var showId = CommonUtils.SelectedShowData.ShowId;
                // Builds labels such as "3 " followed by the seasons text when TotalSeasonTemp is
                // 3; if the lookup found no show, both labels start with "0 ".
                SeasonNumber = CommonUtils.TotalSeasonTemp + " " + AppResource.SeasonsText;
                EpisodeNumber = CommonUtils.TotalEpisodeTemp + " " + AppResource.EpisodesText;
            }
            catch (Exception e)
            {
                LogManager.Savelog("HowMuchWatchedShow", e);
            }
        }
        /// <summary>
        /// Records that the user has watched all of the episodes of a show
        /// </summary>
        public async void AllCaughtUpCommandEvent()
        {
            try
            {
                // Analytics is sent before the request, so the event is recorded even when the
                // request later fails.
                SendDataToAmplitude();
                IsBusy = true;
                TotalEpisode = 0;
                // Marks the final season as watched: Season is the total season count and Episode
                // is the number of episodes counted in that season, for example 10 for a
                // ten-episode last season.
                AddHowMuchWatchedRequest request = new AddHowMuchWatchedRequest
                {
                    ShowId = CommonUtils.SelectedShowData.ShowId,
                    Season = CommonUtils.TotalSeasonTemp,
                    EpisodeName = CommonUtils.EpisodeName,
                    Episode = CommonUtils.EpisodeNumber,
                };
                // ConfigureAwait(false) lets the continuation run off the UI thread, which is why
                // navigation below is marshalled through MainThread.
                var response = await ServiceUtil.AddHowMuchUserWatched(request).ConfigureAwait(false);
                // Any status other than 200 leaves the user on this page with no navigation.
                if (response.StatusCode == 200)
                {
                    // The returned task is not awaited, so the finally block can clear IsBusy
                    // before the push completes.
                    MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new SeriesPromptPage()).ConfigureAwait(true);
                    });
                }
            }
            catch (Exception e)
            {
                LogManager.Savelog("AllCaughtUpCommandEvent", e);
            }
            finally
            {
                // Runs on success, on a non-200 status and after a logged exception alike.
                IsBusy = false;
            }
        }

        public void SendDataToAmplitude()
        {
            try
            {
                CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
                Dictionary<string, object> EventProperties = new Dictionary<string, object>();
                Event eventProperties = new Event();
                // Preferences.Get returns an empty string when the key has never been stored.
                eventProperties.DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty);
                eventProperties.UserId = Preferences.Get(AppResource.PhoneNumberText, string.Empty);
                eventProperties.AppVersion = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber();
                // The device, user and version details sit under one nested key, and the show,
                // season, episode and selection type are added alongside them.
                EventProperties.Add(AppResource.eventsPropertiesText, eventProperties);
                CommonUtils.AmplitudeProperties = EventProperties;
                CommonUtils.AmplitudeProperties.Add(AppResource.showText, CommonUtils.SelectedShowData.ShowName);
                CommonUtils.AmplitudeProperties.Add(AppResource.SeasonText, CommonUtils.TotalSeasonTemp);
                CommonUtils.AmplitudeProperties.Add(AppResource.Episodetext, CommonUtils.EpisodeNumber);
                CommonUtils.AmplitudeProperties.Add(AppResource.selection_TypeText, AppResource.AllCaughtUpText);
                // The built dictionary stays in CommonUtils.AmplitudeProperties after tracking,
                // where HaventFinishedCommandEvent reads it.
                amplitude.Track(AppResource.AmplitudePromptDeckOpenedText, CommonUtils.AmplitudeProperties);
            }
            catch (Exception e)
            {
                LogManager.Savelog("SendDataToAmplitude", e);
            }
        }
        /// <summary>
        /// Used when the user hasn't watched all of the episodes of a show;
        /// opens the season and episode selection page
        /// </summary>
        void HaventFinishedCommandEvent()
        {
            try
            {
                // Sends whatever dictionary was last stored in CommonUtils.AmplitudeProperties,
                // because this method does not rebuild it.
                amplitude.Track("HaventFinishedCommandEvent", CommonUtils.AmplitudeProperties);
                IsBusy = true;
                // The push is scheduled without being awaited, so the finally block runs
                // immediately after it is queued.
                MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new SelectSeasonAndEpisode()).ConfigureAwait(false);
                });
            }
            catch (Exception e)
            {
                LogManager.Savelog("HaventFinishedCommandEvent", e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async void ShowDetails()
        {
            try
            {
                SearchData selectedShowHowMuchWatch = CommonUtils.SelectedShowData;
                PosterURL = selectedShowHowMuchWatch.PosterURL;
                ShowName = selectedShowHowMuchWatch.ShowName;
                ShowType = selectedShowHowMuchWatch.Platform;
                // Passing null for the season requests the show as a whole. ConfigureAwait(true)
                // keeps the continuation on the captured context, so the property setters below
                // raise their notifications there.
                var response = await MessageAndProfileServiceUtil.GetShowDetailsByShowIdAndSeason(selectedShowHowMuchWatch.ShowId, null).ConfigureAwait(true);
                // When no show comes back, the counters stay at the zeros set in the constructor
                // and the season loop adds nothing.
                if (response.Data.GetAllDeatils.Show != null)
                {
                    CommonUtils.TotalSeasonTemp = response.Data.GetAllDeatils.Show.TotalSeason;
                    CommonUtils.TotalEpisodeTemp = response.Data.GetAllDeatils.Show.TotalEpisode;
                    CommonUtils.SeasonNumber = response.Data.GetAllDeatils.Show.TotalSeason;
                    // Season is compared as a string: with TotalSeasonTemp 4, only entries whose
                    // Season equals "4" are counted.
                    CommonUtils.EpisodeNumber = response.Data.GetAllDeatils.EpisodeDTO.Where(x => x.Season.Equals(CommonUtils.TotalSeasonTemp.ToString())).Count();
                    // Takes the name from the last entry in list order.
                    CommonUtils.EpisodeName = response.Data.GetAllDeatils.EpisodeDTO.LastOrDefault().EpisodeName;
                }
                // Called only after the counters are stored, so the labels show the fetched totals
                // rather than the constructor's zeros.
                HowMuchWatchedShow();
                // A new collection replaces the shared one on each call, so seasons from an
                // earlier show are not kept.
                CommonUtils.SeasonListTemp = new System.Collections.ObjectModel.ObservableCollection<SeasonEpisodeModel>();
                for (int i = 1; i <= CommonUtils.TotalSeasonTemp; i++)
                {
                    SeasonEpisodeModel seasonEpisodeModel = new SeasonEpisodeModel();
                    // The number is appended directly to the resource text, and the Id matches the
                    // season number, for example 1 to 3 for a three-season show.
                    seasonEpisodeModel.Name = AppResource.SeasonText + i.ToString();
                    seasonEpisodeModel.Id = i;
                    seasonEpisodeModel.RadioImage = AppResource.Radio1Text;
                    CommonUtils.SeasonListTemp.Add(seasonEpisodeModel);
                }
            }
            catch (Exception e)
            {
                LogManager.Savelog("ShowDetails", e);
            }
        }
        /// <summary>
        /// PopAsync is not awaited, so only exceptions thrown synchronously by the call reach this
        /// catch.
        /// </summary>
        public static void BackButtonClick()
        {
            try
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }
            catch (Exception e)
            {
                LogManager.Savelog("BackButtonClick", e);
            }
        }
    }
}

/*
 * Drives a season-then-episode picker for the show held in CommonUtils.SelectedShowData. A season
 * tap marks that row and replaces EpisodeList with episodes fetched from the server. An episode
 * tap posts the season and episode to the server and, on status 200, stores them in CommonUtils
 * and pushes SeriesPromptPage. The season list comes from CommonUtils.SeasonListTemp, so that
 * value and the selected show must be set before construction. selectedSeason is the only link
 * between the two taps, so a season must be chosen before an episode tap does anything.
 */
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Models;
using static Braveno.Services.MessageAndProfileServices;
using static Braveno.Services.SharedServices;
using Braveno.Utility;
using Braveno.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    /// <summary>
    /// The show whose season and episode are chosen.
    /// </summary>
    public class DataSource : SearchData
    {
    }

    /// <summary>
    /// Season and episode picker for a show the user has not finished: the chosen episode is
    /// recorded as watched and its prompt deck opens.
    /// </summary>
    public class SelectSeasonAndEpisodeViewModel : BaseViewModel
    {
        private ObservableCollection<SeasonEpisodeModel> seasonList;
        private ObservableCollection<SeasonEpisodeModel> episodeList;
        private string showName;
        /// <summary>
        /// Set only by a season tap and null until then, which makes episode taps return early.
        /// </summary>
        private SeasonEpisodeModel selectedSeason;

        public ICommand SelectedSeasonCommand { get; set; }
        public ICommand SelectedEpisodeCommand { get; set; }
        public ICommand BackCommand { get; set; }

        /// <summary>
        /// Reads CommonUtils.SelectedShowData.ShowName directly, so that value must be non-null
        /// here or construction throws.
        /// </summary>
        public SelectSeasonAndEpisodeViewModel()
        {
            SelectedSeasonCommand = new Command((param) => SelectedSeasonClicked(param));
            SelectedEpisodeCommand = new Command((param) => SelectedEpisodeClicked(param));
            BackCommand = new Command(() => HowMuchHaveYouWatchedViewModel.BackButtonClick());
            ShowName = CommonUtils.SelectedShowData.ShowName;
            EpisodeList = new ObservableCollection<SeasonEpisodeModel>();
            // Binds to the CommonUtils.SeasonListTemp instance itself when present, so the radio
            // marks set later change that shared list's items too; a null falls back to an empty
            // list.
            SeasonList = CommonUtils.SeasonListTemp ?? new ObservableCollection<SeasonEpisodeModel>();
        }

        /// <summary>
        /// Runs the parameterless constructor first, which still reads the previous
        /// CommonUtils.SelectedShowData, then replaces it with item and overwrites ShowName; a
        /// prior selection must therefore exist even when item is passed.
        /// </summary>
        public SelectSeasonAndEpisodeViewModel(DataSource item) : this()
        {
            CommonUtils.SelectedShowData = item;
            ShowName = item.ShowName;
        }

        public ObservableCollection<SeasonEpisodeModel> SeasonList
        {
            get { return seasonList; }
            set
            {
                seasonList = value;
                OnPropertyChanged("SeasonList");
            }
        }
        public ObservableCollection<SeasonEpisodeModel> EpisodeList
        {
            get { return episodeList; }
            set
            {
                episodeList = value;
                OnPropertyChanged("EpisodeList");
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

        /// <summary>
        /// Marks the season and loads its episodes from the server.
        /// </summary>
        private async void SelectedSeasonClicked(object param)
        {
            try
            {
                // Anything that is not a season row is ignored; the finally block still clears
                // IsBusy.
                if (!(param is SeasonEpisodeModel season))
                    return;
                selectedSeason = season;
                // The tapped row, matched by reference, gets the checked image and highlight
                // colour, and every other row is reset.
                foreach (var item in SeasonList)
                {
                    item.RadioImage = item == season ? "RadioChecked.png" : AppResource.Radio1Text;
                    item.SelectedSeasonTextColor = item == season ? Color.FromHex("#15D0ED") : Color.Black;
                }
                IsBusy = true;
                // ConfigureAwait(true) resumes on the UI context, where the bound EpisodeList is
                // set; a failed fetch is only logged and leaves the previous EpisodeList in place.
                EpisodeList = await GetEpisodeList(season).ConfigureAwait(true);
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

        /// <summary>
        /// The episodes of a season of the chosen show, from the server, numbered from 1.
        /// </summary>
        public static async Task<ObservableCollection<SeasonEpisodeModel>> GetEpisodeList(SeasonEpisodeModel season)
        {
            // The season id is sent, and later compared, in its default string form.
            var response = await MessageAndProfileServiceUtil.GetShowDetailsByShowIdAndSeason(CommonUtils.SelectedShowData.ShowId, season.Id.ToString()).ConfigureAwait(true);
            var episodes = new ObservableCollection<SeasonEpisodeModel>();
            // A missing response, data or episode list yields an empty collection rather than an
            // error.
            if (response?.Data?.GetAllDeatils?.EpisodeDTO != null)
            {
                var number = 0;
                // Keeps only episodes whose Season text equals the season id text, e.g. id 2
                // matches "2" only, and keeps the server's order.
                foreach (var episode in response.Data.GetAllDeatils.EpisodeDTO.Where(x => x.Season == season.Id.ToString()))
                {
                    // Id is the episode's position in this filtered list, not a server value:
                    // three matching episodes become Ids 1, 2 and 3, named AppResource.Episodetext
                    // followed by 1, 2 and 3. SelectedEpisodeClicked sends this Id as the episode
                    // number.
                    number++;
                    episodes.Add(new SeasonEpisodeModel
                    {
                        Id = number,
                        Name = AppResource.Episodetext + number,
                        EpisodeName = episode.EpisodeName,
                        RadioImage = AppResource.Radio1Text,
                        SelectedEpisodeTextColor = Color.Black
                    });
                }
            }
            return episodes;
        }

        /// <summary>
        /// Records the chosen season and episode as watched, then opens that episode's prompt deck.
        /// </summary>
        private async void SelectedEpisodeClicked(object param)
        {
            try
            {
                // Needs both an episode row and an earlier season tap; otherwise nothing is sent.
                if (!(param is SeasonEpisodeModel episode) || selectedSeason == null)
                    return;
                foreach (var item in EpisodeList)
                {
                    item.RadioImage = item == episode ? "RadioChecked.png" : AppResource.Radio1Text;
                    item.SelectedEpisodeTextColor = item == episode ? Color.FromHex("#15D0ED") : Color.Black;
                }
                IsBusy = true;
                var request = new AddHowMuchWatchedRequest
                {
                    UserId = CommonUtils.UserDetails.UserId,
                    ShowId = CommonUtils.SelectedShowData.ShowId,
                    Season = selectedSeason.Id,
                    Episode = episode.Id,
                    EpisodeName = episode.EpisodeName
                };
                // On any status other than 200 the page stays put and the CommonUtils values keep
                // their old contents.
                var response = await ServiceUtil.AddHowMuchUserWatched(request).ConfigureAwait(true);
                if (response.StatusCode == 200)
                {
                    // The three values are written before the push, so they already hold this
                    // choice when SeriesPromptPage is created.
                    CommonUtils.SeasonNumber = selectedSeason.Id;
                    CommonUtils.EpisodeNumber = episode.Id;
                    CommonUtils.EpisodeName = episode.EpisodeName;
                    await Application.Current.MainPage.Navigation.PushAsync(new SeriesPromptPage()).ConfigureAwait(true);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SelectedEpisodeClicked", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}

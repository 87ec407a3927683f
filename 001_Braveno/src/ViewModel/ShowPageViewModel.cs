/*
 * Loads the home screen's four show rows and opens a tapped show. GetAllData fetches the featured,
 * staff picks, trending and keep-bantering lists one after another. ToShowList turns each server
 * list into SearchData rows, and the trending collection is also published in
 * CommonUtils.TrendingShowList. Every tap command routes to ShowClicked, which stores the show in
 * CommonUtils.SelectedShowData and then pushes HowMuchYouHaveWatched.
 */
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.AppLog;
using static Braveno.Services.SharedServices;
using Braveno.Utility;
using Braveno.Models;
using Braveno.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    /// <summary>
    /// Holds the four rows and two positions as bindable properties; the position properties only
    /// store the value and raise change notifications.
    /// </summary>
    public class ShowPageViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// All four rows start as empty collections, so bindings have a non-null source before
        /// GetAllData replaces them.
        /// </summary>
        private ObservableCollection<SearchData> featuredShowList = new ObservableCollection<SearchData>();
        private ObservableCollection<SearchData> bravenoStuffShowList = new ObservableCollection<SearchData>();
        private ObservableCollection<SearchData> trendingData = new ObservableCollection<SearchData>();
        private ObservableCollection<SearchData> keepBantringData = new ObservableCollection<SearchData>();
        private int carouselPosition;
        private int keepBantringPosition;
        #endregion

        #region Commands
        public ICommand CarouselImageCommand { get; set; }
        public ICommand MyShowTrendingImageCommand { get; set; }
        public ICommand MyShowKeepBantringImageCommand { get; set; }
        #endregion

        public ShowPageViewModel()
        {
            // All three commands share ShowClicked, so a tap in any row leads to the same next
            // page.
            CarouselImageCommand = new Command((param) => ShowClicked(param));
            MyShowTrendingImageCommand = new Command((param) => ShowClicked(param));
            MyShowKeepBantringImageCommand = new Command((param) => ShowClicked(param));
        }

        #region Properties
        public ObservableCollection<SearchData> FeaturedShowList
        {
            get { return featuredShowList; }
            set
            {
                featuredShowList = value;
                OnPropertyChanged("FeaturedShowList");
            }
        }
        public ObservableCollection<SearchData> BravenoStuffShowList
        {
            get { return bravenoStuffShowList; }
            set
            {
                bravenoStuffShowList = value;
                OnPropertyChanged("BravenoStuffShowList");
            }
        }
        public ObservableCollection<SearchData> TrendingData
        {
            get { return trendingData; }
            set
            {
                trendingData = value;
                OnPropertyChanged("TrendingData");
            }
        }
        public ObservableCollection<SearchData> KeepBantringData
        {
            get { return keepBantringData; }
            set
            {
                keepBantringData = value;
                OnPropertyChanged("KeepBantringData");
            }
        }
        public int CarouselPosition
        {
            get { return carouselPosition; }
            set
            {
                carouselPosition = value;
                OnPropertyChanged("CarouselPosition");
            }
        }
        public int KeepBantringPosition
        {
            get { return keepBantringPosition; }
            set
            {
                keepBantringPosition = value;
                OnPropertyChanged("KeepBantringPosition");
            }
        }
        #endregion

        /// <summary>
        /// Loads the featured, staff picks, trending and keep-bantering rows from the server.
        /// </summary>
        public async void GetAllData()
        {
            try
            {
                IsBusy = true;
                // The four requests run in sequence. If one throws, for example because its
                // response is null, the error is only logged and the later rows are not loaded.
                // Rows already replaced keep their new values.
                var featured = await ServiceUtil.GetFeaturedShowList().ConfigureAwait(true);
                FeaturedShowList = ToShowList(featured.Data);
                var stuffPicks = await ServiceUtil.GetBravenoStuffPicksShow().ConfigureAwait(true);
                BravenoStuffShowList = ToShowList(stuffPicks.Data);
                var trending = await ServiceUtil.GetTrendingShowList().ConfigureAwait(true);
                TrendingData = ToShowList(trending.Data);
                // The same collection instance is shared, so changes to its items show through
                // CommonUtils as well; a later replacement of TrendingData does not update the
                // shared reference.
                CommonUtils.TrendingShowList = TrendingData;
                // Uses the logged-in user's id, so CommonUtils.UserDetails must be set before this
                // runs.
                var keepBantring = await ServiceUtil.GetWatchingList(1, CommonUtils.UserDetails.UserId).ConfigureAwait(true);
                KeepBantringData = ToShowList(keepBantring.Data);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("GetAllData", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// A null list gives an empty row. Each show maps field by field, and PromptNumberCount is
        /// the text form of PromptCount, e.g. 7 becomes "7".
        /// </summary>
        private static ObservableCollection<SearchData> ToShowList(List<ShowDetailsModel> shows)
        {
            var showList = new ObservableCollection<SearchData>();
            if (shows == null)
                return showList;
            foreach (var show in shows)
            {
                showList.Add(new SearchData()
                {
                    ShowName = show.Show,
                    ShowId = show.ShowId,
                    PosterURL = show.PosterPath,
                    Platform = show.Platform,
                    TvdbId = show.Tvdbid,
                    ShowType = show.ShowType,
                    TotalSeason = show.TotalSeason,
                    PromptCount = show.PromptCount,
                    PromptNumberCount = show.PromptCount.ToString()
                });
            }
            return showList;
        }

        /// <summary>
        /// Fills the user's location when login did not bring it, for the analytics events.
        /// </summary>
        public async void GetUserDeatilsForAmplitude()
        {
            try
            {
                var response = await ServiceUtil.GetUserProfileData(CommonUtils.UserDetails.UserId).ConfigureAwait(true);
                // Location is replaced whenever the profile carries user details, and left as is
                // when the response or its details are null.
                if (response != null && response.UserDetails != null)
                {
                    CommonUtils.UserDetails.Location = response.UserDetails.Location;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("GetUserDeatilsForAmplitude", ex);
            }
        }

        /// <summary>
        /// A show tapped opens the step that asks how much of it the user has watched.
        /// </summary>
        private async void ShowClicked(object param)
        {
            try
            {
                // Parameters that are not shows are ignored; a navigation failure is logged and
                // the page stays.
                if (param is SearchData show)
                {
                    CommonUtils.SelectedShowData = show;
                    await Application.Current.MainPage.Navigation.PushAsync(new HowMuchYouHaveWatched()).ConfigureAwait(true);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ShowClicked", ex);
            }
        }
    }
}

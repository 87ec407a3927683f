/*
 * Backs a page where the user picks one of their shows to start a prompt. The constructor shows
 * the shared watchlist from CommonUtils and wires the commands. It also starts an unawaited fetch
 * of the user's watching list, which refills CommonUtils.LocalShowDetail and appends to
 * TempWtchingListData. Search and clear rebuild SearchData from LocalShowDetail, so results depend
 * on whether that fetch has finished. Picking a show stores it in CommonUtils.SelectedShowData and
 * then pushes the season-and-episode page.
 */
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Models;
using Braveno.Services.AmplitudeServices;
using static Braveno.Services.SharedServices;
using Braveno.Utility;
using Braveno.Views.PromptSection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    public class SelectShowToCreatePromptViewModel : BaseViewModel
    {
        /// <summary>
        /// Field initializers run before the constructor's try block, so CommonUtils.UserDetails
        /// must already be set when this view model is created, or construction throws.
        /// </summary>
        private Amplitude amplitude = new Amplitude(CommonUtils.UserDetails.PhoneNumber);

        public SelectShowToCreatePromptViewModel()
        {
            try
            {
                Amplitude.Initialize("YOUR_AMPLITUDE_API_KEY");
                YourWatchlistData = new ObservableCollection<SearchData>();
                // YourWatchlistData now refers to the same collection as
                // CommonUtils.TempWtchingListData, so shows that GetAllLocalShows appends there
                // later also appear in this bound list.
                YourWatchlistData = CommonUtils.TempWtchingListData;

                // Runs as async void without being awaited: the constructor continues at once, and
                // the height below is computed from the count at this moment.
                GetAllLocalShows();

                IsSearchLabelVisible = false;
                IsSearchLabelVisible = false;

                ClearAllTextCommand = new Command(() => ClearAllText());

                SearchCommand = new Command(() => SearchCommandClick());
                // Rows hold three items at 155 units each, and decimal division keeps the
                // remainder before rounding up. For example, 7 items give ceiling(7/3) = 3 rows,
                // or 465; 0 items give 0.
                CollectionViewHeight = Convert.ToDouble(Math.Ceiling(Convert.ToDecimal(YourWatchlistData.Count) / 3) * 155);
                ShowHideText = AppResource.ShowMoreText;
                IsBusy = false;

                CloseSelectCreatePromptCommand = new Command(() => CloseSelectCreatePromptClick());
                SelectShowToCreatePromptCommand = new Command((param) => SelectShowToCreatePromptClick(param));
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failure partway leaves the later
                // properties and commands unassigned.
                LogManager.Savelog("WatchingInterestViewModel", ex);
            }
        }

        public ICommand SearchCommand { get; set; }
        public ICommand ClearAllTextCommand { get; set; }
     
        public ICommand CloseSelectCreatePromptCommand { get; set; }
        public ICommand SelectShowToCreatePromptCommand { get; set; }

        ObservableCollection<SearchData> yourWatchlistData;

        public ObservableCollection<SearchData> YourWatchlistData
        {
            get
            {
                return yourWatchlistData;
            }
            set
            {
                yourWatchlistData = value;
                OnPropertyChanged("YourWatchlistData");
            }
        }

        double collectionViewHeight;

        public double CollectionViewHeight
        {
            get { return collectionViewHeight; }
            set
            {
                collectionViewHeight = value;
                OnPropertyChanged("CollectionViewHeight");
            }
        }

       

        string searchEntryText;

        public string SearchEntryText
        {
            get
            {
                return searchEntryText;
            }
            set
            {
                searchEntryText = value;
                // An empty or null entry gives the first colour and size 10; any text switches to
                // the highlight colour and size 16.
                SearchBorderColor = string.IsNullOrEmpty(SearchEntryText) ? Color.FromHex("#E9E9E9") : Color.FromHex("#00E4F5");
                SearchTextSize = string.IsNullOrEmpty(SearchEntryText) ? 10 : 16;
                OnPropertyChanged("SearchEntryText");
            }
        }

        ObservableCollection<SearchData> searchData;

        public ObservableCollection<SearchData> SearchData
        {
            get
            {
                return searchData;
            }
            set
            {
                searchData = value;
                OnPropertyChanged("SearchData");
            }
        }

        string showHideText;

        public string ShowHideText
        {
            get
            {
                return showHideText;
            }
            set
            {
                showHideText = value;
                OnPropertyChanged("ShowHideText");
            }
        }

        Color searchBorderColor;
        public Color SearchBorderColor
        {
            get
            {
                return searchBorderColor;
            }
            set
            {
                searchBorderColor = value;
                OnPropertyChanged("SearchBorderColor");
            }
        }

        bool isSearchLabelVisible;


        public bool IsSearchLabelVisible
        {
            get
            {
                return isSearchLabelVisible;
            }
            set
            {
                isSearchLabelVisible = value;
                OnPropertyChanged("IsSearchLabelVisible");
            }
        }


        bool isCloseVisible;

        public bool IsCloseVisible
        {
            get
            {
                return isCloseVisible;
            }
            set
            {
                isCloseVisible = value;
                OnPropertyChanged("IsCloseVisible");
            }
        }
        ObservableCollection<SearchData> keepBantringData;

        public ObservableCollection<SearchData> KeepBantringData
        {
            get
            {
                return keepBantringData;
            }
            set
            {
                keepBantringData = value;
                OnPropertyChanged("KeepBantringData");
            }
        }

        double searchTextSize;

        public double SearchTextSize
        {
            get
            {
                return searchTextSize;
            }
            set
            {
                searchTextSize = value;
                OnPropertyChanged("SearchTextSize");
            }
        }
        
        /// <summary>
        /// Holds the list that ShowLessMoreClick switches back to when collapsing.
        /// </summary>
        public ObservableCollection<SearchData> YourWatchlistTempData { get; private set; }

        /// <summary>
        /// Empties the entry and rebuilds SearchData from every locally known show, sorted by name.
        /// </summary>
        private void ClearAllText()
        {
            SearchEntryText = string.Empty;

            // Substitutes an empty list if the fetch has not filled it yet, so the sort and loop
            // run without a null.
            CommonUtils.LocalShowDetail = CommonUtils.LocalShowDetail ?? new List<SearchData>();
            SearchData = new ObservableCollection<SearchData>();

            // Sorts the shared list in place, so every other reader of LocalShowDetail also sees
            // this order.
            CommonUtils.LocalShowDetail.Sort((x, y) => string.Compare(x.ShowName, y.ShowName));

            foreach (var item in CommonUtils.LocalShowDetail)
            {
                var searchData = new SearchData();
                searchData.ShowName = item.ShowName;
                searchData.ShowId = item.ShowId;
                searchData.PosterURL = item.PosterURL;
                searchData.Platform = item.Platform;
                searchData.IsSearchLabelVisible = true;
                // A show already in SearchedData gets the highlight colour and is clickable only
                // if it is not in the watching list. Any other show is clickable and black.
                if (CommonUtils.SearchedData.Any(x => x.ShowName.Equals(item.ShowName)))
                {
                    searchData.IsShowClickable = (CommonUtils.TempWtchingListData.Any(x => x.ShowName.Equals(item.ShowName)) ? false : true);
                    searchData.ShowTextColor = Color.FromHex("#00E4F5");
                    searchData.ImageHeight = 14;
                }
                else
                {
                    searchData.IsShowClickable = true;
                    searchData.ShowTextColor = Color.Black;
                    searchData.ImageHeight = 14;
                }

                // Skips a second entry with the same ShowName, so SearchData holds at most one row
                // per name.
                if (!SearchData.Any(x => x.ShowName.Equals(searchData.ShowName)))
                    SearchData.Add(searchData);

            }

        }

        /// <summary>
        /// Rebuilds SearchData with the local shows whose names start with the entry text.
        /// </summary>
        public void SearchCommandClick()
        {
            amplitude.Track("SearchCommandClick", CommonUtils.AmplitudeProperties);

            CommonUtils.LocalShowDetail = CommonUtils.LocalShowDetail ?? new List<SearchData>();
            SearchData = new ObservableCollection<SearchData>();

            // The match ignores case through ToLower, so "the" matches "The Office" but not
            // "Breaking Bad". An empty entry matches every show, because every string starts with
            // "". SearchEntryText must not be null here, and nothing in this method catches an
            // exception.
            var ret = CommonUtils.LocalShowDetail.Where(x => x.ShowName.ToLower().StartsWith(SearchEntryText.ToLower())).ToList();
            // With no match, SearchData stays the empty collection assigned above, so the results
            // list clears.
            if (ret.Count != 0)
            {
                foreach (var item in ret)
                {
                    var searchData = new SearchData();
                    searchData.ShowName = item.ShowName;
                    searchData.ShowId = item.ShowId;
                    searchData.PosterURL = item.PosterURL;
                    searchData.Platform = item.Platform;
                    searchData.IsFamilyRegular = true;
                    searchData.IsSearchLabelVisible = true;
                        // The checkbox image and text colour both follow membership in
                        // CommonUtils.SearchedData, matched by ShowName.
                        searchData.CheckBoxImage = CommonUtils.SearchedData.Any(x => x.ShowName.Equals(item.ShowName)) ? AppResource.checkboxSkyText : AppResource.UncheckedText;
                        searchData.ShowTextColor = CommonUtils.SearchedData.Any(x => x.ShowName.Equals(item.ShowName)) ? Color.FromHex("#00E4F5") : Color.Black;
                        searchData.ImageHeight = CommonUtils.SearchedData.Any(x => x.ShowName.Equals(item.ShowName)) ? 14 : 14;
                    if (!SearchData.Any(x => x.ShowName.Equals(searchData.ShowName)))
                        SearchData.Add(searchData);
                }
            }
        }

        /// <summary>
        /// Toggles between the full CommonUtils.UserWatchingListData and YourWatchlistTempData. It
        /// flips the button text and recomputes the height with the same three-per-row formula.
        /// </summary>
        public void ShowLessMoreClick()
        {
            try
            {
                YourWatchlistData = new ObservableCollection<SearchData>();

                // Reads ShowHideText before the next line flips it, so the two lines must stay in
                // this order.
                YourWatchlistData = ShowHideText.Equals(AppResource.ShowMoreText) ? CommonUtils.UserWatchingListData : YourWatchlistTempData;
                ShowHideText = ShowHideText.Equals(AppResource.ShowMoreText) ? AppResource.ShowLessText : AppResource.ShowMoreText;
                IsSearchLabelVisible = ShowHideText.Equals(AppResource.ShowMoreText) ? true : true;

                CollectionViewHeight = Convert.ToDouble(Math.Ceiling(Convert.ToDecimal(YourWatchlistData.Count) / 3) * 155);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ShowLessMoreClick", ex);
            }
        }

        /// <summary>
        /// Fetches the watching list with the argument 1 and the user's id, then copies each
        /// returned show into SearchData form.
        /// </summary>
        public async void GetAllLocalShows()
        {
            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the shared lists change
                // on the thread that started the fetch.
                GetWatchingListResponse responseResult = await ServiceUtil.GetWatchingList(1, CommonUtils.UserDetails.UserId).ConfigureAwait(true); ;
                if (responseResult.Data.Count != 0 || responseResult != null)
                {
                    // Replaces LocalShowDetail on each fetch instead of adding to it, so shows
                    // that are no longer returned drop out of search.
                    CommonUtils.LocalShowDetail = new List<SearchData>();
                    foreach (ShowDetailsModel show in responseResult.Data)
                    {
                        SearchData watchingListModel = new SearchData()
                        {
                            ShowName = show.Show,
                            ShowId = show.ShowId,
                            PosterURL = show.PosterPath,
                            Platform = show.Platform,
                            TvdbId = show.Tvdbid,
                            ShowType = show.ShowType,
                            TotalSeason = show.TotalSeason,
                            PromptCount=show.PromptCount
                        };
                        // LocalShowDetail is deduplicated by ShowName, while TempWtchingListData
                        // below is deduplicated by ShowId. Two shows with the same name but
                        // different ids therefore appear once in search but twice in the
                        // watchlist.
                        if (!CommonUtils.LocalShowDetail.Any(x => x.ShowName.Equals(watchingListModel.ShowName)))
                            CommonUtils.LocalShowDetail.Add(watchingListModel);
                        if (!CommonUtils.TempWtchingListData.Any(x => x.ShowId == watchingListModel.ShowId))
                            CommonUtils.TempWtchingListData.Add(watchingListModel);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("GetAllLocalShows", ex);
            }
        }



        /// <summary>
        /// Tracks the close event, then pops this page off the navigation stack.
        /// </summary>
        private async void CloseSelectCreatePromptClick()
        {
            try
            {
                amplitude.Track("CloseSelectCreatePromptClick", CommonUtils.AmplitudeProperties);
               await Application.Current.MainPage.Navigation.PopAsync().ConfigureAwait(false); ;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("CloseSelectCreatePromptClick", ex);
            }

        }
        private async void SelectShowToCreatePromptClick(object param)
        {
            try
            {
                // The as cast yields null when the parameter is not a SearchData, and that null is
                // stored as the selection.
                CommonUtils.SelectedShowData = param as SearchData;
                amplitude.Track("SelectShowToCreatePromptClick", CommonUtils.AmplitudeProperties)
; await Application.Current.MainPage.Navigation.PushAsync(new SelectSeasonAndEpisodeToCreatePromptPage()).ConfigureAwait(false); ;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SelectShowToCreatePromptClick", ex);
            }

        }

    }
}

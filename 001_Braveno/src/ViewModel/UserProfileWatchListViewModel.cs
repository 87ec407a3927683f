/*
 * Drives a profile screen that shows two watchlists for the current user, loaded by requesting
 * list 1 and list 2 from ServiceUtil.GetWatchingList. Loading fills shared CommonUtils
 * collections, skipping repeat TvdbIds, and also copies the first nine items of each list into a
 * separate preview collection. RefreshWatchlistView then binds either the preview or the full list
 * and sizes each grid from its item count. The show-more and show-less commands switch between
 * those two collections by comparing the toggle label with resource strings, so the label must be
 * set before they run. Every handler sends an Amplitude event and logs any exception instead of
 * rethrowing it.
 */
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Models;
using Braveno.Services.AmplitudeServices;
using static Braveno.Services.SharedServices;
using Braveno.Utility;
using Braveno.Views.ProfileSection;
using Xamarin.Forms;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;

namespace Braveno.ViewModel
{
    /// <summary>
    /// Exposes bindable collections, grid heights, labels and visibility flags, and every setter
    /// raises OnPropertyChanged so the bound view refreshes.
    /// </summary>
    public class UserProfileWatchListViewModel : BaseViewModel
    {
        public ICommand BackCommand { get; set; }
        public ICommand ShowMoreLessCommand { get; set; }
        public ICommand OtherShowMoreLessCommand { get; set; }
        public ICommand ShowInfoImageBantrableCommand { get; set; }
        public ICommand ShowInfoImageOtherCommand { get; set; }
        public ICommand AddShowCommand { get; set; }



        /// <summary>
        /// The list the first grid binds to. It is assigned by reference to either
        /// YourWatchlistTempData or CommonUtils.UserWatchingListData, not to a copy of them.
        /// </summary>
        ObservableCollection<SearchData> yourWatchlistData;

        public ObservableCollection<SearchData> YourWatchlistData
        {
            get { return yourWatchlistData; }
            set
            {
                yourWatchlistData = value;
                OnPropertyChanged(nameof(YourWatchlistData));
            }
        }


        /// <summary>
        /// The list the second grid binds to. Like YourWatchlistData, it points to either the
        /// preview collection or the shared full list.
        /// </summary>
        ObservableCollection<SearchData> otherShowWatchlist;

        public ObservableCollection<SearchData> OtherShowWatchlist
        {
            get { return otherShowWatchlist; }
            set
            {
                otherShowWatchlist = value;
                OnPropertyChanged(nameof(OtherShowWatchlist));
            }
        }
        /// <summary>
        /// Holds only the first nine items added to CommonUtils.UserWatchingListOtherData, in
        /// sorted order, and serves as the collapsed view of the second list.
        /// </summary>
        ObservableCollection<SearchData> otherShowWatchlistTemp;

        public ObservableCollection<SearchData> OtherShowWatchlistTemp
        {
            get { return otherShowWatchlistTemp; }
            set
            {
                otherShowWatchlistTemp = value;
                OnPropertyChanged(nameof(OtherShowWatchlistTemp));
            }
        }

        /// <summary>
        /// Holds only the first nine items added to CommonUtils.UserWatchingListData and serves as
        /// the collapsed view of the first list.
        /// </summary>
        ObservableCollection<SearchData> yourWatchlistTempData;

        public ObservableCollection<SearchData> YourWatchlistTempData
        {
            get { return yourWatchlistTempData; }
            set
            {
                yourWatchlistTempData = value;
                OnPropertyChanged(nameof(YourWatchlistTempData));
            }
        }


        /// <summary>
        /// Both heights come from ceil(count / 3) * 160, which sizes the grid as rows of three
        /// items at 160 each.
        /// </summary>
        double collectionViewHeight;

        public double CollectionViewHeight
        {
            get { return collectionViewHeight; }
            set
            {
                collectionViewHeight = value;
                OnPropertyChanged(nameof(CollectionViewHeight));
            }
        }

        double otherShowCollectionViewHeight;

        public double OtherShowCollectionViewHeight
        {
            get { return otherShowCollectionViewHeight; }
            set
            {
                otherShowCollectionViewHeight = value;
                OnPropertyChanged(nameof(OtherShowCollectionViewHeight));
            }
        }



        /// <summary>
        /// Toggle labels. Each one holds AppResource.ShowMoreText while the preview is shown and
        /// ShowLessText while the full list is shown.
        /// </summary>
        string showHideText;
        public string ShowHideText
        {
            get { return showHideText; }
            set
            {
                showHideText = value;
                OnPropertyChanged(nameof(ShowHideText));
            }
        }
        string otherShowHideText;

        public string OtherShowHideText
        {
            get { return otherShowHideText; }
            set
            {
                otherShowHideText = value;
                OnPropertyChanged(nameof(OtherShowHideText));
            }
        }


        /// <summary>
        /// These flags are true only when a list has more than nine items, which is the only case
        /// where a preview differs from the full list.
        /// </summary>
        bool isShowLessMoreVisible;
        public bool IsShowLessMoreVisible
        {
            get { return isShowLessMoreVisible; }
            set
            {
                isShowLessMoreVisible = value;
                OnPropertyChanged(nameof(IsShowLessMoreVisible));
            }
        }
        bool isOtherShowLessMoreVisible;

        public bool IsOtherShowLessMoreVisible
        {
            get { return isOtherShowLessMoreVisible; }
            set
            {
                isOtherShowLessMoreVisible = value;
                OnPropertyChanged(nameof(IsOtherShowLessMoreVisible));
            }
        }

        /// <summary>
        /// These info hints are switched on by a tap and cleared by a one-shot timer.
        /// </summary>
        bool showOtherShowTextInfo;

        public bool ShowOtherShowTextInfo
        {
            get { return showOtherShowTextInfo; }
            set
            {
                showOtherShowTextInfo = value;
                OnPropertyChanged(nameof(ShowOtherShowTextInfo));
            }
        }
        bool showBantrableShowTextInfo;

        public bool ShowBantrableShowTextInfo
        {
            get { return showBantrableShowTextInfo; }
            set
            {
                showBantrableShowTextInfo = value;
                OnPropertyChanged(nameof(ShowBantrableShowTextInfo));
            }
        }
        /// <summary>
        /// Back navigation happens only while this field is true. It starts as true.
        /// </summary>
        public bool isCommandWork = true;

        /// <summary>
        /// Exactly one of this flag and IsAddOtherShowVisible is true after a refresh: the list
        /// shows when it has items, and the add prompt shows when it is empty.
        /// </summary>
        bool isOtherShowListVisible;

        public bool IsOtherShowListVisible
        {
            get { return isOtherShowListVisible; }
            set
            {
                isOtherShowListVisible = value;
                OnPropertyChanged(nameof(IsOtherShowListVisible));
            }
        }
        bool isAddOtherShowVisible;

        public bool IsAddOtherShowVisible
        {
            get { return isAddOtherShowVisible; }
            set
            {
                isAddOtherShowVisible = value;
                OnPropertyChanged(nameof(IsAddOtherShowVisible));
            }
        }

        /// <summary>
        /// Analytics client keyed by the current user's phone number. It is read from
        /// CommonUtils.UserDetails when the instance is created.
        /// </summary>
        Amplitude amplitude = new Amplitude(CommonUtils.UserDetails.PhoneNumber, null);


        /// <summary>
        /// An exception at any step is logged, and the steps after it are skipped. Because the
        /// commands are created last, a failure earlier leaves them unassigned.
        /// </summary>
        public UserProfileWatchListViewModel()
        {
            try
            {
                Amplitude.Initialize("YOUR_AMPLITUDE_API_KEY");

                // The instance collections are created before loading starts because
                // GetYourWatchlist and RefreshWatchlistView add to them and read their counts.
                YourWatchlistTempData = new ObservableCollection<SearchData>();
                YourWatchlistData = new ObservableCollection<SearchData>();
                OtherShowWatchlist = new ObservableCollection<SearchData>();
                OtherShowWatchlistTemp = new ObservableCollection<SearchData>();

                // The shared lists are replaced with empty ones on each construction, so the
                // TvdbId checks during loading only see items from this load.
                CommonUtils.UserWatchingListData = new ObservableCollection<SearchData>();
                CommonUtils.UserWatchingListOtherData = new ObservableCollection<SearchData>();
               CommonUtils.TempWtchingListData = new ObservableCollection<SearchData>();
                CommonUtils.SearchedData = new ObservableCollection<SearchData>();

                // Not awaited, so the constructor continues once the first request is pending, and
                // the lists fill in later.
                GetYourWatchlist();


                // Binds the still-empty shared lists and sets both toggle labels, so the show-more
                // commands have a label to compare against before data arrives.
                RefreshWatchlistView();

                BackCommand = new Command(async () => await BackButtonClick().ConfigureAwait(true));
                ShowMoreLessCommand = new Command(() => ShowLessMoreClick());
                OtherShowMoreLessCommand = new Command(() => OtherShowLessMoreClick());
                ShowInfoImageBantrableCommand = new Command(() => ShowInfoImageBantrableClicked());
                ShowInfoImageOtherCommand = new Command(() => ShowInfoImageOtherClicked());
                AddShowCommand = new Command(() => AddShowClicked());
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(UserProfileWatchListViewModel), ex);
            }
        }

        /// <summary>
        /// Pops the current page from the main page's navigation stack.
        /// </summary>
        public async Task BackButtonClick()
        {
            try
            {
                if (isCommandWork)
                {
                    await Application.Current.MainPage.Navigation.PopAsync().ConfigureAwait(true);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(BackButtonClick), ex);
            }
        }

        /// <summary>
        /// Switches the first grid between the nine-item preview and the full shared list, then
        /// resizes it. For example, with 12 items, expanding gives ceil(12 / 3) * 160 = 640, and
        /// collapsing to 9 gives 480.
        /// </summary>
        public void ShowLessMoreClick()
        {
            try
            {
                amplitude.Track("ShowLessMoreClick", CommonUtils.AmplitudeProperties);
                // The label decides the direction: ShowMoreText means the preview is showing and
                // should expand. Equals is called on ShowHideText, which RefreshWatchlistView
                // sets.
                if (ShowHideText.Equals(AppResource.ShowMoreText))
                {
                    YourWatchlistData = new ObservableCollection<SearchData>();
                    // Binding the shared collection itself means later changes to
                    // CommonUtils.UserWatchingListData appear in the grid.
                    YourWatchlistData = CommonUtils.UserWatchingListData;
                    ShowHideText = AppResource.ShowLessText;
                }
                else
                {
                    YourWatchlistData = new ObservableCollection<SearchData>();
                    YourWatchlistData = YourWatchlistTempData;
                    ShowHideText = AppResource.ShowMoreText;
                }

                // Recomputed after each switch because the bound count has changed.
                CollectionViewHeight = Convert.ToDouble(Math.Ceiling(Convert.ToDecimal(YourWatchlistData.Count) / 3) * 160);
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(ShowLessMoreClick), ex);
            }
        }

        /// <summary>
        /// Works like ShowLessMoreClick for the second list, using UserWatchingListOtherData and
        /// OtherShowWatchlistTemp.
        /// </summary>
        public void OtherShowLessMoreClick()
        {
            try
            {
                amplitude.Track("OtherShowLessMoreClick", CommonUtils.AmplitudeProperties);
                if (OtherShowHideText.Equals(AppResource.ShowMoreText))
                {
                    OtherShowWatchlist = new ObservableCollection<SearchData>();
                    OtherShowWatchlist = CommonUtils.UserWatchingListOtherData;
                    OtherShowHideText = AppResource.ShowLessText;
                }
                else
                {
                    OtherShowWatchlist = new ObservableCollection<SearchData>();
                    OtherShowWatchlist = OtherShowWatchlistTemp;
                    OtherShowHideText = AppResource.ShowMoreText;
                }

                // For example, 10 items give ceil(10 / 3) = 4 rows, which is 640.
                OtherShowCollectionViewHeight = Convert.ToDouble(Math.Ceiling(Convert.ToDecimal(OtherShowWatchlist.Count) / 3) * 160);
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(OtherShowLessMoreClick), ex);
            }
        }

        /// <summary>
        /// Shows the hint for the first list, then hides it again after 1.5 seconds.
        /// </summary>
        public void ShowInfoImageBantrableClicked()
        {
            try
            {
                amplitude.Track("ShowInfoImageBantrableClicked", CommonUtils.AmplitudeProperties);
                // Flips the flag: a hint that is already visible is hidden, and a hidden one is
                // shown.
                ShowBantrableShowTextInfo = ShowBantrableShowTextInfo ? false : ShowBantrableShowTextInfo = true;
                // Each tap starts its own timer. Any pending timer still sets the flag to false
                // when it fires, even if a newer tap showed the hint again.
                Device.StartTimer(TimeSpan.FromSeconds(1.5), () =>
                {
                    ShowBantrableShowTextInfo = false;
                    // Returning false tells Device.StartTimer not to repeat, so the callback runs
                    // once.
                    return false;
                });
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(ShowInfoImageBantrableClicked), ex);
            }
        }

        /// <summary>
        /// Same hint behaviour as ShowInfoImageBantrableClicked, applied to the second list's hint.
        /// </summary>
        public void ShowInfoImageOtherClicked()
        {
            try
            {
                amplitude.Track("ShowInfoImageOtherClicked", CommonUtils.AmplitudeProperties);
                ShowOtherShowTextInfo = ShowOtherShowTextInfo ? false : ShowOtherShowTextInfo = true;
                Device.StartTimer(TimeSpan.FromSeconds(1.5), () =>
                {
                    ShowOtherShowTextInfo = false;
                    return false;
                });
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(ShowInfoImageOtherClicked), ex);
            }
        }

        /// <summary>
        /// Pushes UpdateWatchingListPage onto the main page's navigation stack. Errors thrown by
        /// the push are caught and logged here, since this async void method cannot be awaited by
        /// the command.
        /// </summary>
        public async void AddShowClicked()
        {
            try
            {
                amplitude.Track("AddShowClicked", CommonUtils.AmplitudeProperties);
                await Application.Current.MainPage.Navigation.PushAsync(new UpdateWatchingListPage()).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(AddShowClicked), ex);
            }
        }

        /// <summary>
        /// Loads list 1 and then list 2 in sequence and fills the shared and preview collections
        /// for each. It calls RefreshWatchlistView once both are in. If the first request throws,
        /// the second is never made.
        /// </summary>
        public async void GetYourWatchlist()
        {

            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the collection changes
                // below run where the bound view can observe them.
                var locationResponse = await ServiceUtil.GetWatchingList(1, CommonUtils.UserDetails.UserId).ConfigureAwait(true);

                if (locationResponse != null && locationResponse.Data != null)
                {
                    // Sorted by show name before the loop, so the preview's first nine items are
                    // the first nine unique names in String.Compare order.
                    locationResponse.Data.Sort((x, y) => String.Compare(x.Show, y.Show));
                    foreach (var watchlist in locationResponse.Data)
                    {
                        SearchData watchingListModel = new SearchData()
                        {
                            ShowName = watchlist.Show,
                            ShowId = watchlist.ShowId,
                            PosterURL = watchlist.PosterPath,
                            Platform = watchlist.Platform,
                            TvdbId = watchlist.Tvdbid,
                            ShowType = watchlist.ShowType,
                            PromptCount = watchlist.PromptCount
                        };

                        // An entry whose TvdbId is already in this list is skipped, so a repeat in
                        // the response adds nothing to any collection.
                        if (!CommonUtils.UserWatchingListData.Where(x => x.TvdbId == watchingListModel.TvdbId).Any())
                        {
                            CommonUtils.SearchedData.Add(watchingListModel);
                            CommonUtils.TempWtchingListData.Add(watchingListModel);
                            CommonUtils.UserWatchingListData.Add(watchingListModel);
                            // The check runs after the add, so the counts 1 through 9 enter the
                            // preview. For example, the tenth unique show goes only to the full
                            // list.
                            if (CommonUtils.UserWatchingListData.Count <= 9)
                            {
                                YourWatchlistTempData.Add(watchingListModel);
                            }
                        }
                    }
                }

                // The second request reuses the same variable. Its items are checked for
                // duplicates only against UserWatchingListOtherData, so a show in both lists
                // appears twice in SearchedData and TempWtchingListData.
                locationResponse = await ServiceUtil.GetWatchingList(2, CommonUtils.UserDetails.UserId).ConfigureAwait(true);

                if (locationResponse != null && locationResponse.Data != null)
                {
                    locationResponse.Data.Sort((x, y) => String.Compare(x.Show, y.Show));
                    foreach (var watchlist in locationResponse.Data)
                    {
                        SearchData watchingListModel = new SearchData()
                        {
                            ShowName = watchlist.Show,
                            ShowId = watchlist.ShowId,
                            PosterURL = watchlist.PosterPath,
                            Platform = watchlist.Platform,
                            TvdbId = watchlist.Tvdbid,
                            ShowType = watchlist.ShowType,
                            PromptCount = watchlist.PromptCount
                        };

                        if (!CommonUtils.UserWatchingListOtherData.Where(x => x.TvdbId == watchingListModel.TvdbId).Any())
                        {
                            CommonUtils.SearchedData.Add(watchingListModel);
                            CommonUtils.UserWatchingListOtherData.Add(watchingListModel);
                            CommonUtils.TempWtchingListData.Add(watchingListModel);
                            // Same nine-item preview rule as the first list.
                            if (CommonUtils.UserWatchingListOtherData.Count <= 9)
                            {
                                OtherShowWatchlistTemp.Add(watchingListModel);
                            }
                        }
                    }
                }

                // Rebinds both grids now that the counts are known. This also resets both labels
                // to ShowMoreText, collapsing any list the user has expanded.
                RefreshWatchlistView();

            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(GetYourWatchlist), ex);
            }
        }

        /// <summary>
        /// Runs at construction, with the shared lists still empty, and again once
        /// GetYourWatchlist has filled them.
        /// </summary>
        private void RefreshWatchlistView()
        {
            // When there are more than nine items, the preview is bound and the toggle is shown.
            // For example, 12 items bind the 9-item preview, and 9 or fewer bind the full shared
            // list with the toggle hidden.
            YourWatchlistData = CommonUtils.UserWatchingListData.Count > 9 ? YourWatchlistTempData : CommonUtils.UserWatchingListData;
            IsShowLessMoreVisible = CommonUtils.UserWatchingListData.Count > 9 ? true : false;

            OtherShowWatchlist = CommonUtils.UserWatchingListOtherData.Count > 9 ? OtherShowWatchlistTemp : CommonUtils.UserWatchingListOtherData;
            IsOtherShowLessMoreVisible = CommonUtils.UserWatchingListOtherData.Count > 9 ? true : false;

            // The first grid's height is updated only when it has items, so an empty list keeps
            // its previous height.
            if (YourWatchlistData.Count > 0)
            {
                CollectionViewHeight = Convert.ToDouble(Math.Ceiling(Convert.ToDecimal(YourWatchlistData.Count) / 3) * 160);
            }
            // Shows either the second grid or the add-show prompt, depending on whether the second
            // list has items. For example, 4 items give ceil(4 / 3) * 160 = 320.
            if (OtherShowWatchlist.Count > 0)
            {
                IsAddOtherShowVisible = false;
                IsOtherShowListVisible = true;
                OtherShowCollectionViewHeight = Convert.ToDouble(Math.Ceiling(Convert.ToDecimal(OtherShowWatchlist.Count) / 3) * 160);
            }
            else
            {
                IsAddOtherShowVisible = true;
                IsOtherShowListVisible = false;
            }

            // Both labels start at ShowMoreText, which matches the preview or full list just
            // bound. The toggle handlers rely on this value when they compare labels.
            ShowHideText = AppResource.ShowMoreText;
            OtherShowHideText = AppResource.ShowMoreText;
        }
    }
}

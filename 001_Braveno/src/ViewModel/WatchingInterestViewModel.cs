/*
 * Backs the onboarding screen where the user picks the shows they watch, and turns those picks
 * into a watch-list upload. The constructor and the search commands fill the bound SearchData list
 * from paged or text-filtered show lookups. ShowSelected toggles each row and records picks and
 * un-picks in the shared CommonUtils.SearchedData and DeSelectedWatchingData collections.
 * NextClick compares those collections with TempWtchingListData, optionally signs the user up,
 * uploads the changes and replaces the main page with ShowsPage. Analytics events go through
 * SendDataToAmplitude by numeric code, and the isCommandWork flag keeps Next and Back from running
 * twice at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.Helper;
using Braveno.Models;
using Braveno.Services.AmplitudeServices;
using Braveno.Services.ServicesChat;
using static Braveno.Services.SharedServices;
using Braveno.Utility;
using Braveno.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    public class WatchingInterestViewModel : BaseViewModel
    {

        #region Properities
        /// <summary>
        /// Analytics client for this screen, created in the constructor before the first
        /// SendDataToAmplitude call, which depends on it.
        /// </summary>
        private Amplitude amplitude;
        /// <summary>
        /// Names of shows ticked on this screen, each followed by a comma, for example "A,B,". They
        /// are appended in tick order and never removed, so ticking the same show twice adds its
        /// name twice.
        /// </summary>
        private string showAddedName;
        /// <summary>
        /// Names of shows unticked on this screen, built the same comma-terminated way as
        /// showAddedName.
        /// </summary>
        private string showRemovedName;
        /// <summary>
        /// Re-entry guard shared by NextClick and BackClick. It is cleared on entry and set back to
        /// true when the work finishes or throws, so a second tap during the work is ignored.
        /// </summary>
        public bool isCommandWork;
        public ICommand BackCommand { get; set; }
        public ICommand SearchCommand { get; set; }


        public ICommand PhoneNextCommand { get; set; }
        public ICommand DoneCommand { get; set; }
        public ICommand TrendingShowSelectCommand { get; set; }
        public ICommand ClearAllTextCommand { get; set; }

        /// <summary>
        /// Page index passed to LoadNextPage. Every caller shown here resets it to 0 together with
        /// a fresh SearchData before reloading.
        /// </summary>
        int page1;
        public int Page1
        {
            get { return page1; }
            set
            {
                page1 = value;
                OnPropertyChanged(nameof(Page1));
            }
        }

        /// <summary>
        /// Rows shown in the list. Callers assign a new collection to clear it, and the setter
        /// raises the change so the bound view picks up the new instance.
        /// </summary>
        ObservableCollection<SearchData> searchData;
        public ObservableCollection<SearchData> SearchData
        {
            get { return searchData; }
            set
            {
                searchData = value;
                OnPropertyChanged(nameof(SearchData));
            }
        }

        /// <summary>
        /// Together with IsAllDoneButtonDisable, this drives the Done button's two visual states.
        /// ShowSelected sets the pair to opposite values; the constructor sets only one of them.
        /// </summary>
        private bool isAllDoneButtonEnable;
        public bool IsAllDoneButtonEnable
        {
            get { return isAllDoneButtonEnable; }
            set
            {
                isAllDoneButtonEnable = value;
                OnPropertyChanged(nameof(IsAllDoneButtonEnable));
            }
        }


        private bool isAllDoneButtonDisable;
        public bool IsAllDoneButtonDisable
        {
            get { return isAllDoneButtonDisable; }
            set
            {
                isAllDoneButtonDisable = value;
                OnPropertyChanged(nameof(IsAllDoneButtonDisable));
            }
        }

        double searchTextSize;
        public double SearchTextSize
        {
            get { return searchTextSize; }
            set
            {
                searchTextSize = value;
                OnPropertyChanged(nameof(SearchTextSize));
            }
        }

        bool isSearchLabelVisible;

        public bool IsSearchLabelVisible
        {
            get { return isSearchLabelVisible; }
            set
            {
                isSearchLabelVisible = value;
                OnPropertyChanged(nameof(IsSearchLabelVisible));
            }
        }

        bool isCloseVisible;
        public bool IsCloseVisible
        {
            get { return isCloseVisible; }
            set
            {
                isCloseVisible = value;
                OnPropertyChanged(nameof(IsCloseVisible));
            }
        }

        bool isSearchShowEmptyMessage;
        public bool IsSearchShowEmptyMessage
        {
            get { return isSearchShowEmptyMessage; }
            set
            {
                isSearchShowEmptyMessage = value;
                OnPropertyChanged(nameof(IsSearchShowEmptyMessage));
            }
        }

        bool isShowListVisible;
        public bool IsShowListVisible
        {
            get { return isShowListVisible; }
            set
            {
                isShowListVisible = value;
                OnPropertyChanged(nameof(IsShowListVisible));
            }
        }


        string searchEntryText;

        /// <summary>
        /// Besides storing the text, the setter restyles the search box. For example, "" gives the
        /// empty border color and size 10, while "ab" gives the other color and size 16.
        /// </summary>
        public string SearchEntryText
        {
            get { return searchEntryText; }
            set
            {
                searchEntryText = value;
                SearchBorderColor = string.IsNullOrEmpty(SearchEntryText) ? Color.FromHex("#E9E9E9") : Color.FromHex("#00E4F5");
                SearchTextSize = string.IsNullOrEmpty(SearchEntryText) ? 10 : 16;
                OnPropertyChanged(nameof(SearchEntryText));
            }
        }
        Color searchBorderColor;

        public Color SearchBorderColor
        {
            get { return searchBorderColor; }
            set
            {
                searchBorderColor = value;
                OnPropertyChanged(nameof(SearchBorderColor));
            }
        }

        private int totalEpisode;
        public int TotalEpisode
        {
            get { return totalEpisode; }
            set
            {
                totalEpisode = value;
                OnPropertyChanged(nameof(TotalEpisode));
            }
        }
        #endregion
        #region

        /// <summary>
        /// Runs a text search when there is text, and otherwise falls back to reloading the
        /// unfiltered first page. Any exception is logged and swallowed, so the list keeps whatever
        /// it already held.
        /// </summary>
        async void SearchCommandClick()
        {
            try
            {
                if (!string.IsNullOrEmpty(SearchEntryText) && SearchEntryText != "")
                {
                    IsSearchLabelVisible = true;
                    IsShowListVisible = true;
                    IsSearchShowEmptyMessage = false;
                    IsCloseVisible = true;
                    if (SearchEntryText.Length >= 1)
                    {
                        // The list is cleared before the request, so results from an earlier
                        // search never mix with this one.
                        SearchData = new ObservableCollection<SearchData>();
                        // ConfigureAwait(true) keeps the rest of this method on the UI thread,
                        // since it sets bound properties and adds to the bound collection.
                        var data = await ServiceUtil.GetAllBantrableShows(0, SearchEntryText).ConfigureAwait(true);
                        // Any status other than 200 hides the list and shows the empty-search
                        // message in place of results.
                        if (data.StatusCode == 200)
                        {
                            foreach (var item in data.ShowDataList)
                            {

                                SearchData searchData = new SearchData();
                                searchData.ShowName = item.Show;
                                searchData.ShowId = item.Id;
                                searchData.Platform = item.Platform;
                                searchData.ShowType = item.ShowType;
                                // A row starts ticked when a show with the same name is already in
                                // the shared SearchedData. This keeps earlier picks visible across
                                // searches.
                                if(Utility.CommonUtils.SearchedData.Any(x=>x.ShowName.Equals(item.Show)))
                                {
                                    searchData.CheckBoxImage = "checkboxSky.png";
                                    searchData.ImageHeight = 20;
                                    searchData.ShowTextColor = Color.FromHex("#00E4F5");

                                }
                                else
                                {
                                    searchData.CheckBoxImage = "Unchecked.png";
                                    searchData.ShowTextColor = Color.Black;
                                    searchData.ImageHeight = 14;
                                }

                          
                                // Rows are de-duplicated by show name, so the first result wins
                                // when the response holds two entries with the same name.
                                if (!SearchData.Any(x => x.ShowName.Equals(searchData.ShowName)))
                                {
                                    SearchData.Add(searchData);
                                }




                            }
                        }
                        else
                        {
                            IsSearchShowEmptyMessage = true;

                            IsShowListVisible = false;
                        }
                    }
                    else
                    {
                        SearchData = new ObservableCollection<SearchData>();
                    }
                }
                else
                {
                    // With the box empty, the screen returns to the browse state: the search
                    // label, close button and empty message are hidden, and page 0 is loaded into
                    // a fresh list.
                    IsSearchLabelVisible = false;
                    IsCloseVisible = false;
                    IsSearchShowEmptyMessage = false;
                    IsShowListVisible = true;
                    SearchData = new ObservableCollection<SearchData>();
                    Page1 = 0;
                    await LoadNextPage(Page1);

                }
            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog("SearchCommand", ex);
            }
        }

        // ClearAllTest
        public void ClearAllText()
        {
            // Clears the search box through the SearchEntryText setter, so its border and text
            // size reset too. It then restores the browse state and starts reloading page 0.
            try
            {
                SearchEntryText = string.Empty;
                IsSearchShowEmptyMessage = false;
                IsShowListVisible = true;
                SearchData = new ObservableCollection<SearchData>();
                Page1 = 0;
                IsSearchLabelVisible = false;
                IsCloseVisible = false;
                LoadNextPage(Page1);

            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog("ClearAllText", ex);
            }
        }

        /// <summary>
        /// Finishes onboarding. It sends the selection changes to the server and swaps the main
        /// page for ShowsPage. The next-click analytics event is sent before the guard check, so it
        /// fires on every tap, even ignored ones.
        /// </summary>
        public async Task NextClick()
        {
            try
            {
                SendDataToAmplitude(3, null);
                // Only one run at a time: the guard is cleared here and restored at the end of the
                // try block or in the catch.
                if (isCommandWork)
                {
                    isCommandWork = false;
                    IsBusy = true;
                    // Short pause with the busy indicator showing. The guard is taken before
                    // this delay, so taps during the pause are ignored.
                    await Task.Delay(500).ConfigureAwait(false);
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        ServiceChat.Instance.InitializeSignalR();
                        // The chat hub is started on the main thread, and Connect is awaited only
                        // when the hub's state text matches the disconnected text resource.
                        if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.DisconnectedText)
                        {
                            await ServiceChat.Instance.Connect().ConfigureAwait(false);

                        }

                    }).ConfigureAwait(false);


                    // The request holds only changes against TempWtchingListData. Each picked show
                    // not already in that list becomes an active entry, and each dropped show that
                    // is in that list becomes an inactive entry. For example, if the temp list
                    // holds {1,2}, the picks are {2,3} and show 1 was dropped, the request is 3
                    // active and 1 inactive.
                    WatchingListRequest watchingListRequest = new WatchingListRequest();
                    foreach (var item in Utility.CommonUtils.SearchedData)
                    {
                        // Matching here is by ShowId, whereas the row checks elsewhere match by
                        // ShowName.
                        if (!Utility.CommonUtils.TempWtchingListData.Any(x => x.ShowId==item.ShowId))
                        {
                            UserWatchingList userWatchingList = new UserWatchingList();
                            SearchData userWatchingListInfo = new SearchData();
                            userWatchingList.ShowName = item.ShowName;
                            userWatchingList.ShowId = Convert.ToInt32(item.ShowId);
                            userWatchingList.UserId = Utility.CommonUtils.UserDetails.UserId;
                            userWatchingList.IsActive = true;
                            userWatchingListInfo.ShowId = Convert.ToInt32(item.ShowId);
                            userWatchingListInfo.PosterURL = item.PosterURL;
                            userWatchingListInfo.ShowName = item.ShowName;
                            userWatchingListInfo.Platform = item.Platform;
                            userWatchingListInfo.TvdbId = item.TvdbId;
                            userWatchingListInfo.ShowType = item.ShowType;
                            userWatchingListInfo.TotalSeason = item.TotalSeason;
                            userWatchingListInfo.TotalEpisode = item.TotalEpisode;
                            userWatchingListInfo.PromptCount = item.PromptCount;
                             watchingListRequest.UserWatchingList.Add(userWatchingList);


                        }

                    }
                    // Dropped shows that were never in TempWtchingListData produce no entry, since
                    // the server has nothing to deactivate for them.
                    if (Utility.CommonUtils.DeSelectedWatchingData != null)
                    {
                        foreach (var item in Utility.CommonUtils.DeSelectedWatchingData)
                        {

                            if (Utility.CommonUtils.TempWtchingListData.Any(x => x.ShowId == item.ShowId))
                            {
                                UserWatchingList userWatchingList = new UserWatchingList();
                                userWatchingList.ShowName = item.ShowName;
                                userWatchingList.IsActive = false;
                                userWatchingList.ShowId = Convert.ToInt32(item.ShowId);
                                userWatchingList.UserId = Utility.CommonUtils.UserDetails.UserId;
                                watchingListRequest.UserWatchingList.Add(userWatchingList);

                            }


                        }
                    }
                    // When there are no changes, nothing is uploaded, and the else branch goes
                    // straight to ShowsPage.
                    if (watchingListRequest.UserWatchingList.Count > 0)
                    {
                        SendDataToAmplitude(6, showAddedName);
                        // The temp list is replaced before the upload, so later comparisons start
                        // from empty whether or not the upload succeeds.
                        Utility.CommonUtils.TempWtchingListData = new ObservableCollection<SearchData>();
                        Utility.CommonUtils.HitAPI = true;
                        Preferences.Set(String.Empty, 1);
                        // Get User Details
                        if (!Utility.CommonUtils.IsAlreadyActive)
                        {
                            // For a user who is not yet active, signup is sent first with IsActive
                            // set, and the watch list is uploaded only after signup returns 200.
                            Utility.CommonUtils.UserDetailsForAPI.IsActive = true;
                            // After this ConfigureAwait(false) the method may continue off the UI
                            // thread, which is why the page swap below is marshalled through
                            // MainThread.
                            var response = await ServiceUtil.UserSignUp(Utility.CommonUtils.UserDetailsForAPI).ConfigureAwait(false);
                            if (response.CommonResponseModel.StatusCode == 200)
                            {
                                Utility.CommonUtils.SavePrefrences(AppResource.TokenText, response.Token);
                                Utility.CommonUtils.UserDetails.UserName = Utility.CommonUtils.UserDetailsForAPI.UserName;
                                Utility.CommonUtils.SavePrefrences(AppResource.UserAlreadyLoggedInText, "true");
                                Utility.CommonUtils.SavePrefrences(AppResource.UserIDText, Utility.CommonUtils.UserDetails.UserId.ToString());
                                Utility.CommonUtils.SavePrefrences(AppResource.PhoneNumberText, Utility.CommonUtils.UserDetails.MobileNo);
                                Utility.CommonUtils.SavePrefrences(AppResource.UserNameText, Utility.CommonUtils.UserDetails.UserName);
                                // Stores the first character of the user name, or the default char
                                // if the name is empty.
                                Utility.CommonUtils.InitalName = Utility.CommonUtils.UserDetails.UserName.FirstOrDefault();
                                SendDataToAmplitude(4, null);
                                // Post Watch List Data From Temp List
                                var watchListResponse = await ServiceUtil.UploadWatchingList(watchingListRequest).ConfigureAwait(false);
                                // Navigation happens only on a 200 upload. On any other status the
                                // user stays on this screen, and the guard is still restored
                                // below.
                                if (watchListResponse.StatusCode == 200)
                                {
                                    await MainThread.InvokeOnMainThreadAsync(() =>
                                    {

                                        Application.Current.MainPage = new NavigationPage(new ShowsPage());

                                    }).ConfigureAwait(false);

                                }
                            }
                        }
                        else
                        {
                            // An already-active user gets the watch-list-edited event (code 1)
                            // rather than onboarding-completed, and the upload then proceeds
                            // without signup.
                            SendDataToAmplitude(1, null);
                            // Post Watch List Data From Temp List
                            var watchListResponse = await ServiceUtil.UploadWatchingList(watchingListRequest).ConfigureAwait(false);
                            if (watchListResponse.StatusCode == 200)
                            {
                                await MainThread.InvokeOnMainThreadAsync(() =>
                                {
                                    Application.Current.MainPage = new NavigationPage(new ShowsPage());

                                }).ConfigureAwait(false);

                            }
                        }




                    }
                    // Navigate To Shows Page
                    else
                    {
                      
                        // Even with no changes, HitAPI is set before switching to ShowsPage, the
                        // same as on the upload path.
                        Utility.CommonUtils.HitAPI = true;
                        await MainThread.InvokeOnMainThreadAsync(() =>
                        {
                            Application.Current.MainPage = new NavigationPage(new ShowsPage());
                        }).ConfigureAwait(false);
                    }

                   
                    // Reached on every non-throwing path, whether or not navigation happened. The
                    // Firebase onboarding_completed event below is therefore logged in all those
                    // cases too.
                    isCommandWork = true;
                    Dictionary<string, string> firebaseParams = new Dictionary<string, string>
                        {
                            {"user_name", CommonUtils.UserDetails.UserName},
                            {"location", CommonUtils.UserDetails.Location}
                        };
                    DependencyService.Get<Interfaces.IFirebaseAnalyticsService>()
                           .LogEvent("onboarding_completed", firebaseParams);

                }
            }
            catch (Exception ex)
            {
                // Any failure, including in signup, upload or the hub connect, restores the guard
                // so Next can be tapped again. The error is then logged.
                isCommandWork = true;


                IsBusy = false;
                AppLog.LogManager.Savelog("NextClick", ex);
            }
            finally
            {
                IsBusy = false;
            }

        }
        /// <summary>
        /// Sends one analytics event chosen by eventVal: 1 watch list edited, 2 show picked, 3 Next
        /// tapped, 4 onboarding completed, 5 screen opened, 6 shows-added completed. Codes 1, 2, 4
        /// and 5 rebuild the shared CommonUtils.AmplitudeProperties, while 3 and 6 send whatever it
        /// currently holds. Unknown codes do nothing.
        /// </summary>
        private void SendDataToAmplitude(int eventVal, string showName)
        {
            try
            {
                switch (eventVal)
                {
                    case 1:
                        CommonUtils.AmplitudeProperties = new Dictionary<string, object>
                        {
                            { AppResource.eventsPropertiesText, new Braveno.APIServices.APIModel.RequestModel.Event { DeviceId =
                                Preferences.Get(AppResource.DeviceIdText, string.Empty), UserId = Preferences.Get(AppResource.PhoneNumberText,string.Empty),
                                AppVersion = DependencyService.Get<Interfaces.IAppVersionAndBuild>().GetVersionNumber() } }
                        };
                        CommonUtils.AmplitudeProperties.Add(AppResource.SourceText, AppResource.FromOnboardingWatchingInterestPageText);
                        // The trailing comma is cut from the accumulated names. For example,
                        // "A,B," has length 4, and Substring(0, 3) gives "A,B". An empty
                        // accumulator gives an empty value.
                        CommonUtils.AmplitudeProperties.Add(AppResource.ShowAddedText, string.IsNullOrEmpty(showAddedName) ? string.Empty : showAddedName.Substring(0, showAddedName.Length - 1));
                        if (!string.IsNullOrEmpty(showRemovedName))
                        {
                            // The removed-shows property is added only when something was
                            // unticked, so it is absent from the event otherwise.
                            CommonUtils.AmplitudeProperties.Add(AppResource.ShowRemovedText, showRemovedName.Substring(0, showRemovedName.Length - 1));
                        }
                       
                        amplitude.Track(AppResource.watch_list_editedText, CommonUtils.AmplitudeProperties);

                        break;
                    case 2:
                        // OnBoarding Show Selcted
                        CommonUtils.AmplitudeProperties = new Dictionary<string, object>
                        {
                            { AppResource.eventsPropertiesText, new Braveno.APIServices.APIModel.RequestModel.Event {
                                DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty), UserId = Preferences.Get(AppResource.PhoneNumberText,string.Empty),
                                AppVersion = DependencyService.Get<Interfaces.IAppVersionAndBuild>().GetVersionNumber() }}
                        };
                        CommonUtils.AmplitudeProperties.Add(AppResource.SourceText, AppResource.FromOnboardingText);
                        CommonUtils.AmplitudeProperties.Add(AppResource.ShowTitleText, showName);
                        amplitude.Track(AppResource.bantrable_show_addedText, CommonUtils.AmplitudeProperties);
                        amplitude.Track(AppResource.onboarding_add_bantrable_shows_addedText, CommonUtils.AmplitudeProperties);

                        break;


                    // No properties are rebuilt here, so this event carries whatever the previous
                    // event left in AmplitudeProperties.
                    case 3:
                        amplitude.Track(AppResource.WatchingInterestNextClickText, CommonUtils.AmplitudeProperties);
                        break;
                    // Sent after a successful signup. It reports the profile fields from
                    // UserDetailsForAPI and the ticked names, trimmed the same way as in case 1.
                    case 4:
                        // User OnBoarding Completed
                        CommonUtils.AmplitudeProperties = new Dictionary<string, object>
                        {
                            { AppResource.eventsPropertiesText, new Braveno.APIServices.APIModel.RequestModel.Event {
                                DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty), UserId = Preferences.Get(AppResource.PhoneNumberText,string.Empty),
                                AppVersion = DependencyService.Get<Interfaces.IAppVersionAndBuild>().GetVersionNumber() }}
                        };
                        CommonUtils.AmplitudeProperties.Add(AppResource.SourceText, AppResource.FromOnboardingText);
                        CommonUtils.AmplitudeProperties.Add(AppResource.ShowSelectedText, string.IsNullOrEmpty(showAddedName) ? string.Empty : showAddedName.Substring(0, showAddedName.Length - 1));
                        CommonUtils.AmplitudeProperties.Add(AppResource.ScreenNameText, CommonUtils.UserDetailsForAPI.UserName);
                        CommonUtils.AmplitudeProperties.Add(AppResource.Gender, CommonUtils.UserDetailsForAPI.Gender);
                        CommonUtils.AmplitudeProperties.Add(AppResource.State, CommonUtils.UserDetailsForAPI.Location);
                        CommonUtils.AmplitudeProperties.Add(AppResource.BirthDateText, CommonUtils.UserDetailsForAPI.BirthDate);
                        amplitude.Track(AppResource.onboarding_completedText, CommonUtils.AmplitudeProperties);
                        break;
                    case 5:
                        // Trending Top Shows Page Initilize
                        CommonUtils.AmplitudeProperties = new Dictionary<string, object>
                        {
                            { AppResource.eventsPropertiesText, new Braveno.APIServices.APIModel.RequestModel.Event {
                                DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty), UserId = Preferences.Get(AppResource.PhoneNumberText,string.Empty),
                                AppVersion = DependencyService.Get<Interfaces.IAppVersionAndBuild>().GetVersionNumber() }}
                        };
                        amplitude.Track(AppResource.onboarding_add_bantrable_shows_openedText, CommonUtils.AmplitudeProperties);
                        break;
                    // Sent just after NextClick finds changes to upload, so it reuses the
                    // properties last built by another code.
                    case 6:
                        amplitude.Track(AppResource.onboarding_add_bantrable_shows_completedText, CommonUtils.AmplitudeProperties);
                        break;
                }

            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog("SendDataToAmplitude", ex);
            }
        }
        // Go To Back
        public async Task BackClick()
        {
            // Pops this page under the same guard as NextClick, setting HitAPI first. The guard
            // stays cleared until the pop finishes.
            try
            {
                if (isCommandWork)
                {
                    isCommandWork = false;
                    CommonUtils.HitAPI = true;
                    await Application.Current.MainPage.Navigation.PopAsync().ConfigureAwait(true);
                    isCommandWork = true;
                }
            }
            catch (Exception ex)
            {
                isCommandWork = true;
                AppLog.LogManager.Savelog("BackClick", ex);
            }
        }
        /// <summary>
        /// Each read of this property builds a new Command. The command expects a SearchData row as
        /// its parameter and flips that row between ticked and unticked.
        /// </summary>
        public Command ShowSelected
        {
            get
            {
                return new Command((param) =>
               {
                   try
                   {
                       var selectedItem = param as SearchData;
                       // The row's current image decides the direction: the unchecked image means
                       // tick it, and anything else means untick it.
                       if (selectedItem.CheckBoxImage == AppResource.UncheckedText)
                       {
                           selectedItem.ShowTextColor = Color.FromHex("#15D0ED");
                           selectedItem.CheckBoxImage = AppResource.checkboxSkyText;
                           selectedItem.ImageHeight = 20;
                           ButtonSecondGradient = Color.FromHex("#00E4F5");
                           ButtonFirstGradient = Color.FromHex("#D1F505");
                           SearchData searchData = new SearchData();
                           searchData.ShowName = selectedItem.ShowName;
                           searchData.ShowId = selectedItem.ShowId;
                           searchData.Platform = selectedItem.Platform;
                           searchData.CheckBoxImage = selectedItem.CheckBoxImage;
                           if (selectedItem.ShowType!=null && selectedItem.ShowType.Equals(AppResource.KeepBantrableText))
                           {

                              // The per-show analytics event is sent only for rows whose ShowType
                              // equals the KeepBantrable resource.
                              SendDataToAmplitude(2, selectedItem.ShowName);
                           }
                           showAddedName = showAddedName + selectedItem.ShowName + ",";
                           // Ticking a show cancels any earlier untick of it. If it was never
                           // unticked, FirstOrDefault yields null and the Remove call changes
                           // nothing.
                           if (Utility.CommonUtils.DeSelectedWatchingData != null)
                           {
                               var data = Utility.CommonUtils.DeSelectedWatchingData.Where(x => x.ShowId == selectedItem.ShowId).FirstOrDefault();
                               Utility.CommonUtils.DeSelectedWatchingData.Remove(data);
                           }
                           // The shared selection stores a copy with name, id, platform and image,
                           // added only if no entry with that name exists. Ticking therefore
                           // cannot duplicate a show.
                           if (!Utility.CommonUtils.SearchedData.Any(x => x.ShowName.Equals(selectedItem.ShowName)))
                           {
                               Utility.CommonUtils.SearchedData.Add(searchData);
                               ButtonSecondGradient = Color.FromHex("#00E4F5");
                               ButtonFirstGradient = Color.FromHex("#D1F505");
                               IsAllDoneButtonEnable = true;
                               IsAllDoneButtonDisable = false;
                           }
                           


                       }

                       else
                       {
                           selectedItem.ShowTextColor = Color.Black;
                           selectedItem.CheckBoxImage = AppResource.UncheckedText;
                           selectedItem.ImageHeight = 14;
                           // Unticking removes the selection entry by ShowId and records the row
                           // itself in DeSelectedWatchingData once, which NextClick later turns
                           // into an inactive entry.
                           var data = Utility.CommonUtils.SearchedData.Where(x => x.ShowId == selectedItem.ShowId).FirstOrDefault();
                           Utility.CommonUtils.SearchedData.Remove(data);
                           if (!Utility.CommonUtils.DeSelectedWatchingData.Any(x => x.ShowId == selectedItem.ShowId))
                           {
                               Utility.CommonUtils.DeSelectedWatchingData.Add(selectedItem);
                           }
                           ButtonSecondGradient = Color.FromHex("#00E4F5");
                           ButtonFirstGradient = Color.FromHex("#D1F505");
                           IsAllDoneButtonEnable = true;
                           showRemovedName = showRemovedName + selectedItem.ShowName + ",";
                           // When the last pick is removed, the Done button switches to its
                           // disabled colors and flags. Otherwise it stays enabled, because an
                           // untick is itself a change to save.
                           if (Utility.CommonUtils.SearchedData.Count == 0)
                           {
                               ButtonSecondGradient = Color.FromHex("#e4fcdc");
                               ButtonFirstGradient = Color.FromHex("#d4fcf4");
                               IsAllDoneButtonEnable = false;
                               IsAllDoneButtonDisable = true;

                           }

                       }
                     
                   }
                       catch (Exception ex)
                   {
                       AppLog.LogManager.Savelog("ShowSelected", ex);
                   }



               });

            }
        }
        #endregion
        #region Constructor

        /// <summary>
        /// Sets up analytics, resets this screen's state and commands, and starts loading the first
        /// page.
        /// </summary>
        public WatchingInterestViewModel()
        {
            // The client is built from the stored user's phone number before any event is sent.
            amplitude = new Amplitude(Utility.CommonUtils.UserDetails.PhoneNumber, null);
            showAddedName = string.Empty;
            showRemovedName = string.Empty;
            isCommandWork = true;
            try
            {
                // From Amplitude

                Amplitude.Initialize("YOUR_AMPLITUDE_API_KEY");
                // Sends the screen-opened event (code 5), which also seeds AmplitudeProperties for
                // the code 3 and code 6 events sent later.
                SendDataToAmplitude(5, null);
                SearchTextSize = 10;
                IsBusy = true;
                IsSearchShowEmptyMessage = false;
                IsCloseVisible = false;
                IsSearchLabelVisible = false;
                // DeSelectedWatchingData is reset for each new instance, but SearchedData is not,
                // so picks made before reaching this screen stay ticked.
                CommonUtils.LocalShowDetail = new List<SearchData>();
                SearchData = new ObservableCollection<SearchData>();
                Utility.CommonUtils.DeSelectedWatchingData = new ObservableCollection<SearchData>();
                Page1 = 0;
                // LoadNextPage is started without awaiting it, so the constructor continues and
                // rows appear in SearchData when the response arrives.
                LoadNextPage(Page1);
                ButtonSecondGradient = Color.FromHex("#e4fcdc");
                ButtonFirstGradient = Color.FromHex("#d4fcf4");
                SearchBorderColor = Color.FromHex("#E9E9E9");
                PhoneNextCommand = new Command(async () => await NextClick().ConfigureAwait(true));
                BackCommand = new Command(async () => await BackClick().ConfigureAwait(true));
                ClearAllTextCommand = new Command(() => ClearAllText());
                SearchCommand = new Command(() => SearchCommandClick());
                IsBusy = false;
                // The initial Done button state follows whether any shows are already selected.
                if(Utility.CommonUtils.SearchedData.Count>0)
                {
                    IsAllDoneButtonEnable = true;

                }
                else
                {
                    IsAllDoneButtonDisable = true;
                }

            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog("WatchingInterestViewModel", ex);

            }
        }
        #endregion
        #region ICommand

        /// <summary>
        /// Appends one page of shows to the current SearchData without clearing it. Rows come out
        /// ticked or unticked according to the shared selection, and any exception is logged and
        /// swallowed.
        /// </summary>
        public async Task LoadNextPage(int page1)
        {
            try
            {
                // Unlike the text search in SearchCommandClick, this call passes the page index
                // with the fixed string "0" as the second argument.
                var response = await ServiceUtil.GetAllBantrableShows(page1, "0").ConfigureAwait(true);
                if (response.StatusCode == 200)
                {
                    foreach (var item in response.ShowDataList)
                    {
                        {
                            SearchData searchData = new SearchData();
                            // The ticked state is decided by show name against the shared
                            // SearchedData, matching the check in SearchCommandClick.
                            if (Utility.CommonUtils.SearchedData.Any(x => x.ShowName.Equals(item.Show)))
                            {
                                searchData.ShowName = item.Show;
                                searchData.ShowType = item.ShowType;
                                searchData.ShowId = item.Id;
                                searchData.Platform = item.Platform;
                                searchData.CheckBoxImage = AppResource.checkboxSkyText;
                                searchData.ShowTextColor = Color.FromHex("#00E4F5");
                                searchData.ImageHeight = 20;

                            }
                            else
                            {
                                searchData.ShowName = item.Show;
                                searchData.ShowType = item.ShowType;
                                searchData.ShowId = item.Id;
                                searchData.Platform = item.Platform;
                                searchData.CheckBoxImage = AppResource.UncheckedText;
                                searchData.ShowTextColor = Color.Black;
                                searchData.ImageHeight = 14;

                            }


                            // Rows whose name is already listed are skipped, so reloading a page
                            // over existing rows does not duplicate them.
                            if (!SearchData.Any(x => x.ShowName.Equals(searchData.ShowName)))
                            {
                                SearchData.Add(searchData);
                            }


                        }
                    }
                }

            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog("LoadNextPage", ex);
            }

        }
        #endregion
    }
}

/*
 * Runs the screen for editing the user's watching list. It loads a page of shows into SearchData,
 * filters it by typed text, and lets the user toggle rows through ShowSelected. Toggling updates
 * two shared collections in CommonUtils: SearchedData holds picked shows and
 * DeSelectedWatchingData holds unpicked ones. NextClick compares both against
 * CommonUtils.TempWtchingListData and uploads only the changes, then replaces the main page with
 * the profile page. The isCommandWork flag stops NextClick and BackClick from running twice at
 * once, and analytics events go through the amplitude field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Interfaces;
using Braveno.Models;
using Braveno.Services.AmplitudeServices;
using Braveno.Services.ServicesChat;
using static Braveno.Services.SharedServices;
using Braveno.Utility;
using Braveno.Views.ProfileSection;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Braveno.ViewModel
{

    /// <summary>
    /// we have defined binding properties to load data and make UI work 
    /// </summary>
    public class UpdateWatchingListViewModel : BaseViewModel
    {
        /// <summary>
        /// Field initializers run before the constructor body, so CommonUtils.UserDetails must
        /// already be set when this view model is built. A failure here is outside the
        /// constructor's try/catch and is not logged by it.
        /// </summary>
        Amplitude amplitude = new Amplitude(CommonUtils.UserDetails.PhoneNumber, null);

        /// <summary>
        /// Constructor.
        /// </summary>
        public UpdateWatchingListViewModel()
        {
            try
            {
                Amplitude.Initialize("YOUR_AMPLITUDE_API_KEY");

                // IsAllDoneButtonDisable and IsAllDoneButtonEnable are always set as a pair with
                // opposite values. The Done button starts disabled and only ShowSelected turns it
                // on.
                IsAllDoneButtonDisable = true;
                IsAllDoneButtonEnable = false;
                SearchTextSize = 10;
                IsBusy = true;
                IsCloseVisible = false;
                IsSearchLabelVisible = false;
                // Each new instance clears the deselection list, but SearchedData is left as it
                // is. Shows picked earlier stay in SearchedData and come back pre-checked when
                // pages load.
                CommonUtils.DeSelectedWatchingData = new ObservableCollection<SearchData>();
                SearchData = new ObservableCollection<SearchData>();
                PageNumber = 0;
                // The load is started but not awaited, so the constructor goes on, sets the
                // commands, and clears IsBusy while the request may still be running. Rows are
                // added to SearchData as the response comes back.
                _ = LoadNextPage(PageNumber);
                // These two pale colours are the gradient for the inactive Done button.
                // ShowSelected switches to brighter colours once a change is made and back to
                // these when SearchedData empties.
                ButtonSecondGradient = Color.FromHex("#e4fcdc");
                ButtonFirstGradient = Color.FromHex("#d4fcf4");
                SearchBorderColor = Color.FromHex("#E9E9E9");
                PhoneNextCommand = new Command(async () => await NextClick().ConfigureAwait(true));
                BackCommand = new Command(async () => await BackClick().ConfigureAwait(true));
                ClearAllTextCommand = new Command(() => ClearAllText());
                RequestLabelChange = new Command(() => RequestLabelChangeTextClick());
                SearchCommand = new Command(() => SearchCommandClicked());
                IsBusy = false;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("UpdateWatchingListViewModel", ex);
            }
        }


        #region Command
        /// <summary>
        /// BackCommand decleration
        /// </summary>
        public System.Windows.Input.ICommand BackCommand { get; set; }

        /// <summary>
        /// RequestLabelChange decleration
        /// </summary>
        public System.Windows.Input.ICommand RequestLabelChange { get; set; }

        /// <summary>
        /// SearchCommand decleration
        /// </summary>
        public System.Windows.Input.ICommand SearchCommand { get; set; }

        /// <summary>
        /// PhoneNextCommand decleration
        /// </summary>
        public System.Windows.Input.ICommand PhoneNextCommand { get; set; }

        /// <summary>
        /// DoneCommand decleration
        /// </summary>
        public System.Windows.Input.ICommand DoneCommand { get; set; }

        /// <summary>
        /// ClosePopupCommand decleration
        /// </summary>
        public System.Windows.Input.ICommand ClosePopupCommand { get; set; }

        /// <summary>
        /// TrendingShowSelectCommand decleration
        /// </summary>
        public System.Windows.Input.ICommand TrendingShowSelectCommand { get; set; }

        /// <summary>
        /// ClearAllTextCommand decleration.
        /// </summary>
        public System.Windows.Input.ICommand ClearAllTextCommand { get; set; }
        #endregion

        #region Binding property

        /// <summary>
        /// Gets or sets the PageNumber.
        /// </summary>
        public int PageNumber
        {
            get => pageNumber;
            set
            {
                pageNumber = value;
                OnPropertyChanged("PageNumber");
            }
        }

        /// <summary>
        /// Gets or sets the SearchData.
        /// </summary>
        public ObservableCollection<SearchData> SearchData
        {
            get => searchData;
            set
            {
                searchData = value;
                OnPropertyChanged("SearchData");
            }
        }

        /// <summary>
        /// Gets or sets the IsSearchShowEmptyMessage.
        /// </summary>
        public bool IsSearchShowEmptyMessage
        {
            get => isSearchShowEmptyMessage;
            set
            {
                isSearchShowEmptyMessage = value;
                OnPropertyChanged("IsSearchShowEmptyMessage");
            }
        }

        /// <summary>
        /// Gets or sets the IsRequestLabelVisible.
        /// </summary>
        public bool IsRequestLabelVisible
        {
            get => isRequestLabelVisible;
            set
            {
                isRequestLabelVisible = value;
                OnPropertyChanged("IsRequestLabelVisible");
            }
        }

        /// <summary>
        /// Gets or sets the IsAllDoneButtonEnable.
        /// </summary>
        public bool IsAllDoneButtonEnable
        {
            get => isAllDoneButtonEnable;
            set
            {
                isAllDoneButtonEnable = value;
                OnPropertyChanged("IsAllDoneButtonEnable");
            }
        }

        /// <summary>
        /// Gets or sets the IsAllDoneButtonDisable.
        /// </summary>
        public bool IsAllDoneButtonDisable
        {
            get => isAllDoneButtonDisable; set
            {
                isAllDoneButtonDisable = value;
                OnPropertyChanged("IsAllDoneButtonDisable");
            }
        }

        /// <summary>
        /// Gets or sets the SearchTextSize.
        /// </summary>
        public double SearchTextSize
        {
            get => searchTextSize;
            set
            {
                searchTextSize = value;
                OnPropertyChanged("SearchTextSize");
            }
        }

        /// <summary>
        /// Gets or sets the IsSearchLabelVisible.
        /// </summary>
        public bool IsSearchLabelVisible
        {
            get => isSearchLabelVisible;
            set
            {
                isSearchLabelVisible = value;
                OnPropertyChanged("IsSearchLabelVisible");
            }
        }

        /// <summary>
        /// Gets or sets the IsCloseVisible.
        /// </summary>
        public bool IsCloseVisible
        {
            get => isCloseVisible;
            set
            {
                isCloseVisible = value;
                OnPropertyChanged("IsCloseVisible");
            }
        }

        /// <summary>
        /// Gets or sets the SearchEntryText.
        /// </summary>
        public string SearchEntryText
        {
            get => searchEntryText;
            set
            {
                searchEntryText = value;
                // The entry's look follows its content: empty or null text gives a grey border and
                // size 10, and any text gives the highlight border and size 16. This is why the
                // setter refers to the property rather than the field.
                SearchBorderColor = string.IsNullOrEmpty(SearchEntryText) ? Color.FromHex("#E9E9E9") : Color.FromHex("#00E4F5");
                SearchTextSize = string.IsNullOrEmpty(SearchEntryText) ? 10 : 16;
                OnPropertyChanged("SearchEntryText");
            }
        }

        private Color searchBorderColor;
        /// <summary>
        /// Gets or sets the SearchBorderColor.
        /// </summary>
        public Color SearchBorderColor
        {
            get => searchBorderColor;
            set
            {
                searchBorderColor = value;
                OnPropertyChanged("SearchBorderColor");
            }
        }

        /// <summary>
        /// Gets or sets the TotalEpisode.
        /// </summary>
        public int TotalEpisode
        {
            get => totalEpisode;
            set
            {
                totalEpisode = value;
                OnPropertyChanged("TotalEpisode");
            }
        }
        #endregion
        #region Local variable

        /// <summary>
        ///  Local variable deceleration
        /// </summary>
        string showAddedName = string.Empty;
        string showRemovedName = string.Empty;
        /// <summary>
        /// Shared reentrancy flag for NextClick and BackClick. Each method clears it on entry and
        /// sets it back on success and on exception, so a second tap while one is running does
        /// nothing.
        /// </summary>
        public bool isCommandWork = true;
        int pageNumber;
        ObservableCollection<SearchData> searchData;
        bool isSearchShowEmptyMessage;
        bool isRequestLabelVisible;
        bool isAllDoneButtonEnable;
        bool isAllDoneButtonDisable;
        double searchTextSize;
        bool isSearchLabelVisible;
        bool isCloseVisible;
        string searchEntryText;
        int totalEpisode;

        #endregion

        #region Methods

        /// <summary>
        /// SearchCommand clicked
        /// </summary>
        async void SearchCommandClicked()
        {
            try
            {
                // IsNullOrEmpty already covers the empty-string test, so any non-empty text goes
                // to the search branch. Null or empty text goes to the else branch, which restores
                // the unfiltered list.
                if (!string.IsNullOrEmpty(SearchEntryText) && SearchEntryText != string.Empty)
                {
                    IsSearchLabelVisible = true;
                    IsSearchShowEmptyMessage = false;
                    IsRequestLabelVisible = false;
                    IsCloseVisible = true;
                    if (SearchEntryText.Length < 1)
                    {
                        SearchData = new ObservableCollection<SearchData>();
                    }
                    else
                    {
                        // SearchData is replaced, not cleared, so the bound list gets one change
                        // notification and old rows do not mix with the results.
                        SearchData = new ObservableCollection<SearchData>();
                        // The search uses PageNumber, which this class only ever sets to 0,
                        // together with the typed text. So each search asks for the first page of
                        // matches.
                        var response = await ServiceUtil.GetAllWatchingShows(PageNumber, SearchEntryText).ConfigureAwait(true);
                        if (response.ShowDataList != null)
                        {
                            foreach (var item in response.ShowDataList)
                            {
                                SearchData searchData = new SearchData();
                                searchData.ShowName = item.Show;
                                searchData.ShowId = item.Id;
                                searchData.Platform = item.Platform;
                                searchData.ShowType = item.ShowType;
                                // The checked state matches on ShowName, not ShowId. A show
                                // already picked earlier shows as checked, with a larger checkbox
                                // (height 20) and highlight colour, while unpicked rows use height
                                // 14 and black.
                                if (CommonUtils.SearchedData.Any(x => x.ShowName.Equals(item.Show)))
                                {
                                    searchData.CheckBoxImage = "checkboxSky.png";
                                    searchData.ImageHeight = 20;
                                    searchData.ShowTextColor = Color.FromHex("#00E4F5");
                                    // Rows whose ShowType is KeepBantrable get the bold font flag.
                                    // ShowSelected later uses IsFamilyBold to decide whether to
                                    // send the added-show analytics event.
                                    if (item.ShowType.Equals("KeepBantrable"))
                                    {
                                        searchData.IsFamilyBold = true;
                                    }
                                    else
                                    {
                                        searchData.IsFamilyBold = false;
                                        searchData.IsFamilyRegular = true;
                                    }
                                }
                                else
                                {
                                    searchData.CheckBoxImage = "Unchecked.png";
                                    searchData.ShowTextColor = Color.Black;
                                    searchData.ImageHeight = 14;
                                    if (item.ShowType.Equals("KeepBantrable"))
                                    {
                                        searchData.IsFamilyBold = true;
                                    }
                                    else
                                    {
                                        searchData.IsFamilyBold = false;
                                        searchData.IsFamilyRegular = true;
                                    }
                                }
                                // Duplicate names in one response are dropped. If the service
                                // returns two items named the same, only the first is kept.
                                if (!SearchData.Any(x => x.ShowName.Equals(searchData.ShowName)))
                                {
                                    SearchData.Add(searchData);
                                }
                            }
                        }
                        else
                        {
                            // The empty message only appears when ShowDataList is null. A non-null
                            // empty list leaves the message hidden and the list empty.
                            IsSearchShowEmptyMessage = true;
                            IsRequestLabelVisible = false;
                        }

                        // The search text is saved globally so RequestLabelChangeTextClick can
                        // send it as the show to request. That happens after the user sees an
                        // empty result.
                        CommonUtils.searchText = SearchEntryText;
                    }
                }
                else
                {
                    IsSearchLabelVisible = false;
                    IsSearchShowEmptyMessage = false;
                    IsRequestLabelVisible = false;
                    IsCloseVisible = false;
                    // Clearing the text resets the screen to the same state the constructor sets
                    // up. The list is rebuilt from page 0 with no filter.
                    SearchData = new ObservableCollection<SearchData>();
                    PageNumber = 0;
                    _ = LoadNextPage(PageNumber);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SearchCommandClicked", ex);
            }
        }

        /// <summary>
        /// Clear searched text.
        /// </summary>
        public void ClearAllText()
        {
            try
            {
                // Assigning through the property also resets the border colour and text size
                // through the SearchEntryText setter.
                SearchEntryText = string.Empty;
                IsSearchLabelVisible = false;
                SearchData = new ObservableCollection<SearchData>();
                PageNumber = 0;
                _ = LoadNextPage(PageNumber);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ClearAllText", ex);
            }
        }

        /// <summary>
        /// Request add in your profile.
        /// </summary>
        async void RequestLabelChangeTextClick()
        {
            // The empty-result message is hidden before the request is sent, so the prompt cannot
            // be tapped again while it runs.
            IsSearchShowEmptyMessage = false;
            IsSearchShowEmptyMessage = false;
            try
            {
                AddShowInProfileRequestModel addShowInProfileRequestModel = new AddShowInProfileRequestModel();
                addShowInProfileRequestModel.UserId = CommonUtils.UserDetails.UserId;
                addShowInProfileRequestModel.UserName = CommonUtils.UserDetails.UserName;
                // The name sent is the last text saved by SearchCommandClicked, not the current
                // entry text. If the entry changed without a new search, the older text is
                // requested.
                addShowInProfileRequestModel.ShowName = CommonUtils.searchText;
                var response = await ServiceUtil.UserAddShowInProfile(addShowInProfileRequestModel).ConfigureAwait(false);
                // IsRequestLabelVisible is only set on HTTP 200 and shows that the request went
                // through. Other status codes leave the labels hidden and log nothing.
                if (response.StatusCode == 200)
                {
                    IsRequestLabelVisible = true;
                    IsSearchShowEmptyMessage = false;
                    IsSearchShowEmptyMessage = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("RequestLabelChangeTextClick", ex);
            }
        }

        /// <summary>
        /// NextClick command event call with this method
        /// </summary>
        /// <returns>Nothing</returns>
        public async Task NextClick()
        {
            try
            {
                // This tap event is sent with whatever properties CommonUtils.AmplitudeProperties
                // holds from earlier. It is sent before the isCommandWork check, so repeated taps
                // are tracked too.
                amplitude.Track(AppResource.UpdateWatchingListNextButtonClickText, CommonUtils.AmplitudeProperties);

                if (isCommandWork == true)
                {
                    isCommandWork = false;
                    IsBusy = true;
                    // Because of ConfigureAwait(false), the code after this delay may run off the
                    // UI thread. That is why the chat setup and the later page swap are sent to
                    // the main thread on purpose.
                    await Task.Delay(500).ConfigureAwait(false);
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                   {
                       ServiceChat.Instance.InitializeSignalR();
                       // The hub is reconnected only when its state text matches the resource's
                       // disconnected text. Other states, such as connected or connecting, are
                       // left alone.
                       if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.DisconnectedText)
                           await ServiceChat.Instance.Connect().ConfigureAwait(false);
                   }).ConfigureAwait(false);
                    // The request holds only differences from the saved list. For example, with
                    // TempWtchingListData ids {1,2}, SearchedData {2,3} and DeSelectedWatchingData
                    // {1}, it gets show 3 with IsActive true and show 1 with IsActive false. Show
                    // 2 is left out because it is unchanged.
                    var watchingListRequest = new WatchingListRequest();
                    /// Assign selected item
                    if (CommonUtils.SearchedData.Count > 0)
                    {
                        foreach (var item in CommonUtils.SearchedData)
                        {
                            // A picked show already in the saved list is skipped, so adding it
                            // again sends no duplicate activation.
                            if (!CommonUtils.TempWtchingListData.Any(x => x.ShowId == item.ShowId))
                            {
                                UserWatchingList userWatchingList = new UserWatchingList();
                                userWatchingList.ShowName = item.ShowName;
                                userWatchingList.IsActive = true;
                                // ShowId is converted with Convert.ToInt32. An id that cannot be
                                // converted throws, which sends control to the catch block, and
                                // nothing is uploaded.
                                userWatchingList.ShowId = Convert.ToInt32(item.ShowId);
                                userWatchingList.UserId = CommonUtils.UserDetails.UserId;
                                watchingListRequest.UserWatchingList.Add(userWatchingList);
                            }
                        }
                    }

                    /// Assign de selected item
                    if (CommonUtils.DeSelectedWatchingData != null && CommonUtils.DeSelectedWatchingData.Count > 0)
                    {
                        foreach (var item in CommonUtils.DeSelectedWatchingData)
                        {
                            // A deselection is sent only for shows that were in the saved list. A
                            // show picked and then unpicked in the same session does not produce a
                            // deactivation.
                            if (CommonUtils.TempWtchingListData.Any(x => x.ShowId == item.ShowId))
                            {
                                UserWatchingList userWatchingList = new UserWatchingList();
                                userWatchingList.ShowName = item.ShowName;
                                userWatchingList.IsActive = false;
                                userWatchingList.ShowId = Convert.ToInt32(item.ShowId);
                                userWatchingList.UserId = CommonUtils.UserDetails.UserId;
                                watchingListRequest.UserWatchingList.Add(userWatchingList);
                            }
                        }
                    }
                    // If nothing changed, no upload or navigation happens. The flag is reset and
                    // the user stays on this page.
                    if (watchingListRequest.UserWatchingList.Count > 0)
                    {
                        // The shared properties dictionary is rebuilt from scratch. Device id,
                        // phone-number user id and app version are nested under one key, then the
                        // source is added.
                        CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
                        Dictionary<string, object> eventProperties = new Dictionary<string, object>();

                        Event eventsProperties = new Event
                        {
                            DeviceId = Xamarin.Essentials.Preferences.Get(AppResource.DeviceIdText, string.Empty),
                            UserId = Xamarin.Essentials.Preferences.Get(AppResource.PhoneNumberText, string.Empty),
                            AppVersion = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber()
                        };

                        eventProperties.Add(AppResource.eventsPropertiesText, eventsProperties);
                        CommonUtils.AmplitudeProperties = eventProperties;
                        CommonUtils.AmplitudeProperties.Add(AppResource.SourceText, AppResource.FromProfileText);
                        if (!string.IsNullOrEmpty(showAddedName))
                        {
                            // The name strings are built as "A,B," by ShowSelected, so Substring
                            // drops the final comma to send "A,B". The IsNullOrEmpty check makes
                            // sure Length - 1 is at least 0.
                            CommonUtils.AmplitudeProperties.Add(AppResource.ShowAddedText, showAddedName.Substring(0, showAddedName.Length - 1));
                        }
                        if (!string.IsNullOrEmpty(showRemovedName))
                        {
                            CommonUtils.AmplitudeProperties.Add(AppResource.ShowRemovedText, showRemovedName.Substring(0, showRemovedName.Length - 1));
                        }
                        amplitude.Track(AppResource.watch_list_editedText, CommonUtils.AmplitudeProperties);
                        // The analytics event is tracked before the upload, so it is recorded even
                        // if the upload later fails.
                        var profileResponse = await ServiceUtil.UploadWatchingList(watchingListRequest).ConfigureAwait(false);
                        if (profileResponse.StatusCode == 200)
                        {
                            await MainThread.InvokeOnMainThreadAsync(() =>
                            {
                                // On success the whole navigation stack is replaced by a new
                                // profile page, not popped. So Back does not return to this
                                // screen.
                                Application.Current.MainPage = new NavigationPage(new ProfilePage());
                            }).ConfigureAwait(false);
                        }
                    }
                    isCommandWork = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the flow resets the flag so the button can be used again. The
                // finally block clears IsBusy in every case.
                isCommandWork = true;
                IsBusy = false;
                LogManager.Savelog("NextClick", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// BackClick command event call with this method
        /// </summary>
        /// <returns>Nothing</returns>
        public async Task BackClick()
        {
            try
            {
                // Navigation is popped only when no other NextClick or BackClick is running. If
                // PopAsync throws, the catch resets the flag.
                if (isCommandWork == true)
                {
                    isCommandWork = false;
                    await Application.Current.MainPage.Navigation.PopAsync().ConfigureAwait(true);
                    isCommandWork = true;
                }
            }
            catch (Exception ex)
            {
                isCommandWork = true;
                LogManager.Savelog("BackClick", ex);
            }
        }

        /// <summary>
        /// Show selected.
        /// </summary>
        public Command ShowSelected
        {
            get
            {
                // The getter builds a new Command on every read. The toggle direction is picked by
                // comparing the row's CheckBoxImage with AppResource.UncheckedText, so any other
                // image value is handled as checked.
                return new Command((param) =>
                {
                    try
                    {
                        // The command parameter is expected to be the tapped SearchData row. Any
                        // other type gives null, the next line throws, and the exception is only
                        // logged.
                        var selectedItem = param as SearchData;
                        if (selectedItem.CheckBoxImage == AppResource.UncheckedText)
                        {
                            selectedItem.ShowTextColor = Color.FromHex("#15D0ED");
                            selectedItem.CheckBoxImage = AppResource.checkboxSkyText;
                            selectedItem.ImageHeight = 20;
                            ButtonSecondGradient = Color.FromHex("#00E4F5");
                            ButtonFirstGradient = Color.FromHex("#D1F505");
                            // A copy of the tapped row goes into SearchedData, so later changes to
                            // the list row do not change the stored selection.
                            var searchData = new SearchData();
                            searchData.ShowName = selectedItem.ShowName;
                            searchData.ShowId = selectedItem.ShowId;
                            searchData.ShowType = selectedItem.ShowType;
                            searchData.Platform = selectedItem.Platform;
                            searchData.CheckBoxImage = selectedItem.CheckBoxImage;
                            // The added-show analytics event is sent only for bold rows, meaning
                            // KeepBantrable shows. It replaces CommonUtils.AmplitudeProperties,
                            // which the next NextClick tap event will also send.
                            if(selectedItem.IsFamilyBold == true)
                            {
                                CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
                                Dictionary<string, object> eventProperties = new Dictionary<string, object>();

                                Event eventsProperties = new Event
                                {
                                    DeviceId = Xamarin.Essentials.Preferences.Get(AppResource.DeviceIdText, string.Empty),
                                    UserId = Xamarin.Essentials.Preferences.Get(AppResource.PhoneNumberText, string.Empty),
                                    AppVersion = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber()
                                };

                                eventProperties.Add(AppResource.eventsPropertiesText, eventsProperties);
                                CommonUtils.AmplitudeProperties = eventProperties;
                                CommonUtils.AmplitudeProperties.Add(AppResource.SourceText, AppResource.FromProfileText);
                                CommonUtils.AmplitudeProperties.Add(AppResource.ShowTitleText, selectedItem.ShowName);
                                amplitude.Track(AppResource.bantrable_show_addedText, CommonUtils.AmplitudeProperties);
                            }
                            // Each pick adds the name and a trailing comma. Names are added again
                            // on repeat toggles, so picking a show twice lists it twice.
                            showAddedName += selectedItem.ShowName + ",";
                            
                            if (CommonUtils.DeSelectedWatchingData != null)
                            {
                                // Picking a show undoes an earlier deselection of the same id. If
                                // none exists, FirstOrDefault gives null and removing it has no
                                // effect.
                                SearchData deselectedData = CommonUtils.DeSelectedWatchingData.Where(x => x.ShowId == selectedItem.ShowId).FirstOrDefault();
                                CommonUtils.DeSelectedWatchingData.Remove(deselectedData);
                            }

                            // The add is guarded by name, so the Done button is enabled only when
                            // a new name really enters SearchedData.
                            if (!CommonUtils.SearchedData.Any(x => x.ShowName.Equals(selectedItem.ShowName)))
                            {
                                CommonUtils.SearchedData.Add(searchData);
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
                            // The selection is removed by ShowId here, though it was added by
                            // name. If no entry matches, the collection does not change.
                            SearchData isCheckedData = CommonUtils.SearchedData.Where(x => x.ShowId == selectedItem.ShowId).FirstOrDefault();
                            CommonUtils.SearchedData.Remove(isCheckedData);
                            if(!CommonUtils.DeSelectedWatchingData.Any(x => x.ShowId == selectedItem.ShowId))
                            {
                                // The row itself, not a copy, is stored, and duplicates by id are
                                // prevented. NextClick later keeps only ids in the saved list.
                                CommonUtils.DeSelectedWatchingData.Add(selectedItem);
                            }
                            ButtonSecondGradient = Color.FromHex("#00E4F5");
                            ButtonFirstGradient = Color.FromHex("#D1F505");
                            IsAllDoneButtonEnable = true;
                            IsAllDoneButtonDisable = false;
                            showRemovedName += selectedItem.ShowName + ",";

                            // Once no picks are left the Done button goes back to the disabled
                            // look. This happens even if deselections are still waiting to be
                            // sent, so unpicking every show cannot be saved from this button.
                            if (CommonUtils.SearchedData.Count == 0)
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
                        LogManager.Savelog("ShowSelected", ex);
                    }
                });
            }
        }

        /// <summary>
        /// LoadNextPage this method call for load next page data.
        /// </summary>
        /// <param name="page1">Page number to load.</param>
        /// <returns>Nothing</returns>
        public async Task LoadNextPage(int page1)
        {
            try
            {
                // The string "0" is passed where SearchCommandClicked passes the typed text, so
                // this is the unfiltered list for the given page.
                var response = await ServiceUtil.GetAllWatchingShows(page1, "0").ConfigureAwait(true);
                // Rows are added only on status 200. Any other status leaves SearchData as it is
                // without logging.
                if (response.StatusCode == 200)
                {
                    foreach (var item in response.ShowDataList)
                    {
                        SearchData searchData = new SearchData();
                        // The checked look depends on whether the show's name is already in
                        // CommonUtils.SearchedData. The style choices match SearchCommandClicked,
                        // but here the type check uses AppResource.KeepBantrableText and the
                        // checkbox image comes from resources.
                        if (CommonUtils.SearchedData.Any(x => x.ShowName.Equals(item.Show)))
                        {
                            searchData.ShowName = item.Show;
                            searchData.ShowId = item.Id;
                            searchData.ShowType = item.ShowType;
                            searchData.Platform = item.Platform;
                            searchData.CheckBoxImage = AppResource.checkboxSkyText;
                            searchData.ShowTextColor = Color.FromHex("#00E4F5");
                            searchData.ImageHeight = 20;
                            if (item.ShowType.Equals(AppResource.KeepBantrableText))
                            {
                                searchData.IsFamilyBold = true;
                            }
                            else
                            {
                                searchData.IsFamilyBold = false;
                                searchData.IsFamilyRegular = true;
                            }
                        }
                        else
                        {
                            searchData.ShowName = item.Show;
                            searchData.ShowId = item.Id;
                            searchData.ShowType = item.ShowType;
                            searchData.Platform = item.Platform;
                            searchData.CheckBoxImage = AppResource.UncheckedText;
                            searchData.ShowTextColor = Color.Black;
                            searchData.ImageHeight = 14;
                            if (item.ShowType.Equals(AppResource.KeepBantrableText))
                            {
                                searchData.IsFamilyBold = true;
                            }
                            else
                            {
                                searchData.IsFamilyBold = false;
                                searchData.IsFamilyRegular = true;
                            }
                        }
                        // New rows are added to the current collection, not a new one. Loading
                        // another page adds to the list, and names already shown are skipped, so
                        // callers replace SearchData first when they want a fresh list.
                        if (!SearchData.Any(x => x.ShowName.Equals(searchData.ShowName)))
                        {
                            SearchData.Add(searchData);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("LoadNextPage" ,ex);
            }
        }
        #endregion
    }
}

/*
 * Backs the page that shows another user's profile, where that user's id is read from the shared
 * CommonUtils.OtherUserId rather than passed in. Construction starts two fire-and-forget loads,
 * the other user's watchlist and a top-five genre bar graph, and then wires the commands.
 * GetUserProfileData fills the details and the friend status, and it stores the user's name that
 * the add-friend and report actions later send to the server and to analytics. Popups are driven
 * by three visibility flags and a pair of friend/add-friend label flags, and every place that sets
 * the pair sets them to opposite values.
 */
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.AppLog;
using Braveno.Constants;
using Braveno.Helper;
using Braveno.Interfaces;
using Braveno.Models;
using Braveno.Services.AmplitudeServices;
using static Braveno.Services.MessageAndProfileServices;
using static Braveno.Services.SharedServices;
using Braveno.Utility;
using Braveno.Views;
using Microcharts;
using Newtonsoft.Json;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    /// <summary>
    /// OtherUserProfilePageViewModel
    /// </summary>
    public class OtherUserProfilePageViewModel : BaseViewModel
    {
        /// <summary>
        /// EditWatchListCommand
        /// </summary>
        public ICommand EditWatchListCommand { get; set; }
        /// <summary>
        /// ReportUserCommand
        /// </summary>
        public ICommand ReportUserCommand { get; set; }
        /// <summary>
        /// UserReportPOPUPCommand
        /// </summary>
        public ICommand UserReportPOPUPCommand { get; set; }
        /// <summary>
        /// AddFriendInOtherUserCommand
        /// </summary>
        public ICommand AddFriendInOtherUserCommand { get; set; }
        /// <summary>
        /// AddFriendReportCmmand
        /// </summary>
        public ICommand AddFriendReportCmmand { get; set; }
        /// <summary>
        /// ClosePopupCommand
        /// </summary>
        public ICommand ClosePopupCommand { get; set; }
        /// <summary>
        /// BackCommand
        /// </summary>
        public ICommand BackCommand { get; set; }
        /// <summary>
        /// RemoveFriendCommand
        /// </summary>
        public ICommand RemoveFriendCommand { get; set; }
        /// <summary>
        /// for locationText case
        /// </summary>
        private string locationText;

        /// <summary>
        /// get Set for locationTExt
        /// </summary>
        public string LocationText
        {
            get
            {
                return this.locationText;
            }

            // Setters in this class store the value and notify with no equality check, so
            // assigning the same value still raises PropertyChanged for the bindings.
            set
            {
                // LocationText is the label shown before Location ("State: " or "Country: ").
                // GetUserProfileData sets both together so the label matches the value.
                this.locationText = value;
                this.OnPropertyChanged("LocationText");
            }
        }
        /// <summary>
        /// for inital case
        /// </summary>
        private string initalName;

        /// <summary>
        /// get Set for InitialName
        /// </summary>
        public string InitialName
        {
            get
            {
                return this.initalName;
            }

            set
            {
                // GetUserProfileData fills this with a one-character string built from the first
                // character of the user name.
                this.initalName = value;
                this.OnPropertyChanged("InitialName");
            }
        }
        /// <summary>
        /// for screenName case
        /// </summary>
        private string screenName;
        /// <summary>
        /// set and get for ScreenName
        /// </summary>
        public string ScreenName
        {
            get
            {
                return this.screenName;
            }

            set
            {
                this.screenName = value;
                this.OnPropertyChanged("ScreenName");
            }
        }
        /// <summary>
        /// for location case
        /// </summary>
        private string location;
        /// <summary>
        /// get set for location
        /// </summary>
        public string Location
        {
            get
            {
                return this.location;
            }

            set
            {
                // Holds either a US state or a country name, depending on the profile's country.
                // See GetUserProfileData for the rule.
                this.location = value;
                this.OnPropertyChanged("Location");
            }
        }
        /// <summary>
        /// for gender case
        /// </summary>
        private string gender;
        /// <summary>
        /// get set for gender
        /// </summary>
        public string Gender
        {
            get
            {
                return this.gender;
            }

            set
            {
                this.gender = value;
                this.OnPropertyChanged("Gender");
            }
        }
        /// <summary>
        /// for sign case
        /// </summary>
        private string sign;
        /// <summary>
        /// get set for sign
        /// </summary>
        public string Sign
        {
            get
            {
                return this.sign;
            }

            set
            {
                this.sign = value;
                this.OnPropertyChanged("Sign");
            }
        }
        /// <summary>
        /// for age case
        /// </summary>
        private int age;
        /// <summary>
        /// get set for age
        /// </summary>
        public int Age
        {
            get
            {
                return this.age;
            }

            set
            {
                // Age feeds AvarageAge through CommonUtils.GetAgeGroup, but only inside
                // GetUserProfileData. Setting Age anywhere else leaves the group text unchanged.
                this.age = value;
                this.OnPropertyChanged("Age");
            }
        }
        /// <summary>
        /// for button visiable
        /// </summary>
        private bool isReportMenuVisible;
        /// <summary>
        /// for button visiable
        /// </summary>
        public bool IsReportMenuVisible
        {
            get
            {
                return this.isReportMenuVisible;
            }

            set
            {
                // AddFriendReportCmmandClick shows this when the user is not yet a friend.
                // Closing, opening the report frame, or a successful report hides it.
                this.isReportMenuVisible = value;
                this.OnPropertyChanged("IsReportMenuVisible");
            }
        }
        /// <summary>
        /// for button visiable
        /// </summary>
        private bool isReportUserFrameVisible;
        /// <summary>
        ///for button visiable
        /// </summary>
        public bool IsReportUserFrameVisible
        {
            get
            {
                return this.isReportUserFrameVisible;
            }

            set
            {
                // The report frame is opened by UserReportPOPUPCommandClick, which hides both
                // menus at the same moment.
                this.isReportUserFrameVisible = value;
                this.OnPropertyChanged("IsReportUserFrameVisible");
            }
        }
        /// <summary>
        /// for button visiable
        /// </summary>
        private bool isAddFriendLabelVisible;
        /// <summary>
        /// for button visible
        /// </summary>
        public bool IsAddFriendLabelVisible
        {
            get
            {
                return this.isAddFriendLabelVisible;
            }

            set
            {
                // Starts true in the constructor and is always set to the opposite of
                // IsFriendLabelVisible.
                this.isAddFriendLabelVisible = value;
                this.OnPropertyChanged("IsAddFriendLabelVisible");
            }
        }
        /// <summary>
        /// for button visiable
        /// </summary>
        private bool isFriendLabelVisible;
        /// <summary>
        /// for visiable
        /// </summary>
        public bool IsFriendLabelVisible
        {
            get
            {
                return this.isFriendLabelVisible;
            }

            set
            {
                // True once the server confirms a friendship, either from CheckFriendOrNot or from
                // a successful add; a successful removal sets it false again.
                this.isFriendLabelVisible = value;
                this.OnPropertyChanged("IsFriendLabelVisible");
            }
        }
        /// <summary>
        /// for visiable
        /// </summary>
        private bool isRemoveFriendMenuVisible;
        /// <summary>
        /// for visiable
        /// </summary>
        public bool IsRemoveFriendMenuVisible
        {
            get
            {
                return this.isRemoveFriendMenuVisible;
            }

            set
            {
                // AddFriendReportCmmandClick shows this only when the add-friend label is hidden,
                // that is, when the users are already friends.
                this.isRemoveFriendMenuVisible = value;
                this.OnPropertyChanged("IsRemoveFriendMenuVisible");
            }
        }
        /// <summary>
        /// Holds the age-group text returned by CommonUtils.GetAgeGroup, not a computed average.
        /// </summary>
        private string avarageAge;
        /// <summary>
        /// for showing avarage age
        /// </summary>
        public string AvarageAge
        {
            get
            {
                return this.avarageAge;
            }

            set
            {
                this.avarageAge = value;
                this.OnPropertyChanged("AvarageAge");
            }
        }
        /// <summary>
        /// Statelist
        /// </summary>
        private ObservableCollection<StateData> statesList;
        /// <summary>
        /// Set and Get for a statesList
        /// </summary>
        public ObservableCollection<StateData> StatesList
        {
            get
            {
                return this.statesList;
            }

            set
            {
                this.statesList = value;
                this.OnPropertyChanged("StatesList");
            }
        }
        /// <summary>
        /// Set And Get For a collectionViewHeight
        /// </summary>

        private double collectionViewHeight;
        /// <summary>
        /// Set And Get For a collectionViewHeight
        /// </summary>
        public double CollectionViewHeight
        {
            get
            {
                return this.collectionViewHeight;
            }

            set
            {
                // DisplayGraph sets this to 45 per bar row, or to 45 when no graph data arrives.
                this.collectionViewHeight = value;
                this.OnPropertyChanged("CollectionViewHeight");
            }
        }
        /// <summary>
        /// Genderlist
        /// </summary> 
        private ObservableCollection<StateData> genderList;
        /// <summary>
        /// Set and Get for a gender
        /// </summary>  
        public ObservableCollection<StateData> GenderList
        {
            get
            {
                return this.genderList;
            }

            set
            {
                this.genderList = value;
                this.OnPropertyChanged("GenderList");
            }
        }
        /// <summary>
        /// for YourWatchlistData case
        /// </summary>
        private ObservableCollection<SearchData> yourWatchlistData;
        /// <summary>
        /// Set & GET For YourWatchlistData
        /// </summary>
        public ObservableCollection<SearchData> YourWatchlistData
        {
            get
            {
                return this.yourWatchlistData;
            }
            set
            {
                // GetYourWatchlist replaces this with a fresh collection on each call and then
                // adds items one at a time, so bound views see every addition.
                this.yourWatchlistData = value;
                this.OnPropertyChanged("YourWatchlistData");
            }
        }
        /// <summary>
        /// for check pickerUser
        /// </summary>
        private bool isPickerUsed;
        /// <summary>
        /// DisplayGraph builds the bars in a local list and assigns the whole list here at once,
        /// instead of changing a bound collection item by item.
        /// </summary>
        private ObservableCollection<ProfileGraphModel> profileGraphList;
        /// <summary>
        /// Set and Get for a profileGraphList
        /// </summary>
        public ObservableCollection<ProfileGraphModel> ProfileGraphList
        {
            get
            {
                return this.profileGraphList;
            }
            set
            {
                this.profileGraphList = value;
                this.OnPropertyChanged("ProfileGraphList");
            }
        }
        private List<ChartEntry> profileGraphList1;
        /// <summary>
        /// Set and get for profileGraphList1
        /// </summary>
        public List<ChartEntry> ProfileGraphList1
        {
            get
            {
                return this.profileGraphList1;
            }
            set
            {
                this.profileGraphList1 = value;
                this.OnPropertyChanged("ProfileGraphList1");
            }
        }
        /// <summary>
        /// analytics tracker
        /// </summary>
        private Amplitude amplitude = new Amplitude(CommonUtils.UserDetails.PhoneNumber, null);
        /// <summary>
        /// for single tap
        /// </summary>
        public bool isCommandWork = true;
        /// <summary>
        /// Initialize an instance of the <see cref="OtherUserProfilePageViewModel" /> class.
        /// </summary>
        public OtherUserProfilePageViewModel()
        {
            // The amplitude field initializer runs before this body and outside the try, so
            // CommonUtils.UserDetails must already be set or construction throws. GetYourWatchlist
            // and DisplayGraph are async void: each runs until its first await and then returns.
            // The finally block therefore clears IsBusy while both loads may still be pending, and
            // each load sets and clears IsBusy on its own.
            try
            {
                this.IsBusy = true;
                // Analytics is initialized here, before any command that calls amplitude.Track can
                // run.
                Amplitude.Initialize("YOUR_AMPLITUDE_API_KEY");
                GetYourWatchlist();
                DisplayGraph();
                // The add-friend label is shown by default until GetUserProfileData checks the
                // real friendship state.
                this.IsAddFriendLabelVisible = true;
                this.IsFriendLabelVisible = false;
                this.AddFriendInOtherUserCommand = new Command(() => { AddFriendInOtherUserCommandClick(); });
                this.AddFriendReportCmmand = new Command(() => { AddFriendReportCmmandClick(); });
                this.ClosePopupCommand = new Command(() => { ClosePopupCommandClick(); });
                this.ReportUserCommand = new Command(() => { ReportUserCommandClick(); });
                this.UserReportPOPUPCommand = new Command(() => { UserReportPOPUPCommandClick(); });
                this.RemoveFriendCommand = new Command(() => { RemoveFriendCommandClick(); });
                // BackClick catches its own exceptions, so awaiting it here only keeps the
                // navigation inside the command's async lambda.
                this.BackCommand = new Command(async () => { await BackClick().ConfigureAwait(true); });
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ProfileViewModel", ex);
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Back Button Event
        /// </summary>
        /// <returns>Return value</returns>
        public async Task BackClick()
        {
            try
            {
                // isCommandWork guards against double taps: a second tap while navigation is being
                // awaited is ignored. It is reset after navigation and also in the catch, so a
                // failure cannot leave the back button dead.
                if (isCommandWork == true)
                {
                    isCommandWork = false;
                    // Branch order matters here. The notification-page case needs both flags true,
                    // and the next branch needs the page flag false, so the two cases never
                    // overlap. Both notification branches replace MainPage with a new
                    // NavigationPage, which discards the current navigation stack.
                    if (CommonUtils.IsNotificationClickFromNotificationPage == true && CommonUtils.IsNotificationClick == true)
                    {
                        // Stores 1 under FriendPageActiveChat and clears both notification flags,
                        // so a later back press does not take this route again.
                        Preferences.Set(ApiConstants.FriendPageActiveChat, 1);
                        CommonUtils.IsNotificationClick = false;
                        CommonUtils.IsNotificationClickFromNotificationPage = false;
                        App.Current.MainPage = new NavigationPage(new NotificationPage());
                    }
                    else if (CommonUtils.IsNotificationClick == true && CommonUtils.IsNotificationClickFromNotificationPage == false)
                    {
                        // Stores 3 under FriendPageActiveChat. Only IsNotificationClick needs
                        // clearing here, because this branch requires the page flag to be false
                        // already.
                        Preferences.Set(ApiConstants.FriendPageActiveChat, 3);
                        CommonUtils.IsNotificationClick = false;
                        App.Current.MainPage = new NavigationPage(new FriendPage());
                    }
                    else if (CommonUtils.IsCommentPage == true)
                    {
                        // This page was reached from the comment page as a modal, so it is closed
                        // with PopModalAsync. The shared HitAPI flag is raised first.
                        CommonUtils.HitAPI = true;
                        await App.Current.MainPage.Navigation.PopModalAsync().ConfigureAwait(true);
                    }
                    else
                    {

                        // Default path: raise HitAPI and pop this page off the normal navigation
                        // stack.
                        CommonUtils.HitAPI = true;
                        await App.Current.MainPage.Navigation.PopAsync().ConfigureAwait(true);
                    }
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
        /// Get the other user's watchlist
        /// </summary>
        public async void GetYourWatchlist()
        {
            // Loads only page 1 of the other user's watchlist and maps each entry into a
            // SearchData item.
            try
            {
                this.IsBusy = true;
                this.YourWatchlistData = new ObservableCollection<SearchData>();
                GetWatchingListResponse response = await ServiceUtil.GetWatchingList(1, CommonUtils.OtherUserId).ConfigureAwait(true);
                // A null response, null Data, or an empty list leaves YourWatchlistData as the
                // empty collection created just above, with no error.
                if (response != null && response.Data != null && response.Data.Count != 0)
                {
                    // Sorts the response list in place by show name using string.Compare, which is
                    // culture-sensitive and places a null name before any non-null one.
                    response.Data.Sort((x, y) => string.Compare(x.Show, y.Show));
                    foreach (var list in response.Data)
                    {
                        var watchingListModel = new SearchData();
                        watchingListModel.ShowName = list.Show;
                        watchingListModel.ShowId = list.ShowId;
                        watchingListModel.PosterURL = list.PosterPath;
                        watchingListModel.Platform = list.Platform;
                        watchingListModel.TvdbId = list.Tvdbid;
                        watchingListModel.ShowType = list.ShowType;
                        watchingListModel.PromptCount = list.PromptCount;
                        // Removes duplicates by TvdbId, checked only against this page's list.
                        // With two entries sharing a TvdbId, the first one in sorted order is
                        // kept. The shared CommonUtils.SearchedData and TempWtchingListData lists
                        // get each kept item appended, and this method never clears them, so they
                        // grow across calls.
                        if (!YourWatchlistData.Where(x => x.TvdbId == watchingListModel.TvdbId).Any())
                        {
                            this.YourWatchlistData.Add(watchingListModel);
                            CommonUtils.SearchedData.Add(watchingListModel);
                            CommonUtils.TempWtchingListData.Add(watchingListModel);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("GetYourWatchlist", ex);
            }
            finally
            {
                this.IsBusy = false;
            }
        }
        /// <summary>
        /// Remove Friend Command Click
        /// </summary>
        public async void RemoveFriendCommandClick()
        {
            // Asks the server to end the friendship between the signed-in user and
            // CommonUtils.OtherUserId.
            try
            {
                this.IsBusy = true;
                var responseModel = await MessageAndProfileServiceUtil.RemoveFriends(CommonUtils.UserDetails.UserId, CommonUtils.OtherUserId).ConfigureAwait(false);
                // Any status other than 200 leaves the labels and menus unchanged. A null response
                // throws into the catch and is only logged.
                if (responseModel.StatusCode == 200)
                {
                    IsFriendLabelVisible = false;
                    IsAddFriendLabelVisible = true;
                    // Replaces the shared friend search results with an empty collection,
                    // discarding any earlier search.
                    CommonUtils.FriendSearchedData = new ObservableCollection<FriendListModel>();
                    IsRemoveFriendMenuVisible = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("RemoveFriendCommandClick", ex);
            }
            finally
            {
                this.IsBusy = false;
            }
        }
        /// <summary>
        /// Get User Profile Data 
        /// </summary>
        public async void GetUserProfileData()
        {
            // Loads the other user's profile. A status other than 200 leaves every field
            // unchanged.
            try
            {
                this.IsBusy = true;
                var responseModel = await ServiceUtil.GetUserProfileData(CommonUtils.OtherUserId).ConfigureAwait(false);
                if (responseModel.StatusCode == 200)
                {
                    // Worked cases: Country "United States of America" with Location "Ohio" gives
                    // "Ohio" and the label "State: "; Country "Canada" gives "Canada" and
                    // "Country: "; a null Country gives "Not Selected" and "Country: ". Contains
                    // is an ordinal, case-sensitive match.
                    this.Location = responseModel.UserDetails.Country == null ? "Not Selected" : responseModel.UserDetails.Country.Contains("United States") ? responseModel.UserDetails.Location : responseModel.UserDetails.Country;
                    this.LocationText = responseModel.UserDetails.Country == null ? "Country: " : responseModel.UserDetails.Country.Contains("United States") ? "State: " : "Country: ";
                    this.Gender = responseModel.UserDetails.Gender;
                    // FirstOrDefault returns '\0' for an empty name. A null name throws into the
                    // catch, which leaves every field after this line unset.
                    this.InitialName = responseModel.UserDetails.UserName.FirstOrDefault().ToString();
                    this.ScreenName = responseModel.UserDetails.UserName;
                    // The add-friend and report actions read this shared name, so they send a
                    // correct name only after this method has run for the current user.
                    CommonUtils.OtherUserName = responseModel.UserDetails.UserName;
                    this.Sign = responseModel.UserDetails.Horoscope;
                    this.Age = responseModel.UserDetails.Age;
                    // AvarageAge is assigned twice, so bindings get two change notifications:
                    // first empty, then the group from GetAgeGroup(Age).
                    AvarageAge = string.Empty;
                    AvarageAge = CommonUtils.GetAgeGroup(Age);
                    isPickerUsed = false;
                    // Checks friendship only after the profile returns 200. The boolean result
                    // sets the two labels to opposite values.
                    var checkFriend = await MessageAndProfileServiceUtil.CheckFriendOrNot(CommonUtils.UserDetails.UserId, CommonUtils.OtherUserId).ConfigureAwait(false);
                    this.IsFriendLabelVisible = checkFriend ? true : false;
                    this.IsAddFriendLabelVisible = checkFriend ? false : true;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("GetUserProfileData", ex);
            }
            finally
            {
                this.IsBusy = false;
            }
        }
        /// <summary>
        /// Close Popup Command Click
        /// </summary>
        public void ClosePopupCommandClick()
        {
            // Hides all three popups. The friend and add-friend labels are left as they are.
            try
            {
                IsReportMenuVisible = false;
                IsRemoveFriendMenuVisible = false;
                IsReportUserFrameVisible = false;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ClosePopupCommandClick", ex);
            }
        }
        /// <summary>
        /// Display Graph
        /// </summary>
        public async void DisplayGraph()
        {
            try
            {
                IsBusy = true;
                // Fetches the other user's genre percentages. A null response or a status other
                // than 200 goes to the else branch.
                var responseModel = await MessageAndProfileServiceUtil.GetGenrePercentage(CommonUtils.OtherUserId).ConfigureAwait(true);
                if (responseModel != null && responseModel.StatusCode == 200)
                {
                    var graphList = new ObservableCollection<ProfileGraphModel>();
                    var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                    // Converts the screen width from pixels to device-independent units, for
                    // example 1080 px at density 2.7 gives 400.
                    double deviceWidth = mainDisplayInfo.Width / mainDisplayInfo.Density;
                    int count = 0;
                    double percentage = 0;
                    // distance is one percent of the screen width, so 4 for a width of 400.
                    // MarginBottom is a fixed 130 trimmed from the bar widths.
                    double distance = deviceWidth / 100;
                    double MarginBottom = 130;
                    // Takes at most the five largest percentages, in descending order, so count
                    // runs from 1 to 5 and every value hits a case of the switch. A null Data
                    // throws into the catch, and CollectionViewHeight is then left unchanged.
                    foreach (var responseData in responseModel.Data.OrderByDescending(x => x.GenrePercentage).Take(5))
                    {
                        count++;
                        var genereModel = new ProfileGraphModel();
                        genereModel.ShowType = responseData.Genre;
                        switch (count)
                        {
                            case 1:
                                {
                                    // percentage is computed only for the first, largest genre as
                                    // 100 / top, and it is kept for the later bars. Scaled by it,
                                    // the top genre always becomes 100 and every other genre
                                    // becomes its share of the top one.
                                    percentage = 100d / responseData.GenrePercentage;
                                    double multiply = responseData.GenrePercentage * percentage;
                                    // The top bar is always the full width minus 130, for example
                                    // 4 × 100 − 130 = 270.
                                    genereModel.FrameWidth = distance * multiply;
                                    genereModel.FrameWidth -= MarginBottom;
                                    genereModel.FrameGradientSecondColor = Color.FromHex("#FF4242");
                                    genereModel.FrameGradientFirstColor = Color.FromHex("#F5E905");
                                }
                                break;
                            case 2:
                                // With share = value × percentage, this works out to (width − 130)
                                // × share / 100. Example: width 400, top 40, this 20 gives
                                // percentage 2.5 and share 50, so 4 × 50 − 130 / (100 / 50) = 200
                                // − 65 = 135, half of the top bar's 270.
                                genereModel.FrameWidth =  distance * (responseData.GenrePercentage * percentage);
                                genereModel.FrameWidth -= (MarginBottom) / (100 / (responseData.GenrePercentage  * percentage));
                                // Each rank gets its own second gradient color, while the first
                                // color is the same for every bar.
                                genereModel.FrameGradientSecondColor = Color.FromHex("#FF7700");
                                genereModel.FrameGradientFirstColor = Color.FromHex("#F5E905");
                                break;
                            case 3:
                                genereModel.FrameWidth = distance * (responseData.GenrePercentage * percentage);
                                genereModel.FrameWidth -= (MarginBottom) / (100 / (responseData.GenrePercentage  * percentage));
                                genereModel.FrameGradientSecondColor = Color.FromHex("#56EB91");
                                genereModel.FrameGradientFirstColor = Color.FromHex("#F5E905");
                                break;
                            case 4:
                                genereModel.FrameWidth = distance * (responseData.GenrePercentage * percentage);
                                genereModel.FrameWidth -= (MarginBottom) / (100 / (responseData.GenrePercentage * percentage));
                                genereModel.FrameGradientSecondColor = Color.FromHex("#15D0ED");
                                genereModel.FrameGradientFirstColor = Color.FromHex("#F5E905");
                                break;
                            case 5:
                                genereModel.FrameWidth = distance * (responseData.GenrePercentage * percentage);
                                genereModel.FrameWidth -= (MarginBottom) / (100 / (responseData.GenrePercentage  * percentage));
                                genereModel.FrameGradientSecondColor = Color.FromHex("#C342FF");
                                genereModel.FrameGradientFirstColor = Color.FromHex("#F5E905");
                                break;
                        }
                        // The label shows the raw server value followed by "%". Percentage below
                        // truncates toward zero, so 37.9 becomes 37.
                        genereModel.ShowPercentage = responseData.GenrePercentage.ToString() + "%";
                       
                        genereModel.Percentage = (int)responseData.GenrePercentage;
                        // Every bar gets the same values: 30 on TopRight and BottomRIght, 0 on the
                        // left side.
                        genereModel.TopRight = 30;
                        genereModel.TopLeft = 0;
                        genereModel.BottomLeft =0;
                        genereModel.BottomRIght = 30;
                        graphList.Add(genereModel);
                    }
                    count = 0;
                    // The page gets the list once it is full: it lays the list out on the main
                    // thread while this runs off it.
                    ProfileGraphList = graphList;
                    // The height is 45 per bar row, so five bars give 225.
                    CollectionViewHeight = ProfileGraphList.Count * 45;
                }
                else
                {
                    // When no usable response arrives, the height falls back to a single row and
                    // any earlier ProfileGraphList stays in place.
                    CollectionViewHeight = 45;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("DisplayGraph", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Add Friend In Other User Command CLick
        /// </summary>
        public async void AddFriendInOtherUserCommandClick()
        {
            try
            {
                this.IsBusy = true;
                // AmplitudeProperties is replaced twice: first with an empty dictionary, then with
                // valuePairs. The shared dictionary ends up holding the event properties plus the
                // adder's and the added user's names.
                CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
                Dictionary<string, object> valuePairs = new Dictionary<string, object>();
                Event eventsProperties = new Event();
                // Device id and phone number are read from Preferences, and each is an empty
                // string if it was never stored.
                eventsProperties.DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty);
                eventsProperties.UserId = Preferences.Get(AppResource.PhoneNumberText, string.Empty);
                // The version number comes from the platform implementation of IAppVersionAndBuild
                // registered with DependencyService.
                var versionNumber = DependencyService.Get<IAppVersionAndBuild>();
                eventsProperties.AppVersion = versionNumber.GetVersionNumber();
                valuePairs.Add(AppResource.eventsPropertiesText, eventsProperties);
                CommonUtils.AmplitudeProperties = valuePairs;
                CommonUtils.AmplitudeProperties.Add(AppResource.Friend_Added_ByText, CommonUtils.UserDetails.UserName);
                CommonUtils.AmplitudeProperties.Add(AppResource.Friend_AddedText, CommonUtils.OtherUserName);
                // The event is tracked before the request is sent, so it is recorded whatever the
                // server answers.
                amplitude.Track(AppResource.Add_FriendText, CommonUtils.AmplitudeProperties);
                AddFriendRequest addFriendRequest = new AddFriendRequest();
                addFriendRequest.RequestUserId = CommonUtils.UserDetails.UserId;
                addFriendRequest.RequestUserName = CommonUtils.UserDetails.UserName;
                addFriendRequest.ReceivedUserName = CommonUtils.OtherUserName;
                addFriendRequest.ReceivedUserId = CommonUtils.OtherUserId;
                // The request carries both users' ids and names. The received name is
                // CommonUtils.OtherUserName, which GetUserProfileData fills.
                var responseModel = await MessageAndProfileServiceUtil.AddFriendInOtherUser(addFriendRequest).ConfigureAwait(false);
                // On 200 only the labels flip. The remove-friend menu is not touched here.
                if (responseModel.StatusCode == 200)
                {
                    IsFriendLabelVisible = true;
                    IsAddFriendLabelVisible = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("AddFriendInOtherUserCommandClick", ex);
            }
            finally
            {
                this.IsBusy = false;
            }
        }
        /// <summary>
        /// Add Friend Report Command Click
        /// </summary>
        public void AddFriendReportCmmandClick()
        {
            try
            {
                // Exactly one menu opens: the report menu when the add-friend label shows (not
                // friends), otherwise the remove-friend menu.
                IsReportMenuVisible = IsAddFriendLabelVisible == true ? true : false;
                IsRemoveFriendMenuVisible = IsAddFriendLabelVisible == true ? false : true;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("AddFriendReportCmmandClick", ex);
            }
            finally
            {
                // Clears IsBusy even though this method never sets it.
                this.IsBusy = false;
            }
        }
        /// <summary>
        /// Report User CommandCLick
        /// </summary>
        public async void ReportUserCommandClick()
        {
            try
            {
                // Builds the same analytics property bag as the add-friend action, but with
                // reporter and reported-user keys.
                this.IsBusy = true;
                CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
                Dictionary<string, object> valuePairs = new Dictionary<string, object>();
                Event eventsProperties = new Event();
                eventsProperties.DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty);
                eventsProperties.UserId = Preferences.Get(AppResource.PhoneNumberText, string.Empty);
                var versionNumber = DependencyService.Get<IAppVersionAndBuild>();
                eventsProperties.AppVersion = versionNumber.GetVersionNumber();
                valuePairs.Add(AppResource.eventsPropertiesText, eventsProperties);
                CommonUtils.AmplitudeProperties = valuePairs;
                CommonUtils.AmplitudeProperties.Add(AppResource.Reported_ByTex, CommonUtils.UserDetails.UserName);
                CommonUtils.AmplitudeProperties.Add(AppResource.Reported_UserTest, CommonUtils.OtherUserName);
                // The report event is tracked before the request, so it is recorded even if the
                // server call fails.
                amplitude.Track(AppResource.Report_UserText, CommonUtils.AmplitudeProperties);
                ReportUserRequestModel reportUserRequestModel = new ReportUserRequestModel();
                // The report request holds only the two user ids, with no reason text.
                reportUserRequestModel.ReportBy = CommonUtils.UserDetails.UserId;
                reportUserRequestModel.ReportedUserId = CommonUtils.OtherUserId;
                var responseModel = await MessageAndProfileServiceUtil.ReportUser(reportUserRequestModel).ConfigureAwait(false);
                // On 200 all popups close. On any other status the report frame stays open.
                if (responseModel.StatusCode == 200)
                {
                    IsReportMenuVisible = false;
                    IsRemoveFriendMenuVisible = false;
                    IsReportUserFrameVisible = false;
                }
                // IsBusy is cleared on both paths here, inside the try and in the catch, instead
                // of in a finally block.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogManager.Savelog("ReportUserCommandClick", ex);
            }
        }
        /// <summary>
        /// User Report POPUP Command Click
        /// </summary>
        public void UserReportPOPUPCommandClick()
        {
            try
            {
                // The report frame takes the place of whichever menu opened it, because both menus
                // are hidden at the same time.
                IsReportUserFrameVisible = true;
                IsReportMenuVisible = false;
                IsRemoveFriendMenuVisible = false;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("UserReportPOPUPCommandClick", ex);
            }
        }
    }
}

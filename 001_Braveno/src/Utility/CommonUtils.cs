using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Braveno.APIServices.APIModel;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIServiceGenric;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Models;
using Braveno.Views;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Braveno.Utility
{
    public static partial class CommonUtils
    {
        public static string FCMToken { get; set; }
        public static Color SelectedTabbedColor { get; set; }
        public static Color UnSelectedTabbedColor { get; set; }
        public static string iOSState { get; set; }
        public static string PromptAndRoomId { get; set; }
        public static bool IsRemoveReaction = false;
        /// <summary>
        /// stores the value which decite if the friend request is accept or declined.
        /// </summary>
        public static int FriendStatus { get; set; }
        public static string ChooseLocationOpenFrom { get; internal set; }
        /// <summary>
        /// this flag will decide that either user is new or old.
        /// </summary>
        public static int NevigatePromptDeck { get; set; }
        /// <summary>
        /// this flag will store the prompt id for a purticular prompt.
        /// </summary>
        public static int CreatedPromptId { get; set; }
        /// <summary>
        /// to check prompt type.
        /// </summary>
        public static bool IsPromptTypeSelected { get; set; }
        /// <summary>
        /// To store the user id of a post.
        /// </summary>
        public static int PostUserID { get; set; }
        /// <summary>
        /// To check whether a new notification is received.
        /// </summary>
        public static bool IsNewNotificationRecieve { get; set; }
        /// <summary>
        /// To send joined the room messege,
        /// </summary>
        public static bool IsSendJoinedMessage { get; set; }
        /// <summary>
        /// To show only last item is darg.
        /// </summary>
        public static bool IsLastItemDragged { get; set; }
        /// <summary>
        /// To show only first item in drag.
        /// </summary>
        public static bool IsFirstItemDragged { get; set; }
        /// <summary>
        /// To select current item.
        /// </summary>
        public static int currentItem { get; set; } = 0;
        /// <summary>
        /// To season/episode when user has selected it itself manually.
        /// </summary>
        public static bool IsEpisodeSeasonSelected { get; set; }
        /// <summary>
        /// To check either show is selected.
        /// </summary>
        public static bool IsShowSelected { get; set; }
        /// <summary>
        /// To store comment page flag.
        /// </summary>
        public static bool IsCommentPage { get; set; } = false;
        /// <summary>
        /// To store promot.
        /// </summary>
        public static bool IsPromptWritten { get; set; }
        /// <summary>
        /// To store user's mobile number.
        /// </summary>
        public static string UserMobile { get; set; }
        /// <summary>
        /// To store friend id.
        /// </summary>
        public static int FriendId { get; set; }
        /// <summary>
        /// To store search text.
        /// </summary>
        public static string searchText { get; set; }
        /// <summary>
        /// Group details.
        /// </summary>
        public static string GroupDetails { get; set; }
        /// <summary>
        /// Current room id.
        /// </summary>
        public static int RoomId { get; set; }
        /// <summary>
        /// To store messege id.
        /// </summary>
        public static int MessageID { get; set; }
        /// <summary>
        /// To store messege text.
        /// </summary>
        public static string MessageText { get; set; }
        /// <summary>
        /// to store show ids.
        /// </summary>
        public static string BantrableShowIds { get; set; }
        /// <summary>
        /// To store other user details.
        /// </summary>
        public static int OtherUserId { get; set; }
        /// <summary>
        /// To store other user name.
        /// </summary>
        public static string OtherUserName { get; set; }
        /// <summary>
        /// To store total room participants count.
        /// </summary>
        public static int RoomCount { get; set; }
        public static int PromptCommentCount { get; set; }
        public static int PromptIdCommentCount { get; set; }
        public static int PromptIdChange { get; set; }
        public static bool IsRoomCountFlag = false;
        public static bool IsNoOneJoinVisible = false;
        /// <summary>
        /// To user name who left.
        /// </summary>
        public static string UserExitName { get; set; }
        /// <summary>
        /// Current season number.
        /// </summary>
        public static int SeasonNumber { get; set; }
        public static int SeasonNumberForChatPage { get; set; }
        /// <summary>
        /// Current episode number.
        /// </summary>
        public static int EpisodeNumber { get; set; }
        public static int EpisodeNumberForChatPage { get; set; }
        public static int EpisodeNumberForChatRoom { get; set; }
        public static int SeasonNumberForChatRoom { get; set; }
        /// <summary>
        /// Temp total season.
        /// </summary>
        public static int TotalSeasonTemp { get; set; }
        /// <summary>
        /// Temp total episode.
        /// </summary>
        public static int TotalEpisodeTemp { get; set; }
        /// <summary>
        /// Current episode name.
        /// </summary>
        public static string EpisodeName { get; set; }
        /// <summary>
        /// Selected country name.
        /// </summary>
        public static string SelectedCountry { get; set; }
        /// <summary>
        /// Peferece to stop services.
        /// </summary>
        public static bool StopService { get; set; }
        /// <summary>
        /// Preference to check API status.
        /// </summary>
        public static bool HitAPI { get; set; }
        /// <summary>
        /// To stop chat services.
        /// </summary>
        public static bool StopChatServices { get; set; }
        /// <summary>
        /// To check open from pubnub or fcm.
        /// </summary>
        public static bool CheckedFlag { get; set; }
        /// <summary>
        /// To stop notification checking while on chat page.
        /// </summary>
        public static bool IsUserOnChatScreen { get; set; }
        /// <summary>
        /// To stop service alert popup on comment page.
        /// </summary>
        public static bool IsUserOnCommentScreen { get; set; }
        /// <summary>
        /// To check timer ticker is running more than one time.
        /// </summary>
        public static bool IsTimerStarted = false;
        /// <summary>
        /// To check whether an alert/popup is already active.
        /// </summary>
        public static bool IsAlreadyActive { get; set; }
        /// <summary>
        /// To check request from fcm.
        /// </summary>
        public static bool IsNotificationClick;
        /// <summary>
        /// To check request from fcm on notification page.
        /// </summary>
        public static bool IsNotificationClickFromNotificationPage;
        /// <summary>
        /// To check notification response.
        /// </summary>
        public static bool NotificationDataIsResultAvailable;
        /// <summary>
        /// Hide show leave button on chat page.
        /// </summary>
        public static bool LeaveChatShowHide { get; set; }
        /// <summary>
        /// Notification is therer or not.
        /// </summary>
        public static bool IsNotify;
        /// <summary>
        /// Notification type ID.
        /// </summary>
        public static int NotificationTypeId;
        /// <summary>
        /// User role id type.
        /// </summary>
        public static int NotificationRoleId;
        /// <summary>
        /// Notification id.
        /// </summary>
        public static int NotificationId;
        /// <summary>
        /// Current user.
        /// </summary>
        public static APIServices.APIModel.ResponseModel.UserData UserDetails { get; set; }
        /// <summary>
        /// User details stored for registration.
        /// </summary>
        public static SignupRequest UserDetailsForAPI { get; set; }
        /// <summary>
        /// To check swipe.
        /// </summary>
        public static PromptsModel SwipedPromptDeatils { get; set; }
        /// <summary>
        /// To store on show selected in add remove prompt page.
        /// </summary>
        public static SearchData SelectedShowData { get; set; }
        public static List<ListInviteUserFriend> InviteUserDetails;
        public static string UserIds;
        public static bool IsActiveSMSThreadScreen = true;
        public static bool IsNavigateByFCM;
        /// <summary>
        /// To store add user prompts data.
        /// </summary>
        public static AddUserPromptsRequestModel AddUserPromptData { get; set; }
        /// <summary>
        /// To store selected prompt.
        /// </summary>
        public static PromptsModel SelectedPromptData { get; set; }
        /// <summary>
        /// To get local show list.
        /// </summary>
        public static List<SearchData> LocalShowDetail { get; set; }
        /// <summary>
        /// to get store all update user details.
        /// </summary>
        public static List<FriendListModel> FriendListModelDetail { get; set; }
        /// <summary>
        /// to search friends list.
        /// </summary>
        public static ObservableCollection<FriendListModel> FriendSearchedData = new ObservableCollection<FriendListModel>();
        /// <summary>
        /// To store searched friend list.
        /// </summary>
        public static List<FriendListModel> FriendData { get; set; }
        /// <summary>
        /// To store friend on select
        /// </summary>
        public static List<FriendListModel> FriendDeselectData { get; set; }
        /// <summary>
        /// To store searched data.
        /// </summary>
        public static ObservableCollection<SearchData> SearchedData = new ObservableCollection<SearchData>();
        /// <summary>
        /// Trending show list.
        /// </summary>
        public static ObservableCollection<SearchData> TrendingShowList { get; set; }
        /// <summary>
        /// Deselect to watching list.
        /// </summary>
        public static ObservableCollection<SearchData> DeSelectedWatchingData = new ObservableCollection<SearchData>();
        /// <summary>
        /// Tenp watching list.
        /// </summary>
        public static ObservableCollection<SearchData> TempWtchingListData = new ObservableCollection<SearchData>();
        /// <summary>
        /// User data watching list.
        /// </summary>
        public static ObservableCollection<SearchData> UserWatchingListData = new ObservableCollection<SearchData>();
        /// <summary>
        /// Other user data watching list.
        /// </summary>
        public static ObservableCollection<SearchData> UserWatchingListOtherData = new ObservableCollection<SearchData>();
        /// <summary>
        /// Episode list.
        /// </summary>
        public static ObservableCollection<SeasonEpisodeModel> EpisodeListTemp { get; set; }
        /// <summary>
        /// Temp season list.
        /// </summary>
        public static ObservableCollection<SeasonEpisodeModel> SeasonListTemp { get; set; }
        /// <summary>
        /// Temp prompt list.
        /// </summary>
        public static ObservableCollection<PromptsModel> TempPromptList { get; set; }
        /// <summary>
        /// Profile graph data.
        /// </summary>
        public static ObservableCollection<ProfileGraphModel> ProfileGraphListData = new ObservableCollection<ProfileGraphModel>();
        /// <summary>
        /// State onlist.
        /// </summary>
        public static ObservableCollection<Models.StateData> CountryListWithCountryCode { get; set; }
        /// <summary>
        /// TVDB Token.
        /// </summary>
        public static string TheTVdbLoginToken { get; set; }

        public static int addIndex = 0;
        public static char InitalName;
        /// <summary>
        /// Event properties for analytics tracking.
        /// </summary>
        public static Dictionary<string, object> AmplitudeProperties = new Dictionary<string, object>();

        /// <summary>
        /// Runs once, before any member of the class is first used, and sets the tab colors.
        /// </summary>
        static CommonUtils()
        {
            SelectedTabbedColor = Color.FromHex("#15D0ED");
            UnSelectedTabbedColor = Color.FromHex("#928F90");
        }

        /// <summary>
        /// Common function to display alert.
        /// </summary>
        /// <param name="message">message test.</param>
        public static async void DisplayAlert(string message)
        {
            // This is async void, so callers cannot await the alert or observe its exceptions.
            await Application.Current.MainPage.DisplayAlert(AppResource.AlertText, message, AppResource.OkText).ConfigureAwait(false);
        }

        /// <summary>
        /// Method to get zodiac as per DOB.
        /// </summary>
        /// <param name="day">date</param>
        /// <param name="month">month</param>
        /// <returns> Return zodiac as per user's DOB.</returns>
        public static string GetZodiacData(int day, string month)
        {
            // Month must be the full English month name with exact case; anything else returns
            // null. Day is not range-checked. For example, March 20 gives Pisces and March 21
            // gives Aries.
            try
            {
                switch (month)
                {
                    case "March":
                        {
                            if (day >= 21)
                            {
                                return AppResource.AriesText;
                            }
                            else
                            {
                                return AppResource.PiscesText;
                            }
                        }

                    case "April":
                        {
                            // The cutoffs differ by month. April 20 is still Aries, while May 21
                            // and June 21 stay in the earlier sign and the 22nd moves on.
                            if (day <= 20)
                            {
                                return AppResource.AriesText;
                            }
                            else
                            {
                                return AppResource.TaurusText;
                            }
                        }

                    case "May":
                        {
                            if (day <= 21)
                            {
                                return AppResource.TaurusText;
                            }
                            else
                            {
                                return AppResource.GeminiText;
                            }
                        }

                    case "June":
                        {
                            if (day <= 21)
                            {
                                return AppResource.GeminiText;
                            }
                            else
                            {
                                return AppResource.CancerText;
                            }
                        }

                    case "July":
                        {
                            if (day <= 22)
                            {
                                return AppResource.CancerText;
                            }
                            else
                            {
                                return AppResource.LeoText;
                            }
                        }

                    case "August":
                        {
                            if (day <= 22)
                            {
                                return AppResource.LeoText;
                            }
                            else
                            {
                                return AppResource.VirgoText;
                            }
                        }

                    case "September":
                        {
                            if (day <= 21)
                            {
                                return AppResource.VirgoText;
                            }
                            else
                            {
                                return AppResource.LibraText;
                            }
                        }

                    case "October":
                        {
                            if (day <= 22)
                            {
                                return AppResource.LibraText;
                            }
                            else
                            {
                                return AppResource.ScorpioText;
                            }
                        }

                    case "November":
                        {
                            if (day <= 21)
                            {
                                return AppResource.ScorpioText;
                            }
                            else
                            {
                                return AppResource.SagittariusText;
                            }
                        }

                    case "December":
                        {
                            if (day <= 21)
                            {
                                return AppResource.SagittariusText;
                            }
                            else
                            {
                                return AppResource.CapricornText;
                            }
                        }

                    case "January":
                        {
                            if (day <= 20)
                            {
                                return AppResource.CapricornText;
                            }
                            else
                            {
                                return AppResource.AquariusText;
                            }
                        }

                    case "February":
                        {
                            // February 19 is Aquarius and February 20 is Pisces. An out-of-range
                            // day such as 30 simply lands in the later sign.
                            if (day <= 19)
                            {
                                return AppResource.AquariusText;
                            }
                            else
                            {
                                return AppResource.PiscesText;
                            }
                        }

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(GetZodiacData), ex);
            }

            // Reached for an unknown month or when an exception is logged.
            return null;
        }

        /// <summary>
        /// Get user generation as per received DOB & DOB year.
        /// </summary>
        /// <param name="selectedYear">Year of birth.</param>
        /// <returns>Return generation string.</returns>
        public static string GetGeneration(int selectedYear)
        {
            // Stays empty only if the expression throws.
            string generation = string.Empty;
            try
            {
                // All bounds are inclusive. 1996 gives Millennials and 1997 gives GenZ. Every year
                // outside 1928–2012, before or after, falls through to Alpha; 1920 gives Alpha.
                generation = selectedYear >= 1928 && selectedYear <= 1945
                        ? AppResource.SilentText
                        : selectedYear >= 1946 && selectedYear <= 1964
                        ? AppResource.BoomersText
                        : selectedYear >= 1965 && selectedYear <= 1980
                        ? AppResource.GenXText
                        : selectedYear >= 1981 && selectedYear <= 1996
                        ? AppResource.MillennialsText
                        : selectedYear >= 1997 && selectedYear <= 2012
                        ? AppResource.GenZText
                        : AppResource.AlphaText;
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(GetGeneration), ex);
            }

            return generation;
        }

        /// <summary>
        /// Get the age group a profile shows for an age.
        /// </summary>
        /// <param name="age">Age in years.</param>
        /// <returns>Return age group string.</returns>
        public static string GetAgeGroup(int age)
        {
            // Ages are mapped to bracket labels by decade. Any age below 18, or of 100 and
            // above, falls through to the last label.
            return age >= 18 && age <= 19 ? AppResource.TeensText :
            age >= 20 && age <= 29 ? AppResource.Text20s :
            age >= 30 && age <= 39 ? AppResource.Text30s :
            age >= 40 && age <= 49 ? AppResource.Text40s :
            age >= 50 && age <= 59 ? AppResource.Text50s :
            age >= 50 && age <= 69 ? AppResource.Text60s :
            age >= 70 && age <= 79 ? AppResource.Text70s :
            age >= 80 && age <= 89 ? AppResource.Text80s :
            age >= 90 && age <= 99 ? AppResource.Text90s :
            AppResource.Text100s;
        }

        /// <summary>
        /// Whether a user id is one of the ids in a string of ids, matched whole rather than
        /// as part of a longer id.
        /// </summary>
        public static bool IsUserInIds(string userIds, string userId)
        {
            return userIds.Split(userIds.Where((c) => !char.IsDigit(c)).Distinct().ToArray(), StringSplitOptions.RemoveEmptyEntries).Contains(userId);
        }

        /// <summary>
        /// The states a user can choose, in the order of the ids GetStateRegion takes (the first
        /// is 1).
        /// </summary>
        public static readonly string[] StateNames =
        {
            "Arizona", "Colorado", "Idaho", "Montana", "Nevada", "New Mexico", "Utah", "Wyoming", "California", "Oregon", "Washington",
            "Illinois", "Indiana", "Michigan", "Ohio", "Wisconsin", "Iowa", "Kansas", "Minnesota", "Missouri", "Nebraska", "North Dakota", "South Dakota",
            "Connecticut", "Maine", "Massachusetts", "New Hampshire", "Rhode Island", "Vermont", "New Jersey", "New York", "Pennsylvania",
            "Delaware", "Florida", "Georgia", "Maryland", "North Carolina", "South Carolina", "Virginia", "West Virginia",
            "Alabama", "Kentucky", "Mississippi", "Tennessee", "Arkansas", "Louisiana", "Oklahoma", "Texas",
            "District of Columbia", "Alaska", "Hawaii"
        };
        /// <summary>
        /// The genders a user can choose.
        /// </summary>
        public static readonly string[] GenderNames = { "Male", "Female", "Other" };

        /// <summary>
        /// Marks the chosen row of a state, gender or country list: its radio checked and its text
        /// blue, the other rows unchecked and black.
        /// </summary>
        public static void SelectRadioRow(IEnumerable<StateData> list, StateData selected)
        {
            foreach (var item in list)
            {
                item.SelectedStateTextColor = item == selected ? Color.FromHex("#15D0ED") : Color.FromHex("#000000");
                item.SelectedGenderTextColor = item.SelectedStateTextColor;
                item.RadioImage = item == selected ? "RadioChecked.png" : AppResource.Radio1Text;
            }
        }

        ///<summary>
        /// Get state region.
        /// </summary>
        /// <param name="stateId">stateId - State ID selected</param>
        /// <returns> Return belongs to which region</returns>
        public static string GetStateRegion(int stateId)
        {
            string userStateRegion = string.Empty;
            try
            {
                // Ids up to 11 are West, 12–23 Midwest, 24–32 Northeast, and everything above is
                // South. Zero and negative ids count as West. For example, 23 gives Midwest and 33
                // gives South.
                userStateRegion = stateId <= 11
                        ? AppResource.WestText
                        : stateId <= 23
                        ? AppResource.MidwestText
                        : stateId <= 32
                        ? AppResource.NortheastText
                        : AppResource.SouthText;
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(GetStateRegion), ex);
            }

            return userStateRegion;
        }

        /// <summary>
        /// Get federal region by State ID.
        /// </summary>
        /// <param name="stateId">stateId - State ID</param>
        /// <returns> return the federal region name</returns>
        public static string GetFederalRegion(int stateId)
        {
            string userfederalRegion = string.Empty;
            try
            {
                // The ranges do not overlap, so their order only matters for the fallback. &&
                // binds tighter than ||, so South Atlantic is 33–40 or exactly 49.
                userfederalRegion =
                        stateId >= 24 && stateId <= 29
                        ? AppResource.NewEnglandText
                        : stateId >= 30 && stateId <= 32
                        ? AppResource.MidAtlanticText
                        : stateId >= 12 && stateId <= 16
                        ? AppResource.EastNorthCentralText
                        : stateId >= 17 && stateId <= 23
                        ? AppResource.WestNorthCentralText
                        : stateId >= 33 && stateId <= 40 || stateId == 49
                        ? AppResource.SouthAtlanticText
                        : stateId >= 41 && stateId <= 44
                        ? AppResource.EastSouthCentralText
                        : stateId >= 45 && stateId <= 48
                        ? AppResource.WestSouthCentralText
                        : stateId >= 1 && stateId <= 6
                        ? AppResource.MountainText
                        : AppResource.PacificText;
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(GetFederalRegion), ex);
            }

            return userfederalRegion;
        }

        /// <summary>
        /// To save user details generic.
        /// </summary>
        /// <param name="key">key to identify</param>
        /// <param name="value">value to save</param>
        public static void SavePrefrences(string key, string value)
        {
            try
            {
                // Failures are logged only, so callers cannot tell whether the value was saved.
                Preferences.Set(key, value);
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(SavePrefrences), ex);
            }
        }

        /// <summary>
        /// To remove key.
        /// </summary>
        /// <param name="key">string key</param>
        public static void RemovePrefrences(string key)
        {
            try
            {
                Preferences.Remove(key);
            }
            catch(Exception ex)
            {
                LogManager.Savelog(nameof(RemovePrefrences), ex);
            }
        }

        /// <summary>
        /// To get preferences userdetails generic.
        /// </summary>
        /// <param name="key">To key to get value</param>
        /// <returns>Returns vlue releted to key.</returns>
        public static string GetPrefrences(string key, string value = null)
        {
            try
            {
                // Returns the given default when the key is missing, and null when reading throws.
                return Preferences.Get(key, value);
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(GetPrefrences), ex);
            }

            return null;
        }




        /// <summary>
        /// To check user has internet connectivity.
        /// </summary>
        /// <returns>Return true if user has internet otherwise return false.</returns>
        public static bool CheckInternetConnection()
        {
            bool result = false;
            try
            {
                // Only full internet access counts as connected. Local or constrained access
                // returns false.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(CheckInternetConnection), ex);
            }

            return result;
        }
    }
}

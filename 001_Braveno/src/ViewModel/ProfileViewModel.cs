/*
 * Shows and edits the signed-in user's own profile. GetUserProfileData fills the summary from
 * three server calls: profile details, the top genres as bars, and the watch list. GetPersonalInfo
 * fills the edit form, the radio lists select gender, state and country, and SaveProfile sends
 * them back. The isCommandWork flag is shared by navigation and saving, so a push is skipped while
 * a save or another push is still running. Sign-out and account deletion both end in ClearLogin,
 * which resets the shared CommonUtils state and restarts the app at the welcome page.
 */
using Braveno.APIServices.APIModel;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Interfaces;
using Braveno.Models;
using static Braveno.Services.MessageAndProfileServices;
using static Braveno.Services.SharedServices;
using Braveno.Utility;
using Braveno.Views;
using Braveno.Views.ProfileSection;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    /// <summary>
    /// The signed-in user's own profile, shared by ProfilePage, SettingPage, ProfileNotificationPage
    /// and UserPersonalInfoPage; each page creates its own instance.
    /// </summary>
    public class ProfileViewModel : BaseViewModel
    {
        /// <summary>
        /// Bar colours by rank; LoadGenreGraph takes at most five genres, so index i stays within
        /// these five entries.
        /// </summary>
        private static readonly string[] GraphColors = { "#FF4242", "#FF7700", "#56EB91", "#15D0ED", "#C342FF" };

        /// <summary>
        /// Public so the page can set it; BackButtonClick resets it, and only while it is true does
        /// a new SelectedBirthDate rewrite BirthDate.
        /// </summary>
        public bool isPickerUsed;
        /// <summary>
        /// Re-entry guard for PushPage and SaveProfile; each sets it false while working and back
        /// to true when done, including on failure.
        /// </summary>
        public bool isCommandWork = true;
        /// <summary>
        /// Stays 0 until a state row is selected; SaveProfile then keeps the user's stored Region
        /// instead of computing one from the state.
        /// </summary>
        private int stateId;

        string screenName;
        public string ScreenName { get => screenName; set { screenName = value; OnPropertyChanged(nameof(ScreenName)); } }

        string initialName;
        public string InitialName { get => initialName; set { initialName = value; OnPropertyChanged(nameof(InitialName)); } }

        string avarageAge;
        public string AvarageAge { get => avarageAge; set { avarageAge = value; OnPropertyChanged(nameof(AvarageAge)); } }

        string gender;
        public string Gender { get => gender; set { gender = value; OnPropertyChanged(nameof(Gender)); } }

        string sign;
        public string Sign { get => sign; set { sign = value; OnPropertyChanged(nameof(Sign)); } }

        string location;
        public string Location { get => location; set { location = value; OnPropertyChanged(nameof(Location)); } }

        string locationText;
        public string LocationText { get => locationText; set { locationText = value; OnPropertyChanged(nameof(LocationText)); } }

        string country;
        public string Country { get => country; set { country = value; OnPropertyChanged(nameof(Country)); } }

        string birthDate;
        public string BirthDate { get => birthDate; set { birthDate = value; OnPropertyChanged(nameof(BirthDate)); } }

        DateTime selectedBirthDate = DateTime.Today;
        /// <summary>
        /// The date picker's value; only a date the user picked (isPickerUsed) changes BirthDate.
        /// </summary>
        public DateTime SelectedBirthDate
        {
            get => selectedBirthDate;
            set
            {
                // GetPersonalInfo sets BirthDate itself before assigning here, so a loaded date
                // shows even while isPickerUsed is false.
                selectedBirthDate = value;
                if (isPickerUsed)
                {
                    // This format is the one SaveProfile parses with TryParseExact; any other
                    // format would make the save return without doing anything.
                    BirthDate = value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                }
                OnPropertyChanged(nameof(SelectedBirthDate));
            }
        }

        bool isPersonalVisible = true;
        public bool IsPersonalVisible { get => isPersonalVisible; set { isPersonalVisible = value; OnPropertyChanged(nameof(IsPersonalVisible)); } }

        bool isProfileVisible;
        public bool IsProfileVisible { get => isProfileVisible; set { isProfileVisible = value; OnPropertyChanged(nameof(IsProfileVisible)); } }

        bool isDeleteVisible;
        public bool IsDeleteVisible { get => isDeleteVisible; set { isDeleteVisible = value; OnPropertyChanged(nameof(IsDeleteVisible)); } }

        bool isLogoutVisible;
        public bool IsLogoutVisible { get => isLogoutVisible; set { isLogoutVisible = value; OnPropertyChanged(nameof(IsLogoutVisible)); } }

        string posterURL;
        public string PosterURL { get => posterURL; set { posterURL = value; OnPropertyChanged(nameof(PosterURL)); } }

        string showType;
        public string ShowType { get => showType; set { showType = value; OnPropertyChanged(nameof(ShowType)); } }

        string showPercentage;
        public string ShowPercentage { get => showPercentage; set { showPercentage = value; OnPropertyChanged(nameof(ShowPercentage)); } }

        double frameWidth;
        public double FrameWidth { get => frameWidth; set { frameWidth = value; OnPropertyChanged(nameof(FrameWidth)); } }

        Color frameGradientFirstColor;
        public Color FrameGradientFirstColor { get => frameGradientFirstColor; set { frameGradientFirstColor = value; OnPropertyChanged(nameof(FrameGradientFirstColor)); } }

        Color frameGradientSecondColor;
        public Color FrameGradientSecondColor { get => frameGradientSecondColor; set { frameGradientSecondColor = value; OnPropertyChanged(nameof(FrameGradientSecondColor)); } }

        double collectionViewHeight;
        public double CollectionViewHeight { get => collectionViewHeight; set { collectionViewHeight = value; OnPropertyChanged(nameof(CollectionViewHeight)); } }

        ObservableCollection<SearchData> yourWatchlistData;
        public ObservableCollection<SearchData> YourWatchlistData { get => yourWatchlistData; set { yourWatchlistData = value; OnPropertyChanged(nameof(YourWatchlistData)); } }

        ObservableCollection<ProfileGraphModel> profileGraphList;
        public ObservableCollection<ProfileGraphModel> ProfileGraphList { get => profileGraphList; set { profileGraphList = value; OnPropertyChanged(nameof(ProfileGraphList)); } }

        ObservableCollection<StateData> statesList;
        public ObservableCollection<StateData> StatesList { get => statesList; set { statesList = value; OnPropertyChanged(nameof(StatesList)); } }

        ObservableCollection<StateData> genderList;
        public ObservableCollection<StateData> GenderList { get => genderList; set { genderList = value; OnPropertyChanged(nameof(GenderList)); } }

        ObservableCollection<StateData> countryList;
        public ObservableCollection<StateData> CountryList { get => countryList; set { countryList = value; OnPropertyChanged(nameof(CountryList)); } }

        public ICommand BackCommand { get; set; }
        public ICommand EditProfileInfoCommand { get; set; }
        public ICommand EditWatchListCommand { get; set; }
        public ICommand SettingOptionCommand { get; set; }
        public ICommand LogoutTapCommand { get; set; }
        public ICommand CloseLogoutPopUpCommand { get; set; }
        public ICommand SignOutCommand { get; set; }
        public ICommand NotificationCommand { get; set; }
        public ICommand DeviceSettingCommand { get; set; }
        public ICommand PrivacyPolicyCommand { get; set; }
        public ICommand TeamConditionCommand { get; set; }
        public ICommand DeleteTapCommand { get; set; }
        public ICommand CloseDeletePopUpCommand { get; set; }
        public ICommand DeleteAccountCommand { get; set; }
        public ICommand SelectedStateCommand { get; set; }
        public ICommand SelectedGenderCommand { get; set; }
        public ICommand SelectedCountryCommand { get; set; }
        public ICommand SaveProfileCommand { get; set; }

        public ProfileViewModel()
        {
            try
            {
                // StateId is the 1-based position as text, for example the third name gets "3";
                // SelectedStateCommandClick converts it back to the int passed to GetStateRegion.
                StatesList = new ObservableCollection<StateData>(CommonUtils.StateNames.Select((name, index) => new StateData { name = name, StateId = (index + 1).ToString(), RadioImage = AppResource.Radio1Text, ImageHeight = 12 }));
                // Gender rows carry no StateId; only SelectedGenderCommandClick handles them, and
                // it reads only the name.
                GenderList = new ObservableCollection<StateData>(CommonUtils.GenderNames.Select(name => new StateData { name = name, RadioImage = AppResource.Radio1Text, ImageHeight = 12, IsSeparatorLineVisible = true }));
                // Filled later by GetPersonalInfo from the server's country list.
                CountryList = new ObservableCollection<StateData>();
                YourWatchlistData = new ObservableCollection<SearchData>();
                ProfileGraphList = new ObservableCollection<ProfileGraphModel>();

                // Resets the picker flag and closes both popups before popping, so a later view of
                // the page starts clean.
                BackCommand = new Command(async () => { BackButtonClick(); await PopPage().ConfigureAwait(true); });
                EditProfileInfoCommand = new Command(async () => await PushPage(new UserPersonalInfoPage()).ConfigureAwait(true));
                EditWatchListCommand = new Command(async () => await PushPage(new UserProfileWatchListPage()).ConfigureAwait(true));
                SettingOptionCommand = new Command(async () => await PushPage(new SettingPage()).ConfigureAwait(true));
                NotificationCommand = new Command(async () => await PushPage(new ProfileNotificationPage()).ConfigureAwait(true));
                PrivacyPolicyCommand = new Command(async () => await PushPage(new PDFPrivacy()).ConfigureAwait(true));
                TeamConditionCommand = new Command(async () => await PushPage(new PDFWebView()).ConfigureAwait(true));
                // Opens the device's settings for this app through the platform's IAppSettings
                // service instead of pushing a page.
                DeviceSettingCommand = new Command(async () => await DependencyService.Get<IAppSettings>().OpenAppSettingsAsync().ConfigureAwait(true));
                LogoutTapCommand = new Command(() => IsLogoutVisible = true);
                CloseLogoutPopUpCommand = new Command(() => IsLogoutVisible = false);
                SignOutCommand = new Command(async () => await SignOut().ConfigureAwait(true));
                DeleteTapCommand = new Command(() => IsDeleteVisible = true);
                CloseDeletePopUpCommand = new Command(() => IsDeleteVisible = false);
                DeleteAccountCommand = new Command(async () => await DeleteAccount().ConfigureAwait(true));
                SelectedStateCommand = new Command<StateData>(SelectedStateCommandClick);
                SelectedGenderCommand = new Command<StateData>(SelectedGenderCommandClick);
                SelectedCountryCommand = new Command<StateData>(SelectedCountryCommandClick);
                SaveProfileCommand = new Command(async () => await SaveProfile().ConfigureAwait(true));
            }
            catch (Exception ex)
            {
                // If construction fails partway, the commands after the failing line stay null and
                // the bound controls do nothing.
                LogManager.Savelog(nameof(ProfileViewModel), ex);
            }
        }

        /// <summary>
        /// Loads the profile details, the genre graph and the watch list of the signed-in user.
        /// </summary>
        public async void GetUserProfileData()
        {
            try
            {
                // The three loads run one after another; an exception in one skips the rest, and
                // the finally still clears IsBusy.
                IsBusy = true;
                await LoadProfileDetails().ConfigureAwait(true);
                await LoadGenreGraph().ConfigureAwait(true);
                await LoadWatchList().ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(GetUserProfileData), ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task LoadProfileDetails()
        {
            var responseModel = await ServiceUtil.GetUserProfileData(CommonUtils.UserDetails.UserId).ConfigureAwait(true);
            // Nothing changes unless the call returns 200 with details, so the fields keep their
            // previous values on failure.
            if (responseModel != null && responseModel.StatusCode == 200 && responseModel.UserDetails != null)
            {
                var details = responseModel.UserDetails;
                ScreenName = details.UserName;
                // The null-conditional makes the whole expression null when UserName is null, so
                // no initial is shown.
                InitialName = details.UserName?.FirstOrDefault().ToString();
                Gender = details.Gender;
                Sign = details.Horoscope;
                Country = details.Country;
                // With Country "United States" and Location "Texas" this shows "Texas" with the
                // "State: " label; any other country shows the country name with "Country: "; no
                // country gives "Not Selected".
                Location = details.Country == null ? "Not Selected" : details.Country.Contains("United States") ? details.Location : details.Country;
                LocationText = details.Country == null || !details.Country.Contains("United States") ? "Country: " : "State: ";
                // The exact age is not shown; CommonUtils.GetAgeGroup maps it to a group label.
                AvarageAge = CommonUtils.GetAgeGroup(details.Age);
            }
        }

        /// <summary>
        /// The top five genres, each bar as wide as its share of the top genre's share of the
        /// screen width less 130.
        /// </summary>
        private async Task LoadGenreGraph()
        {
            // Built fresh and assigned even when the call fails, so a failed load leaves an empty
            // graph and hides the profile section.
            var graphList = new ObservableCollection<ProfileGraphModel>();
            var responseModel = await MessageAndProfileServiceUtil.GetGenrePercentage(CommonUtils.UserDetails.UserId).ConfigureAwait(true);
            if (responseModel != null && responseModel.StatusCode == 200 && responseModel.Data != null)
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                // Pixels divided by density gives the width in layout units, for example 1080
                // pixels at density 3 gives 360.
                double deviceWidth = mainDisplayInfo.Width / mainDisplayInfo.Density;
                // Highest share first, so genres[0] is the reference bar; Take(5) keeps the colour
                // index in range.
                var genres = responseModel.Data.OrderByDescending(x => x.GenrePercentage).Take(5).ToList();
                for (int i = 0; i < genres.Count; i++)
                {
                    // The top genre always spans the full deviceWidth - 130, for example 230 on a
                    // 360-wide screen; the others are scaled by their share against the top one.
                    graphList.Add(new ProfileGraphModel
                    {
                        ShowType = genres[i].Genre,
                        ShowPercentage = genres[i].GenrePercentage.ToString() + "%",
                        Percentage = (int)genres[i].GenrePercentage,
                        FrameWidth = genres[i].GenrePercentage / genres[0].GenrePercentage * (deviceWidth - 130),
                        FrameGradientFirstColor = Color.FromHex("#F5E905"),
                        FrameGradientSecondColor = Color.FromHex(GraphColors[i]),
                        TopRight = 30,
                        BottomRIght = 30
                    });
                }
            }
            ProfileGraphList = graphList;
            // Each row is 45 high; an empty list still gets 45 so the area does not collapse, and
            // three genres give 135.
            CollectionViewHeight = ProfileGraphList.Count == 0 ? 45 : ProfileGraphList.Count * 45;
            var top = ProfileGraphList.FirstOrDefault();
            IsProfileVisible = top != null;
            if (top != null)
            {
                // The top genre is also copied into the view model's own properties so the page
                // can show it apart from the list.
                ShowType = top.ShowType;
                ShowPercentage = top.ShowPercentage;
                FrameWidth = top.FrameWidth;
                FrameGradientFirstColor = top.FrameGradientFirstColor;
                FrameGradientSecondColor = top.FrameGradientSecondColor;
            }
        }

        private async Task LoadWatchList()
        {
            // Replaced rather than cleared, so the page rebinds to a new, empty collection before
            // the two calls fill it.
            YourWatchlistData = new ObservableCollection<SearchData>();
            // Fetches the list once for each of the show types 1 and 2 and merges the results.
            foreach (int showType in new[] { 1, 2 })
            {
                GetWatchingListResponse response = await ServiceUtil.GetWatchingList(showType, CommonUtils.UserDetails.UserId).ConfigureAwait(true);
                if (response != null && response.Data != null)
                {
                    // Skips any ShowId already added, including one returned by the other show
                    // type's call, so the first occurrence wins.
                    foreach (var show in response.Data.Where(x => !YourWatchlistData.Any(y => y.ShowId == x.ShowId)))
                    {
                        YourWatchlistData.Add(new SearchData { ShowName = show.Show, ShowId = show.ShowId, PosterURL = show.PosterPath, Platform = show.Platform, TvdbId = show.Tvdbid, ShowType = show.ShowType, PromptCount = show.PromptCount });
                    }
                }
            }
            // Null when the watch list is empty.
            PosterURL = YourWatchlistData.FirstOrDefault()?.PosterURL;
        }

        /// <summary>
        /// Fills the personal info form from the user's profile on the server and the country list.
        /// </summary>
        public async void GetPersonalInfo()
        {
            try
            {
                IsBusy = true;
                var user = CommonUtils.UserDetails;
                // The screen name comes from the cached user, not from the server reply.
                ScreenName = user.UserName;
                var profile = await ServiceUtil.GetUserProfileData(user.UserId).ConfigureAwait(true);
                DateTime date;
                // A missing or unparsable date leaves BirthDate untouched, so SaveProfile will
                // refuse to save until a date is picked.
                if (DateTime.TryParse(profile?.UserDetails?.DateOfBirth, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    BirthDate = date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    SelectedBirthDate = date;
                }
                // Pre-selects the gender and state rows whose names match the server values; with
                // no match nothing is selected and stateId stays 0.
                var gender = GenderList.FirstOrDefault(x => x.name == profile?.UserDetails?.Gender);
                if (gender != null)
                {
                    SelectedGenderCommandClick(gender);
                }
                var state = StatesList.FirstOrDefault(x => x.name == profile?.UserDetails?.Location);
                if (state != null)
                {
                    SelectedStateCommandClick(state);
                }
                // Country is set before the list loads so the matching row can be found and
                // selected by name below.
                Country = profile?.UserDetails?.Country;
                AllCountryResponseModel countries = await ServiceUtil.GetAllCountryListData().ConfigureAwait(true);
                if (countries != null && countries.Data != null)
                {
                    // Country rows use ImageHeight 8, while state and gender rows use 12.
                    CountryList = new ObservableCollection<StateData>(countries.Data.Select(item => new StateData { CountryId = item.Id, CountryName = item.CountryName, CountryCode = item.CountryCode, RadioImage = AppResource.Radio1Text, ImageHeight = 8 }));
                    var selected = CountryList.FirstOrDefault(x => x.CountryName == Country);
                    if (selected != null)
                    {
                        SelectedCountryCommandClick(selected);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(GetPersonalInfo), ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public void SelectedStateCommandClick(StateData stateData)
        {
            // Passes the row and its list to CommonUtils.SelectRadioRow, then copies the name and
            // id this view model needs.
            CommonUtils.SelectRadioRow(StatesList, stateData);
            Location = stateData.name;
            // State rows always get a StateId in the constructor; Convert.ToInt32 returns 0 for a
            // null string.
            stateId = Convert.ToInt32(stateData.StateId);
        }

        public void SelectedGenderCommandClick(StateData stateData)
        {
            CommonUtils.SelectRadioRow(GenderList, stateData);
            Gender = stateData.name;
        }

        public void SelectedCountryCommandClick(StateData stateData)
        {
            CommonUtils.SelectRadioRow(CountryList, stateData);
            Country = stateData.CountryName;
            // Also stored in CommonUtils.SelectedCountry, so code outside this view model can read
            // the choice.
            CommonUtils.SelectedCountry = stateData.CountryName;
        }

        /// <summary>
        /// Saves birth date, gender, state and country through UploadProfileDetails and returns to
        /// the profile.
        /// </summary>
        private async Task SaveProfile()
        {
            try
            {
                DateTime date;
                // Returns silently while another command is running or when BirthDate is not in
                // MM/dd/yyyy form; no alert is shown.
                if (!isCommandWork || !DateTime.TryParseExact(BirthDate, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    return;
                }
                isCommandWork = false;
                IsBusy = true;
                var user = CommonUtils.UserDetails;
                CommonResponseModel response;
                using (UploadProfileRequest request = new UploadProfileRequest())
                {
                    request.UserId = user.UserId;
                    request.UserName = user.UserName;
                    request.Email = user.Email;
                    // The server gets yyyy-MM-dd, so picking 03/15/1990 sends "1990-03-15".
                    request.BirthDate = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    request.Gender = Gender;
                    request.Location = Location;
                    request.Country = Country;
                    // For that date the call gets day 15 and "March"; InvariantCulture keeps the
                    // month name in English on every device.
                    request.Horoscope = CommonUtils.GetZodiacData(date.Day, date.ToString("MMMM", CultureInfo.InvariantCulture));
                    request.Generation = CommonUtils.GetGeneration(date.Year);
                    request.Region = stateId == 0 ? user.Region : CommonUtils.GetStateRegion(stateId);
                    response = await ServiceUtil.UploadProfileDetails(request).ConfigureAwait(true);
                    if (response != null && response.StatusCode == 200)
                    {
                        // The cached user is updated only after a 200 reply, so a failed save
                        // leaves the local copy as it was.
                        user.DateOfBirth = request.BirthDate;
                        user.Gender = Gender;
                        user.Location = Location;
                        user.Horoscope = request.Horoscope;
                        user.Generation = request.Generation;
                        user.Region = request.Region;
                    }
                }
                // Cleared before navigating or alerting so the busy indicator is gone by then; the
                // finally clears it again.
                IsBusy = false;
                if (response != null && response.StatusCode == 200)
                {
                    await PopPage().ConfigureAwait(true);
                }
                else
                {
                    // response may be null here, and then the alert gets a null message.
                    CommonUtils.DisplayAlert(response?.Message);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(SaveProfile), ex);
            }
            finally
            {
                IsBusy = false;
                isCommandWork = true;
            }
        }

        public void BackButtonClick()
        {
            // Leaving the page drops the picker flag, so a stale picker value cannot overwrite
            // BirthDate on the next visit.
            isPickerUsed = false;
            IsDeleteVisible = false;
            IsLogoutVisible = false;
        }

        /// <summary>
        /// Logs out: the server forgets the device token, the saved login is cleared and the app
        /// starts again at the welcome page.
        /// </summary>
        private async Task SignOut()
        {
            try
            {
                IsLogoutVisible = false;
                IsBusy = true;
                // The reply is not checked; login is cleared whenever this call returns without
                // throwing, but if it throws ClearLogin is skipped.
                await MessageAndProfileServiceUtil.UserDeleteToken().ConfigureAwait(true);
                ClearLogin();
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(SignOut), ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task DeleteAccount()
        {
            try
            {
                IsDeleteVisible = false;
                IsBusy = true;
                var response = await MessageAndProfileServiceUtil.DeleteAccountOfUser(CommonUtils.UserDetails.UserId).ConfigureAwait(true);
                // Local login is cleared only after the server confirms the deletion with 200;
                // otherwise the user stays signed in and sees the message.
                if (response != null && response.StatusCode == 200)
                {
                    ClearLogin();
                }
                else
                {
                    CommonUtils.DisplayAlert(response?.Message);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(DeleteAccount), ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void ClearLogin()
        {
            CommonUtils.TempWtchingListData = new ObservableCollection<SearchData>();
            CommonUtils.SearchedData = new ObservableCollection<SearchData>();
            // Replaced with an empty UserData rather than null, so code reading
            // CommonUtils.UserDetails afterwards gets empty fields.
            CommonUtils.UserDetails = new UserData();
            CommonUtils.RemovePrefrences(AppResource.UserAlreadyLoggedInText);
            CommonUtils.RemovePrefrences(AppResource.UserIDText);
            CommonUtils.RemovePrefrences(AppResource.PhoneNumberText);
            CommonUtils.RemovePrefrences(AppResource.UserNameText);
            CommonUtils.RemovePrefrences(AppResource.TokenText);
            // The FromPage preference is set back to 0, not removed like the other keys.
            Preferences.Set(AppResource.FromPageText, 0);
            // A new navigation stack replaces the old one, so Back cannot return to the signed-in
            // pages.
            Application.Current.MainPage = new NavigationPage(new WelcomePage());
        }

        private async Task PushPage(Page page)
        {
            try
            {
                // A second tap while a push or save is running is ignored instead of pushing a
                // duplicate page.
                if (isCommandWork)
                {
                    isCommandWork = false;
                    await Application.Current.MainPage.Navigation.PushAsync(page).ConfigureAwait(true);
                    isCommandWork = true;
                }
            }
            catch (Exception ex)
            {
                // Reset here because the line after the push is skipped when the push throws,
                // which would otherwise block every later navigation.
                isCommandWork = true;
                LogManager.Savelog(nameof(PushPage), ex);
            }
        }

        private async Task PopPage()
        {
            try
            {
                // Navigation errors are only logged; the caller continues as if the pop succeeded.
                await Application.Current.MainPage.Navigation.PopAsync().ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(PopPage), ex);
            }
        }
    }
}

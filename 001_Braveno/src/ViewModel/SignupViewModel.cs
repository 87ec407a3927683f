/*
 * Runs a three-step sign-up whose steps hand data to each other through CommonUtils. The phone
 * step checks the number, posts a SignupRequest and requests a verification code. The code step
 * copies the new user id into that request. The profile step validates the screen name, fills in
 * the rest of the request and the user details, then pushes the interest page. The country, state
 * and gender pickers mark one row and copy its values, and the country list loads at construction
 * with a default choice.
 */
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Models;
using Braveno.Services.AmplitudeServices;
using Braveno.Utility;
using Braveno.Views;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static Braveno.Services.SharedServices;

namespace Braveno.ViewModel
{
    public class SignupViewModel : BaseViewModel
    {
        /// <summary>
        /// Guard shared by the three Next actions: each sets it false while running and back to
        /// true when done or failed, so repeated taps during a call are ignored.
        /// </summary>
        public bool isCommanWork = true;
        public Amplitude amplitude = new Amplitude("");

        #region DataMember
        private string phoneNumber;
        private string emailEntryText;
        private string verificatioCode;
        private string phoneNumberErrorText;
        private string countryName;
        private string countrycode;
        private string userName;
        private string gender;
        private string location;
        private string screenNameErrorText;
        /// <summary>
        /// Starts at today, which ProfileNextClick rejects, so an earlier date has to be picked.
        /// </summary>
        private DateTime birthDate = DateTime.Today;
        /// <summary>
        /// One-based state number from the chosen StateList row; it feeds both region lookups in
        /// ProfileNextClick.
        /// </summary>
        private int stateId;
        private bool isNextButtonEnabled;
        private bool isNextOTPButtonEnabled;
        private bool isInvalidCodeError;
        private bool isPhoneErrorVisible;
        private bool isPhoneLabelVisible;
        private bool isEmailErrorVisible;
        private bool isSignUpVisible;
        private bool isVerifyVisible;
        private bool isResendOTP;
        private bool isCountryFrameVisible;
        private bool isStateFrameVisible;
        private bool isNextButtonEnable;
        private bool isSaveButtonDisable;
        private bool isScreenNameErrorVisible;
        private Color screenNameEntryBorderColor;
        private Color birthDateEntryBorderColor;
        private Color birthDateEntryColor;
        private ObservableCollection<StateData> allCountryList;
        private ObservableCollection<StateData> stateList;
        private ObservableCollection<StateData> genderList;
        #endregion

        #region Commands
        public ICommand BackCommand { get; set; }
        public ICommand PhoneNextCommand { get; set; }
        public ICommand OTPNextCommand { get; set; }
        public ICommand ResendCodeCommand { get; set; }
        public ICommand ProfileNextCommand { get; set; }
        public ICommand PrivacyURLCommand { get; set; }
        public ICommand TermsOfServiceCommand { get; set; }
        public ICommand PolicyBackCommand { get; set; }
        public ICommand PDFBackCommand { get; set; }
        public ICommand SelectCountryNameCommand { get; set; }
        public ICommand SelectStateNameCommand { get; set; }
        public ICommand ClosePopupCommand { get; set; }
        public ICommand SelectedCountryCommand { get; set; }
        public ICommand SelectedStateCommand { get; set; }
        public ICommand SelectedGenderCommand { get; set; }
        #endregion

        /// <summary>
        /// An exception during setup is logged, and any command assigned after the failing line
        /// stays null.
        /// </summary>
        public SignupViewModel()
        {
            try
            {
                Amplitude.Initialize("YOUR_AMPLITUDE_API_KEY");
                IsSignUpVisible = true;
                // Gender and Location start as placeholder texts; ProfileNextClick treats any
                // other value as a made choice.
                Gender = AppResource.Gender;
                Location = AppResource.StateText;
                PhoneNumberBorderColor = Color.FromHex("#C3CAD2");
                EmailBorderColor = Color.FromHex("#C3CAD2");
                ScreenNameEntryBorderColor = Color.LightGray;
                GradientFirstColor = Color.FromHex("#d4fcf4");
                GradientSecondColor = Color.FromHex("#e4fcdc");
                // StateId is the name's one-based position as text, so the third name gets "3";
                // gender rows get no id.
                StateList = new ObservableCollection<StateData>(CommonUtils.StateNames.Select((name, index) => new StateData { name = name, StateId = (index + 1).ToString(), RadioImage = AppResource.Radio1Text, ImageHeight = 12 }));
                GenderList = new ObservableCollection<StateData>(CommonUtils.GenderNames.Select(name => new StateData { name = name, RadioImage = AppResource.Radio1Text, ImageHeight = 12 }));
                // Started without waiting: it returns at its first await and later fills
                // AllCountryList and picks the default country, possibly after the commands below
                // are set.
                GetCountryCodeList();

                // Each lambda awaits on the UI context; the called methods catch and log their own
                // exceptions.
                BackCommand = new Command(async () => await BackClick().ConfigureAwait(true));
                PhoneNextCommand = new Command(async () => await PhoneNextClick().ConfigureAwait(true));
                OTPNextCommand = new Command(async () => await OTPNextClick().ConfigureAwait(true));
                ResendCodeCommand = new Command(async () => await SendCode().ConfigureAwait(true));
                ProfileNextCommand = new Command(async () => await ProfileNextClick().ConfigureAwait(true));
                PrivacyURLCommand = new Command(async () => await PushPage(new PDFPrivacy()).ConfigureAwait(true));
                TermsOfServiceCommand = new Command(async () => await PushPage(new PDFWebView()).ConfigureAwait(true));
                PolicyBackCommand = new Command(async () => await BackClick().ConfigureAwait(true));
                PDFBackCommand = new Command(async () => await BackClick().ConfigureAwait(true));
                // The picker frames are opened here and closed by the selection handlers.
                SelectCountryNameCommand = new Command(() => IsCountryFrameVisible = true);
                SelectStateNameCommand = new Command(() => IsStateFrameVisible = true);
                ClosePopupCommand = new Command(() => IsCountryFrameVisible = false);
                // Typed commands pass the tapped StateData row straight to the handlers.
                SelectedCountryCommand = new Command<StateData>(SelectedCountryCommandClick);
                SelectedStateCommand = new Command<StateData>(SelectedStateCommandClick);
                SelectedGenderCommand = new Command<StateData>(SelectedGenderCommandClick);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SignupViewModel", ex);
            }
        }

        #region PublicProperty
        public string PhoneNumber
        {
            get => phoneNumber;
            // Any edit hides the phone error, which lets PhoneNextClick proceed again until
            // ChekPhoneNumber runs.
            set
            {
                phoneNumber = value;
                IsPhoneErrorVisible = false;
                OnPropertyChanged(nameof(PhoneNumber));
            }
        }

        public string EmailEntryText
        {
            get => emailEntryText;
            set { emailEntryText = value; OnPropertyChanged(nameof(EmailEntryText)); }
        }

        public string VerificatioCode
        {
            get => verificatioCode;
            set { verificatioCode = value; OnPropertyChanged(nameof(VerificatioCode)); }
        }

        public string PhoneNumberErrorText
        {
            get => phoneNumberErrorText;
            set { phoneNumberErrorText = value; OnPropertyChanged(nameof(PhoneNumberErrorText)); }
        }

        public string CountryName
        {
            get => countryName;
            set { countryName = value; OnPropertyChanged(nameof(CountryName)); }
        }

        public string Countrycode
        {
            get => countrycode;
            set { countrycode = value; OnPropertyChanged(nameof(Countrycode)); }
        }

        public string UserName
        {
            get => userName;
            set { userName = value; OnPropertyChanged(nameof(UserName)); }
        }

        public string Gender
        {
            get => gender;
            set { gender = value; OnPropertyChanged(nameof(Gender)); }
        }

        public string Location
        {
            get => location;
            set { location = value; OnPropertyChanged(nameof(Location)); }
        }

        public string ScreenNameErrorText
        {
            get => screenNameErrorText;
            set { screenNameErrorText = value; OnPropertyChanged(nameof(ScreenNameErrorText)); }
        }

        public DateTime BirthDate
        {
            get => birthDate;
            set { birthDate = value; OnPropertyChanged(nameof(BirthDate)); }
        }

        public bool IsNextButtonEnabled
        {
            get => isNextButtonEnabled;
            set { isNextButtonEnabled = value; OnPropertyChanged(nameof(IsNextButtonEnabled)); }
        }

        public bool IsNextOTPButtonEnabled
        {
            get => isNextOTPButtonEnabled;
            set { isNextOTPButtonEnabled = value; OnPropertyChanged(nameof(IsNextOTPButtonEnabled)); }
        }

        public bool IsInvalidCodeError
        {
            get => isInvalidCodeError;
            set { isInvalidCodeError = value; OnPropertyChanged(nameof(IsInvalidCodeError)); }
        }

        public bool IsPhoneErrorVisible
        {
            get => isPhoneErrorVisible;
            set { isPhoneErrorVisible = value; OnPropertyChanged(nameof(IsPhoneErrorVisible)); }
        }

        public bool IsPhoneLabelVisible
        {
            get => isPhoneLabelVisible;
            set { isPhoneLabelVisible = value; OnPropertyChanged(nameof(IsPhoneLabelVisible)); }
        }

        public bool IsEmailErrorVisible
        {
            get => isEmailErrorVisible;
            set { isEmailErrorVisible = value; OnPropertyChanged(nameof(IsEmailErrorVisible)); }
        }

        public bool IsSignUpVisible
        {
            get => isSignUpVisible;
            set { isSignUpVisible = value; OnPropertyChanged(nameof(IsSignUpVisible)); }
        }

        public bool IsVerifyVisible
        {
            get => isVerifyVisible;
            set { isVerifyVisible = value; OnPropertyChanged(nameof(IsVerifyVisible)); }
        }

        public bool IsResendOTP
        {
            get => isResendOTP;
            set { isResendOTP = value; OnPropertyChanged(nameof(IsResendOTP)); }
        }

        public bool IsCountryFrameVisible
        {
            get => isCountryFrameVisible;
            set { isCountryFrameVisible = value; OnPropertyChanged(nameof(IsCountryFrameVisible)); }
        }

        public bool IsStateFrameVisible
        {
            get => isStateFrameVisible;
            set { isStateFrameVisible = value; OnPropertyChanged(nameof(IsStateFrameVisible)); }
        }

        public bool IsNextButtonEnable
        {
            get => isNextButtonEnable;
            set { isNextButtonEnable = value; OnPropertyChanged(nameof(IsNextButtonEnable)); }
        }

        public bool IsSaveButtonDisable
        {
            get => isSaveButtonDisable;
            set { isSaveButtonDisable = value; OnPropertyChanged(nameof(IsSaveButtonDisable)); }
        }

        public bool IsScreenNameErrorVisible
        {
            get => isScreenNameErrorVisible;
            set { isScreenNameErrorVisible = value; OnPropertyChanged(nameof(IsScreenNameErrorVisible)); }
        }

        public Color GradientFirstColor
        {
            get => gradientFirstColor;
            set { gradientFirstColor = value; OnPropertyChanged(nameof(GradientFirstColor)); }
        }

        public Color GradientSecondColor
        {
            get => gradientSecondColor;
            set { gradientSecondColor = value; OnPropertyChanged(nameof(GradientSecondColor)); }
        }

        public Color PhoneNumberBorderColor
        {
            get => phoneNumberBorderColor;
            set { phoneNumberBorderColor = value; OnPropertyChanged(nameof(PhoneNumberBorderColor)); }
        }

        public Color EmailBorderColor
        {
            get => emailBorderColor;
            set { emailBorderColor = value; OnPropertyChanged(nameof(EmailBorderColor)); }
        }

        public Color OTPBttonFirstGradient
        {
            get => oTPBttonFirstGradient;
            set { oTPBttonFirstGradient = value; OnPropertyChanged(nameof(OTPBttonFirstGradient)); }
        }

        public Color OTPBttonSecondGradient
        {
            get => oTPBttonSecondGradient;
            set { oTPBttonSecondGradient = value; OnPropertyChanged(nameof(OTPBttonSecondGradient)); }
        }

        public Color ScreenNameEntryBorderColor
        {
            get => screenNameEntryBorderColor;
            set { screenNameEntryBorderColor = value; OnPropertyChanged(nameof(ScreenNameEntryBorderColor)); }
        }

        public Color BirthDateEntryBorderColor
        {
            get => birthDateEntryBorderColor;
            set { birthDateEntryBorderColor = value; OnPropertyChanged(nameof(BirthDateEntryBorderColor)); }
        }

        public Color BirthDateEntryColor
        {
            get => birthDateEntryColor;
            set { birthDateEntryColor = value; OnPropertyChanged(nameof(BirthDateEntryColor)); }
        }

        public ObservableCollection<StateData> AllCountryList
        {
            get => allCountryList;
            set { allCountryList = value; OnPropertyChanged(nameof(AllCountryList)); }
        }

        public ObservableCollection<StateData> StateList
        {
            get => stateList;
            set { stateList = value; OnPropertyChanged(nameof(StateList)); }
        }

        public ObservableCollection<StateData> GenderList
        {
            get => genderList;
            set { genderList = value; OnPropertyChanged(nameof(GenderList)); }
        }
        #endregion

        #region CommandClickEvent
        private async void GetCountryCodeList()
        {
            try
            {
                // A null response throws and is only logged, leaving AllCountryList unset and no
                // country chosen.
                AllCountryResponseModel getcountryCodeList = await ServiceUtil.GetAllCountryListData().ConfigureAwait(true);
                if (getcountryCodeList.Data != null)
                {
                    // Each server country becomes a radio row; its CountryCode later becomes the
                    // prefix of the phone digits.
                    AllCountryList = new ObservableCollection<StateData>(getcountryCodeList.Data.Select(item => new StateData
                    {
                        CountryId = item.Id,
                        CountryName = item.CountryName,
                        CountryCode = item.CountryCode,
                        RadioImage = AppResource.Radio1Text,
                        ImageHeight = 8,
                    }));
                    // The first country whose name contains this text is selected as if tapped;
                    // when none matches, no default is set and CountryName stays null.
                    var usCountry = AllCountryList.FirstOrDefault(x => x.CountryName.Contains("United States"));
                    if (usCountry != null)
                    {
                        SelectedCountryCommandClick(usCountry);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("GetCountryCodeList", ex);
            }
        }

        /// <summary>
        /// Besides the bound name and code, the name goes to CommonUtils.SelectedCountry, and the
        /// code becomes the prefix used by GetMobileNumber.
        /// </summary>
        public void SelectedCountryCommandClick(StateData stateData)
        {
            CommonUtils.SelectRadioRow(AllCountryList, stateData);
            CountryName = stateData.CountryName;
            Countrycode = stateData.CountryCode;
            CommonUtils.SelectedCountry = stateData.CountryName;
            IsCountryFrameVisible = false;
        }

        public void SelectedStateCommandClick(StateData stateData)
        {
            CommonUtils.SelectRadioRow(StateList, stateData);
            Location = stateData.name;
            IsStateFrameVisible = false;
            // Turns the text id back into a number, e.g. "3" into 3; rows built in the constructor
            // always carry numeric text.
            stateId = Convert.ToInt32(stateData.StateId);
        }

        public void SelectedGenderCommandClick(StateData stateData)
        {
            CommonUtils.SelectRadioRow(GenderList, stateData);
            // Only the gender text is kept, because gender rows have no id.
            Gender = stateData.name;
        }

        /// <summary>
        /// Keeps only the digits of the typed number and prefixes the country code unchanged, e.g.
        /// code "+1" and "(555) 010-0199" give "+15550100199". A null number yields only the code,
        /// and a null code adds nothing.
        /// </summary>
        private string GetMobileNumber()
        {
            return Countrycode + new string((PhoneNumber ?? string.Empty).Where(char.IsDigit).ToArray());
        }

        public async void ChekPhoneNumber()
        {
            try
            {
                // Stored before the check; PhoneNextClick rebuilds the same value the same way.
                CommonUtils.UserMobile = GetMobileNumber();
                bool isRegistered = await ServiceUtil.IsPhoneNumberValid(new CheckPhoneNumberRequest { MobileNo = CommonUtils.UserMobile }).ConfigureAwait(true);
                // A true result counts as already registered: the error shows, Next is disabled,
                // the border gets the error colour and the gradient returns to the constructor's
                // pair. A false result enables Next and switches the border and gradient to the
                // accepted colours.
                IsPhoneErrorVisible = isRegistered;
                IsNextButtonEnabled = !isRegistered;
                if (isRegistered)
                {
                    PhoneNumberErrorText = AppResource.PhoneNumberAlreadyRegisteredPleaseSignInText;
                    PhoneNumberBorderColor = Color.FromHex("#FF4242");
                    GradientFirstColor = Color.FromHex("#d4fcf4");
                    GradientSecondColor = Color.FromHex("#e4fcdc");
                }
                else
                {
                    PhoneNumberBorderColor = Color.FromHex("#00E4F5");
                    GradientFirstColor = Color.FromHex("#00E4F5");
                    GradientSecondColor = Color.FromHex("#D1F505");
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ChekPhoneNumber", ex);
            }
        }

        public async Task PhoneNextClick()
        {
            try
            {
                // Proceeds only when no other Next action runs and no phone error shows;
                // IsNextButtonEnabled is not consulted here.
                if (isCommanWork && !IsPhoneErrorVisible)
                {
                    isCommanWork = false;
                    IsBusy = true;
                    CommonUtils.UserMobile = GetMobileNumber();
                    // This request lives on in CommonUtils and is completed by the later steps; a
                    // null FCM token is sent as empty text.
                    CommonUtils.UserDetailsForAPI = new SignupRequest
                    {
                        PhoneNumber = CommonUtils.UserMobile,
                        Email = EmailEntryText,
                        Country = CountryName,
                        DeviceId = CommonUtils.FCMToken ?? string.Empty,
                        DevicePlatform = Device.RuntimePlatform,
                    };
                    SignupResponse response = await ServiceUtil.UserSignUp(CommonUtils.UserDetailsForAPI).ConfigureAwait(true);
                    // A missing common response or a status other than 200 leaves the user on this
                    // step without requesting a code.
                    if (response.CommonResponseModel != null && response.CommonResponseModel.StatusCode == 200)
                    {
                        await SendCode().ConfigureAwait(true);
                    }
                    // The busy flag and guard are reset here and in the catch, so a failure does
                    // not leave the guard closed.
                    IsBusy = false;
                    isCommanWork = true;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                isCommanWork = true;
                LogManager.Savelog("PhoneNextClick", ex);
            }
        }

        /// <summary>
        /// Also bound to the resend command, so it can run again on the code step; it needs
        /// CommonUtils.UserMobile from the phone step.
        /// </summary>
        public async Task SendCode()
        {
            try
            {
                LoginResponse response = await ServiceUtil.UserLogin(new UserLoginRequest
                {
                    MobileNo = CommonUtils.UserMobile,
                    DeviceId = CommonUtils.FCMToken,
                    DevicePlatform = Device.RuntimePlatform,
                    EmailId = EmailEntryText ?? string.Empty,
                }).ConfigureAwait(true);
                // Only status 200 moves on; any other status keeps the current view and values.
                if (response.StatusCode == 200)
                {
                    // The returned code goes straight into the bound code field.
                    VerificatioCode = response.Otp;
                    // Replaces CommonUtils.UserDetails with a record holding only the id and
                    // number; the profile step adds the rest.
                    CommonUtils.UserDetails = new UserData
                    {
                        UserId = response.UserLoginData.Id,
                        MobileNo = CommonUtils.UserMobile,
                        PhoneNumber = CommonUtils.UserMobile,
                    };
                    // Swaps the phone view for the code view and resets the code step's button and
                    // error state, on each resend as well.
                    IsSignUpVisible = false;
                    IsVerifyVisible = true;
                    IsResendOTP = true;
                    IsNextOTPButtonEnabled = false;
                    IsInvalidCodeError = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SendCode", ex);
            }
        }

        public async Task OTPNextClick()
        {
            try
            {
                // Only IsInvalidCodeError blocks this step; the code text itself is not compared
                // here.
                if (isCommanWork && !IsInvalidCodeError)
                {
                    isCommanWork = false;
                    // Needs UserDetailsForAPI from PhoneNextClick and UserDetails from SendCode;
                    // if either is null, the exception is logged and the guard reopened.
                    CommonUtils.UserDetailsForAPI.UserId = CommonUtils.UserDetails.UserId;
                    CommonUtils.UserDetailsForAPI.PhoneNumberConfirmed = true;
                    // PushPage logs its own failures, so the guard is reopened even when
                    // navigation fails.
                    await PushPage(new SetupProfilePage()).ConfigureAwait(true);
                    isCommanWork = true;
                }
            }
            catch (Exception ex)
            {
                isCommanWork = true;
                LogManager.Savelog("OTPNextClick", ex);
            }
        }

        public async Task ProfileNextClick()
        {
            try
            {
                // All conditions must hold: no email error, a non-empty screen name, a birth date
                // strictly before today (today itself fails), and a state and gender other than
                // the placeholders. Failing any one does nothing and shows no message.
                if (isCommanWork && !IsEmailErrorVisible && !string.IsNullOrEmpty(UserName) && BirthDate.Date < DateTime.Today && Location != AppResource.StateText && Gender != AppResource.Gender)
                {
                    isCommanWork = false;
                    IsBusy = true;
                    // IsBusy is cleared right after the check, before the result is shown.
                    bool isScreenNameValid = await ServiceUtil.IsScreenNameValid(UserName).ConfigureAwait(true);
                    IsBusy = false;
                    if (!isScreenNameValid)
                    {
                        // A taken name shows the error, marks the border and disables the button,
                        // leaving the request untouched.
                        IsScreenNameErrorVisible = true;
                        ScreenNameErrorText = AppResource.ScreenNameAlreadyTakenText;
                        ScreenNameEntryBorderColor = Color.FromHex("#FF4242");
                        IsNextButtonEnable = false;
                    }
                    else
                    {
                        IsScreenNameErrorVisible = false;
                        var request = CommonUtils.UserDetailsForAPI;
                        request.UserName = UserName;
                        // A blank email entry keeps the email stored at the phone step.
                        request.Email = string.IsNullOrWhiteSpace(EmailEntryText) ? request.Email : EmailEntryText;
                        // The invariant culture keeps this as yyyy-MM-dd digits whatever the
                        // device language, e.g. 7 March 1990 becomes "1990-03-07".
                        request.BirthDate = BirthDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                        request.Gender = Gender;
                        request.Location = Location;
                        request.Country = CountryName;
                        // For 7 March 1990 the zodiac lookup gets 7 and "March", the English month
                        // name from the invariant culture, and the generation lookup gets 1990.
                        request.Horoscope = CommonUtils.GetZodiacData(BirthDate.Day, BirthDate.ToString("MMMM", CultureInfo.InvariantCulture));
                        request.Generation = CommonUtils.GetGeneration(BirthDate.Year);
                        // stateId is set once Location has left its placeholder, since in this
                        // class only the state handler changes Location after construction.
                        request.Region = CommonUtils.GetStateRegion(stateId);
                        request.FederalRegion = CommonUtils.GetFederalRegion(stateId);
                        // Mirrored into CommonUtils.UserDetails, with the email and birth date
                        // taken from the request as just resolved.
                        CommonUtils.UserDetails.UserName = UserName;
                        CommonUtils.UserDetails.Email = request.Email;
                        CommonUtils.UserDetails.Gender = Gender;
                        CommonUtils.UserDetails.Location = Location;
                        CommonUtils.UserDetails.DateOfBirth = request.BirthDate;
                        await PushPage(new WatchingInterestPage()).ConfigureAwait(true);
                    }
                    // Reopened on both the taken-name path and the success path.
                    isCommanWork = true;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                isCommanWork = true;
                LogManager.Savelog("ProfileNextClick", ex);
            }
        }

        /// <summary>
        /// Catches and logs navigation errors, so callers carry on as if the push had succeeded.
        /// </summary>
        private async Task PushPage(Page page)
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(page).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("PushPage", ex);
            }
        }

        /// <summary>
        /// Pops the current page for all three back commands; a failed pop is only logged.
        /// </summary>
        public async Task BackClick()
        {
            try
            {
                await Application.Current.MainPage.Navigation.PopAsync().ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("BackClick", ex);
            }
        }
        #endregion
    }
}

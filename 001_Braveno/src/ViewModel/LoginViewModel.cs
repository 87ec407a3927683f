/*
 * Drives a phone-number sign-in screen with Xamarin.Forms data binding: the view binds to the
 * bindable properties and invokes the ICommands, and each setter raises PropertyChanged so the
 * view redraws. The usual flow is: pick a country and type a number, tick the terms checkbox, then
 * SignInClicked sends the country code plus the number's digits to the login service and switches
 * the screen to the verification step. It also fills the static CommonUtils.UserDetails and starts
 * a one-second countdown that ends by offering a resend. OTPButtonClicked then connects chat and
 * replaces the main page. It relies on the state SignInClicked left in CommonUtils and saves that
 * state to preferences. CommonUtils is the shared store through which the user, phone number and
 * country reach other screens.
 */
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Braveno.Interfaces;
using Braveno.Services.ServicesChat;
using static Braveno.Services.SharedServices;
using Braveno.APIServices.APIModel;
using Braveno.Helper;
using Braveno.Models;
using System.Collections.ObjectModel;
using Braveno.Utility;
using System.Runtime.Serialization;
using Braveno.Views;
using Braveno.AppLog;
using Braveno.Services.AmplitudeServices;


namespace Braveno.ViewModel
{
    /// <summary>
    /// View model for the login screen; inherits IsBusy, OnPropertyChanged and the colour backing
    /// fields from BaseViewModel.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Re-entry guard for the Privacy and Terms commands: set to false while a navigation is
        /// pending so repeated taps during the delay do nothing.
        /// </summary>
        public bool isCommanWork = true;
        /// <summary>
        /// Analytics client shared by every Track call in this class; events go out with
        /// CommonUtils.AmplitudeProperties as their properties.
        /// </summary>
        public Amplitude amplitude = new Amplitude("");
        public Page ParentPage { get; set; }

        #region DataMember
        private string checkBoxImage;
        private bool isEmailLabelVisible;
        private string emailEntryText;
        private bool isInvalidCodeError;
        private bool isResendOTP;
        private bool isSignInEnabled;
        private string verificatioCode;
        private bool isOtpSubmitButtonEnabled;
        private string resendOtpTimer;
        private bool isPhoneErrorVisible;
        private bool isEmailErrorVisible;
        private string phoneNumberErrorText;
        private string mobileNumber;
        private bool isTimerShow;
        private string otp;
        private bool isSignupVisible;
        private bool isVerifyVisible;
        private bool isPhoneLabelVisible;
        private bool isCountryFrameVisible;
        private ObservableCollection<StateData> allCountryList;
        private string countryName;
        private string countrycode;
        private StateData selectedCountry;
        /// <summary>
        /// Countdown state for the resend timer, kept as hours, minutes and seconds; StartTimer
        /// overwrites all three at the start of each run.
        /// </summary>
        private int hour;
        /// <summary>
        /// Seconds left in the current minute; the Device timer callback decrements it once per
        /// tick.
        /// </summary>
        private int counter = 60;
        private int mins;
        /// <summary>
        /// Cancel flag read on every tick: a value of 1 makes the callback return false, which
        /// stops the Device timer. StartTimer resets it to 0.
        /// </summary>
        private int isTimerCancel;
        #endregion

        #region PublicMethod
        public ICommand BackCommand { get; set; }
        public ICommand OTPCommand { get; set; }
        public ICommand SignUpCommand { get; set; }
        public ICommand SignInCommand { get; set; }
        public ICommand ResendCodeCommand { get; set; }
        public ICommand PrivacyURLCommand { get; set; }
        public ICommand TermsOfServiceCommand { get; set; }
        public ICommand ClosePopupCommand { get; set; }
        public ICommand SelectedCountryCommand { get; set; }
        public ICommand CountrySaveSelectionCommand { get; set; }
        public ICommand SelectCountryNameCommand { get; set; }
        public ICommand CheckBoxImageCommand { get; set; }

        #endregion

        /// <summary>
        /// Sets the initial look of the phone step (sign-up section shown, verify section hidden,
        /// sign-in disabled), starts loading the countries and wires every command; any exception
        /// is logged instead of thrown.
        /// </summary>
        public LoginViewModel()
        {
            try
            {
                Amplitude.Initialize("YOUR_AMPLITUDE_API_KEY");

                IsPhoneLabelVisible = false;
                CheckBoxImage = AppResource.UncheckedText;
                // Fire-and-forget: GetCountryCodeList is async void, so the constructor returns
                // before the country list arrives and the list is assigned later.
                GetCountryCodeList();
                PhoneNumberBorderColor = Color.FromHex("#C3CAD2");
                EmailBorderColor = Color.FromHex("#C3CAD2");
                GradientFirstColor = Color.FromHex("#d4fcf4");
                GradientSecondColor = Color.FromHex("#e4fcdc");
                // Sign-in starts disabled; only CheckBoxImageCommandClick, ChekPhoneNumber or the
                // VerificationCode setter turn it on.
                IsSignInEnabled = false;
                SignInButtonColor = Color.FromHex("#C3CAD2");
                IsSignUpVisible = true;
                IsVerifyVisible = false;

                //Commands
                BackCommand = new Command(BackButtonClick);
                OTPCommand = new Command(OTPButtonClicked);
                // Awaited inside a lambda so SignUpClicked's task is observed; the command still
                // does not wait for it to finish.
                SignUpCommand = new Command(async () => await SignUpClicked().ConfigureAwait(false));
                SignInCommand = new Command(async () => await SignInClicked().ConfigureAwait(false));
                // Unlike the other async commands this one keeps ConfigureAwait(true), so the
                // awaited continuation returns to the captured context.
                ResendCodeCommand = new Command(async () => await ResendCode().ConfigureAwait(true));
                PrivacyURLCommand = new Command(PrivacyURLClicked);
                ClosePopupCommand = new Command(ClosePopup);
                TermsOfServiceCommand = new Command(TermsOfServiceClicked);
                // Typed command: the view passes the tapped StateData as the parameter.
                SelectedCountryCommand = new Command<StateData>((StateData stateData) => SelectedCountryCommandClick(stateData));
                CountrySaveSelectionCommand = new Command(CountrySaveSelectionCommandClick);
                SelectCountryNameCommand = new Command(SelectCountryCommandClick);
                CheckBoxImageCommand = new Command(CheckBoxImageCommandClick);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("LoginViewModel", ex);
            }
        }

        #region PublicProperty

        public string CheckBoxImage
        {
            get
            {
                return checkBoxImage;
            }
            set
            {
                checkBoxImage = value;
                OnPropertyChanged("CheckBoxImage");
            }
        }

        public bool IsEmailLabelVisible
        {
            get
            {
                return isEmailLabelVisible;
            }
            set
            {
                isEmailLabelVisible = value;
                OnPropertyChanged("IsEmailLabelVisible");
            }
        }

        /// <summary>
        /// Writing the email also restyles it: an empty or null value sets one border colour, shows
        /// the email error and hides the floating label; any text reverses all three.
        /// </summary>
        public string EmailEntryText
        {
            get
            {
                return emailEntryText;
            }
            set
            {
                emailEntryText = value;

                if (string.IsNullOrEmpty(EmailEntryText))
                {
                    EmailBorderColor = Color.FromHex("#E9E9E9");
                }
                else
                {
                    EmailBorderColor = Color.FromHex("#00E4F5");

                }

                // The label and the error flag are always opposite to each other, since both come
                // from the same IsNullOrEmpty test.
                IsEmailLabelVisible = !string.IsNullOrEmpty(EmailEntryText);
                IsEmailErrorVisible = string.IsNullOrEmpty(EmailEntryText);
                OnPropertyChanged("EmailEntryText");
            }
        }

        public Color GradientFirstColor
        {
            get
            {
                return gradientFirstColor;
            }
            set
            {
                gradientFirstColor = value;
                OnPropertyChanged("GradientFirstColor");
            }
        }
        public bool IsInvalidCodeError
        {
            get
            {
                return isInvalidCodeError;
            }
            set
            {
                isInvalidCodeError = value;
                OnPropertyChanged("IsInvalidCodeError");
            }
        }

        public Color GradientSecondColor
        {
            get
            {
                return gradientSecondColor;
            }
            set
            {
                gradientSecondColor = value;
                OnPropertyChanged("GradientSecondColor");
            }
        }

        public Color PhoneNumberBorderColor
        {
            get
            {
                return phoneNumberBorderColor;
            }
            set
            {
                phoneNumberBorderColor = value;
                OnPropertyChanged("PhoneNumberBorderColor");
            }
        }

        public Color EmailBorderColor
        {
            get
            {
                return emailBorderColor;
            }
            set
            {
                emailBorderColor = value;
                OnPropertyChanged("EmailBorderColor");
            }
        }


        public Color OTPBttonFirstGradient
        {
            get
            {
                return oTPBttonFirstGradient;
            }
            set
            {
                oTPBttonFirstGradient = value;
                OnPropertyChanged("OTPBttonFirstGradient");
            }
        }


        public Color OTPBttonSecondGradient
        {
            get
            {
                return oTPBttonSecondGradient;
            }
            set
            {
                oTPBttonSecondGradient = value;
                OnPropertyChanged("OTPBttonSecondGradient");
            }
        }

        public bool IsResendOTP
        {
            get
            {
                return isResendOTP;
            }
            set
            {
                isResendOTP = value;
                OnPropertyChanged("IsResendOTP");
            }
        }

        public bool IsSignInEnabled
        {
            get
            {
                return isSignInEnabled;
            }
            set
            {
                isSignInEnabled = value;
                OnPropertyChanged("IsSignInEnabled");
            }
        }

        /// <summary>
        /// The code the server returns (or the user edits) for the verify step; its length controls
        /// whether sign-in is enabled.
        /// </summary>
        public string VerificationCode
        {
            get
            {
                return verificatioCode;
            }
            set
            {
                verificatioCode = value;

                try
                {
                    // A null value leaves the enabled state and button colour as they were and
                    // only raises the change notification.
                    if (verificatioCode != null)
                    {
                        // Four or more characters are needed: "123" disables sign-in and sets the
                        // disabled colour, "1234" enables it and sets the active colour.
                        IsSignInEnabled = verificatioCode.Length > 3;
                        SignInButtonColor = verificatioCode.Length > 3 ? Color.FromHex("#2D9BF0") : Color.FromHex("#C3CAD2");
                    }
                }
                catch (Exception ex)
                {
                    LogManager.Savelog("MobileNumber", ex);
                }
                OnPropertyChanged("VerificationCode");
            }
        }


        public bool IsOtpSubmitButtonEnabled
        {
            get
            {
                return isOtpSubmitButtonEnabled;
            }
            set
            {
                isOtpSubmitButtonEnabled = value;
                OnPropertyChanged("IsOtpSubmitButtonEnabled");
            }
        }

        public Color SignInButtonColor
        {
            get
            {
                return signInButtonColor;
            }
            set
            {
                signInButtonColor = value;
                OnPropertyChanged("SignInButtonColor");
            }
        }

        public string ResendOtpTimer
        {
            get
            {
                return resendOtpTimer;
            }
            set
            {
                resendOtpTimer = value;
                OnPropertyChanged("ResendOtpTimer");
            }
        }


        public bool IsPhoneErrorVisible
        {
            get => isPhoneErrorVisible;
            set
            {
                isPhoneErrorVisible = value;
                OnPropertyChanged("IsPhoneErrorVisible");
            }
        }

        public bool IsEmailErrorVisible
        {
            get => isEmailErrorVisible;
            set
            {
                isEmailErrorVisible = value;
                OnPropertyChanged("IsEmailErrorVisible");
            }
        }

        public string PhoneNumberErrorText
        {
            get => phoneNumberErrorText;
            set
            {
                phoneNumberErrorText = value;
                OnPropertyChanged("PhoneNumberErrorText");
            }
        }

        public Color OtpSubmitButtonColor
        {
            get
            {
                return otpSubmitButtonColor;
            }
            set
            {
                otpSubmitButtonColor = value;
                OnPropertyChanged("OtpSubmitButtonColor");
            }
        }

        /// <summary>
        /// Raw phone text as typed, possibly with spaces or punctuation; later steps keep only its
        /// digits.
        /// </summary>
        public string MobileNumber
        {
            get
            {
                return mobileNumber;
            }
            set
            {
                mobileNumber = value;

                try
                {

                    // Any non-null edit hides the verify section and the phone error, so a changed
                    // number has to be validated again.
                    if (mobileNumber != null)
                    {
                        IsVerifyVisible = false;
                        IsPhoneErrorVisible = false;

                    }

                }
                catch (Exception ex)
                {
                    LogManager.Savelog("MobileNumber", ex);
                }

                OnPropertyChanged("MobileNumber");
            }
        }

        public bool IsTimerShow
        {
            get { return isTimerShow; }
            set
            {
                isTimerShow = value;
                OnPropertyChanged("IsTimerShow");
            }
        }

        /// <summary>
        /// Code typed into the OTP box; it uses the same more-than-three-characters rule as
        /// VerificationCode to enable the submit button.
        /// </summary>
        public string OTP
        {
            get { return otp; }
            set
            {
                otp = value;

                try
                {
                    if (otp != null)
                    {
                        // Example: "12" leaves submit disabled with the disabled colour; "1234"
                        // enables it with the active colour.
                        IsOtpSubmitButtonEnabled = otp.Length >3;
                        OtpSubmitButtonColor = otp.Length >3 ? Color.FromHex("#2D9BF0") : Color.FromHex("#C3CAD2");
                    }
                }
                catch (Exception ex)
                {
                    LogManager.Savelog("OTP", ex);
                }
                OnPropertyChanged("OTP");
            }
        }


        public bool IsSignUpVisible
        {
            get { return isSignupVisible; }
            set
            {
                isSignupVisible = value;
                OnPropertyChanged("IsSignUpVisible");
            }
        }

        public bool IsVerifyVisible
        {
            get { return isVerifyVisible; }
            set
            {
                isVerifyVisible = value;
                OnPropertyChanged("IsVerifyVisible");
            }
        }


        public bool IsPhoneLabelVisible
        {
            get
            {
                return isPhoneLabelVisible;
            }
            set
            {
                isPhoneLabelVisible = value;
                OnPropertyChanged("IsPhoneLabelVisible");
            }
        }

        public bool IsCountryFrameVisible
        {
            get
            {
                return isCountryFrameVisible;
            }
            set
            {
                isCountryFrameVisible = value;
                OnPropertyChanged("IsCountryFrameVisible");
            }
        }

        public ObservableCollection<StateData> AllCountryList
        {
            get
            {
                return allCountryList;
            }
            set
            {
                allCountryList = value;
                OnPropertyChanged("AllCountryList");
            }
        }

        public string CountryName
        {
            get
            {
                return countryName;
            }
            set
            {

                countryName = value;

                OnPropertyChanged("CountryName");
            }
        }


        public string Countrycode
        {
            get
            {
                return countrycode;
            }
            set
            {
                countrycode = value;
                OnPropertyChanged("Countrycode");
            }
        }

        public Color GradientLocationFirstColor
        {
            get
            {
                return gradientLocationFirstColor;
            }
            set
            {

                gradientLocationFirstColor = value;
                OnPropertyChanged("GradientLocationFirstColor");
            }
        }

        public Color GradientLocationSecondColor
        {
            get
            {
                return gradientLocationSecondColor;
            }
            set
            {
                gradientLocationSecondColor = value;
                OnPropertyChanged("GradientLocationSecondColor");
            }
        }
        /// <summary>
        /// Setting a country with a non-empty name copies that name into CountryName and closes the
        /// picker frame; a null value or an empty name changes nothing else.
        /// </summary>
        public StateData SelectedCountry
        {
            get => selectedCountry;
            set
            {
                selectedCountry = value;
                try
                {
                    if (selectedCountry != null)
                    {
                        if (!(string.IsNullOrEmpty(selectedCountry.CountryName)))
                        {
                            IsCountryFrameVisible = false;
                            CountryName = selectedCountry.CountryName;
                        }
                    }

                }
                catch (Exception ex)
                {
                    LogManager.Savelog("SelectedCountry", ex);
                }

            }
        }

        public Color CountryEntryColor
        {
            get
            {
                return countryEntryColor;
            }
            set
            {
                countryEntryColor = value;
                OnPropertyChanged("CountryEntryColor");
            }
        }
        #endregion

        #region CommandClickEvent

        /// <summary>
        /// Toggles the terms checkbox image between its two resources. Sign-in is enabled only when
        /// the box ends up checked and no phone error is showing.
        /// </summary>
        private void CheckBoxImageCommandClick()
        {
            try
            {
                // The image resource name itself is the checked state; any value other than the
                // checked resource counts as unchecked and flips to checked.
                CheckBoxImage = CheckBoxImage == AppResource.checkboxSkyText ? AppResource.UncheckedText : AppResource.checkboxSkyText;
                if (CheckBoxImage == AppResource.checkboxSkyText)
                {


                    // Checked but with a phone error still showing: the button keeps the disabled
                    // gradient so an unvalidated number cannot be submitted.
                    if (IsPhoneErrorVisible == false)
                    {
                        GradientFirstColor = Color.FromHex("#00E4F5");
                        GradientSecondColor = Color.FromHex("#D1F505");
                        IsSignInEnabled = true;
                    }
                    else
                    {
                        GradientFirstColor = Color.FromHex("#d4fcf4");
                        GradientSecondColor = Color.FromHex("#e4fcdc");
                        IsSignInEnabled = false;
                    }

                }
                else
                {
                    // Unchecking always disables sign-in, whatever the phone state.
                    GradientFirstColor = Color.FromHex("#d4fcf4");
                    GradientSecondColor = Color.FromHex("#e4fcdc");
                    IsSignInEnabled = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("CheckBoxImageCommandClick", ex);
            }


        }

        /// <summary>
        /// Opens the country picker overlay by making its frame visible.
        /// </summary>
        public async void SelectCountryCommandClick()
        {
            try
            {
                IsCountryFrameVisible = true;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SelectCountryCommandClick", ex);
            }
        }

        /// <summary>
        /// Hides the country picker without changing the chosen country.
        /// </summary>
        public void ClosePopup()
        {
            try
            {
                IsCountryFrameVisible = false;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ClosePopup", ex);
            }
        }

        /// <summary>
        /// Marks the tapped country as selected in the list and un-marks all others. It also copies
        /// the country's name and code into the bindings and into CommonUtils.SelectedCountry.
        /// </summary>
        public async void SelectedCountryCommandClick(StateData stateData)
        {
            try
            {
                // Matching is by CountryId, so the tapped item must carry an id that is in
                // AllCountryList. If the list was never loaded the loop throws, and the catch logs
                // it.
                foreach (var item in AllCountryList)
                {
                    // The selected row gets the checked radio image at height 18; every other row
                    // is reset to the plain image at height 12.
                    if (item.CountryId == stateData.CountryId)
                    {
                        item.SelectedGenderTextColor = Color.FromHex("#15D0ED");
                        item.RadioImage = "RadioChecked.png";
                        item.ImageHeight = 18;
                        CountryName = stateData.CountryName;
                        CommonUtils.SelectedCountry = stateData.CountryName;
                        Countrycode = stateData.CountryCode;
                    }
                    else
                    {
                        item.ImageHeight = 12;
                        item.SelectedGenderTextColor = Color.FromHex("#000000");
                        item.RadioImage = "Radio1.png";
                    }
                }

                // Switches the picker's save button to the active gradient once any country has
                // been tapped.
                GradientLocationFirstColor = Color.FromHex("#00E4F5");
                GradientLocationSecondColor = Color.FromHex("#D1F505");

            }
            catch (Exception ex)
            {
                LogManager.Savelog("SelectedCountryCommandClick", ex);
            }
        }

        /// <summary>
        /// Confirms the picker choice. Reassigning CountryName and Countrycode from their own
        /// backing fields re-raises their change notifications. The frame closes only if a country
        /// name is set.
        /// </summary>
        public async void CountrySaveSelectionCommandClick()
        {
            try
            {
                CountryName = countryName;
                Countrycode = countrycode;

                if (!string.IsNullOrEmpty(CountryName))
                {
                    // Darker entry colour marks that a country has been chosen.
                    CountryEntryColor = Color.FromHex("#2f2f2f");
                    IsCountryFrameVisible = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("CountrySaveSelectionCommandClick", ex);

            }
        }

        /// <summary>
        /// Loads countries from the service into both AllCountryList and the shared CommonUtils
        /// list, then preselects the entry whose name contains "United States".
        /// </summary>
        private async void GetCountryCodeList()
        {
            try
            {
                AllCountryResponseModel getcountryCodeList = await ServiceUtil.GetAllCountryListData().ConfigureAwait(true);

                // With no Data, neither list is rebuilt, but the defaults below are still applied.
                if (getcountryCodeList.Data != null)
                {
                    AllCountryList = new ObservableCollection<StateData>();
                    CommonUtils.CountryListWithCountryCode = new ObservableCollection<StateData>();
                    foreach (var item in getcountryCodeList.Data)
                    {
                        // The same StateData object goes into both collections, so selection
                        // styling applied through AllCountryList also shows in
                        // CommonUtils.CountryListWithCountryCode.
                        var dataList = new StateData
                        {
                            CountryId = item.Id,
                            CountryName = item.CountryName,
                            CountryCode = item.CountryCode,
                            RadioImage = AppResource.Radio1Text,
                            ImageHeight = 8,
                        };
                        AllCountryList.Add(dataList);
                        CommonUtils.CountryListWithCountryCode.Add(dataList);
                    }

                    // First name containing "United States" wins; its row gets the checked radio
                    // image at height 16.
                    var usCountry = AllCountryList.Where(x => x.CountryName.Contains("United States"))
                        .FirstOrDefault();
                    usCountry.SelectedGenderTextColor = Color.FromHex("#15D0ED");
                    usCountry.RadioImage = "RadioChecked.png";
                    usCountry.ImageHeight = 16;
                }

                // Defaults applied on every load, whatever was returned: code "+1" and the US
                // name. Numbers are prefixed with this code until the user picks another country.
                Countrycode = "+1";
                CountryName = "United States (US)";
                CommonUtils.SelectedCountry = CountryName;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("GetCountryCodeList", ex);

            }
        }

        /// <summary>
        /// Builds the analytics properties, tracks a phone-entered event, then asks the server
        /// whether the number is registered. It colours the field and sets the sign-in gradient
        /// from the answer and the checkbox.
        /// </summary>
        public async void ChekPhoneNumber()
        {
            try
            {
                // CommonUtils.AmplitudeProperties is replaced with a fresh dictionary, which later
                // Track calls in this class reuse.
                CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
                var eventProperties = new Dictionary<string, object>();
                var eventsProperties = new Event();
                eventsProperties.DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty);
                eventsProperties.UserId = Preferences.Get(AppResource.PhoneNumberText, string.Empty);
                eventsProperties.AppVersion = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber();
                eventProperties.Add(AppResource.eventsPropertiesText, eventsProperties);
                CommonUtils.AmplitudeProperties = eventProperties;
                // Both keys take CommonUtils.UserMobile as it was before this call; the value is
                // recomputed from the entry only further down.
                CommonUtils.AmplitudeProperties.Add(AppResource.user_idText, CommonUtils.UserMobile);
                CommonUtils.AmplitudeProperties.Add(AppResource.phonenumberTextSmall, CommonUtils.UserMobile);



                amplitude.Track(AppResource.onboarding_sign_in_phone_number_enteredText, CommonUtils.AmplitudeProperties);

                // Keeps only digits, e.g. "(12) 34-56" becomes "123456"; with Countrycode "+1" the
                // request number is "+1123456".
                var justNumbers = new string(this.MobileNumber
                .ToCharArray()
                .Where(Char.IsDigit)
                .ToArray());
                CommonUtils.UserMobile = Countrycode + justNumbers;
                CheckPhoneNumberRequest request = new CheckPhoneNumberRequest
                {
                    MobileNo = CommonUtils.UserMobile
                };
                // ConfigureAwait(false) means the property updates below may run off the UI
                // thread.
                bool isValidPhoneNumber = await ServiceUtil.IsPhoneNumberValid(request).ConfigureAwait(false);

                if (isValidPhoneNumber)
                {
                    PhoneNumberBorderColor = Color.FromHex("#00E4F5");
                    IsPhoneErrorVisible = false;
                    IsEmailErrorVisible = false;
                }
                else
                {
                    // Not registered: red border, phone error shown, and the text asks the user to
                    // sign up.
                    PhoneNumberBorderColor = Color.FromHex("#FF4242");
                    IsPhoneErrorVisible = true;

                    PhoneNumberErrorText = AppResource.PhoneNumberNotRegisteredPleaseSignupToProceedText;
                }

                // Same rule as CheckBoxImageCommandClick: sign-in needs both a valid number and
                // the checked box.
                if (IsPhoneErrorVisible == false)
                {
                    if (CheckBoxImage == AppResource.checkboxSkyText)
                    {
                        GradientFirstColor = Color.FromHex("#00E4F5");
                        GradientSecondColor = Color.FromHex("#D1F505");
                        IsSignInEnabled = true;
                    }
                    else
                    {
                        GradientFirstColor = Color.FromHex("#d4fcf4");
                        GradientSecondColor = Color.FromHex("#e4fcdc");
                        IsSignInEnabled = false;
                    }
                }
                else
                {
                    GradientFirstColor = Color.FromHex("#d4fcf4");
                    GradientSecondColor = Color.FromHex("#e4fcdc");
                    IsSignInEnabled = false;
                }

            }
            catch (Exception ex)
            {
                LogManager.Savelog("ChekPhoneNumber", ex);

            }
        }


        /// <summary>
        /// Completes sign-in after the code step: it connects chat, sets the root page to
        /// ShowsPage, stores the user from CommonUtils.UserDetails in preferences and logs a
        /// Firebase event. CommonUtils.UserDetails must already be filled by a successful
        /// SignInClicked.
        /// </summary>
        public async void OTPButtonClicked()
        {
            try
            {
                IsBusy = true;

                // Only when no invalid-code error is flagged does the login proceed; otherwise an
                // alert is shown and the submit button is disabled.
                if (!IsInvalidCodeError)
                {
                    try
                    {
                        amplitude.Track(AppResource.onboarding_signIn_verification_code_submittedText, CommonUtils.AmplitudeProperties);
                        // SignalR is initialised and connected on the main thread. A connect
                        // failure is caught and logged here, so login continues without chat.
                        await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            ServiceChat.Instance.InitializeSignalR();

                            // The hub state is compared as a string with the disconnected resource
                            // text; Connect is called only in that state.
                            if (ServiceChat.Instance.hubConnection.State.ToString() ==
                                AppResource.DisconnectedText)
                            {
                                await ServiceChat.Instance.Connect().ConfigureAwait(false);
                            }
                        }).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        LogManager.Savelog("SignInClicked", ex);
                    }

                    // Flags shared API use and records that first login has happened before the
                    // page swap.
                    CommonUtils.HitAPI = true;
                    Preferences.Set(AppResource.FirstTimeAppLogin, 1);


#pragma warning disable 4014
                    // Not awaited (warning 4014 is suppressed), so the preference writes below may
                    // run before or after the root page is replaced.
                    Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(() =>
#pragma warning restore 4014
                    {
                        Application.Current.MainPage = new NavigationPage(new ShowsPage());
                    });


                    // Persists the login flag, id, phone and name; these calls read UserDetails,
                    // so they throw into the outer catch if UserDetails is null.
                    CommonUtils.SavePrefrences(AppResource.UserAlreadyLoggedInText, AppResource.trueText);
                    CommonUtils.SavePrefrences(AppResource.UserIDText, CommonUtils.UserDetails.UserId.ToString());
                    CommonUtils.SavePrefrences(AppResource.PhoneNumberText,
                        CommonUtils.UserDetails.PhoneNumber.ToString());
                    CommonUtils.SavePrefrences(AppResource.UserNameText, CommonUtils.UserDetails.UserName);
                    // First character of the user name, used as an initial; an empty name gives
                    // '\0'.
                    CommonUtils.InitalName = CommonUtils.UserDetails.UserName.FirstOrDefault();

                    var dic = new Dictionary<string, string>()
                    {
                        {"user_name", CommonUtils.UserDetails.UserName},
                        {"location", CommonUtils.UserDetails.Location}
                    };
                    DependencyService.Get<IFirebaseAnalyticsService>().LogEvent("user_logged_in", dic);
                }
                else
                {
                    // Invalid-code path: clears busy, alerts, and returns the OTP button to the
                    // disabled gradient.
                    IsBusy = false;
                    CommonUtils.DisplayAlert(AppResource.PleaseEnterValidVerificationCodeText);
                    IsOtpSubmitButtonEnabled = false;
                    OTPBttonFirstGradient = Color.FromHex("#d4fcf4");
                    OTPBttonSecondGradient = Color.FromHex("#e4fcdc");
                }

                IsBusy = false;
            }
            catch (Exception exception)
            {
                IsBusy = false;
                LogManager.Savelog("OTPButtonClicked", exception);
            }

        }

        /// <summary>
        /// Replaces the whole navigation root with WelcomePage rather than popping, so the login
        /// stack is discarded.
        /// </summary>
        public static void BackButtonClick()
        {
            try
            {
                Application.Current.MainPage = new NavigationPage(new WelcomePage());
            }
            catch (Exception ex)
            {
                LogManager.Savelog("BackButtonClick", ex);
            }
        }

        /// <summary>
        /// Tracks the tap and pushes SignUpPage onto the current MainPage's navigation stack.
        /// </summary>
        public async Task SignUpClicked()
        {
            try
            {
                amplitude.Track("SignUpClicked", CommonUtils.AmplitudeProperties);

                await Application.Current.MainPage.Navigation.PushAsync(new SignUpPage()).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SignUpClicked", ex);

            }
        }

        /// <summary>
        /// Sends the digits-only number with the country code, the FCM token, the platform and the
        /// optional email to the login service. On status 200 it fills CommonUtils.UserDetails,
        /// shows the verify step and starts the 60-second resend countdown.
        /// </summary>
        public async Task SignInClicked()
        {
            try
            {
                amplitude.Track(AppResource.onboarding_onboarding_sign_in_phone_number_submittedText, CommonUtils.AmplitudeProperties);
                IsBusy = true;

                UserLoginRequest request = new UserLoginRequest();
                // UserDetails is replaced before the call, so a failed or non-200 login leaves an
                // empty UserData rather than a previous user's data.
                CommonUtils.UserDetails = new UserData();
                var justNumbers = new string(this.MobileNumber
                    .ToCharArray()
                    .Where(Char.IsDigit)
                    .ToArray());

                CommonUtils.UserMobile = Countrycode + justNumbers;

                request.MobileNo = CommonUtils.UserMobile;
                request.DeviceId = CommonUtils.FCMToken;

                request.DevicePlatform = Device.RuntimePlatform;

                // Whitespace-only email text is sent as an empty string.
                request.EmailId = !string.IsNullOrWhiteSpace(EmailEntryText) ? EmailEntryText : "";

                LoginResponse response = await ServiceUtil.UserLogin(request).ConfigureAwait(false);

                // Any other status leaves the screen on the phone step; IsBusy is cleared by
                // finally.
                if (response.StatusCode == 200)
                {
                    CommonUtils.SavePrefrences(AppResource.TokenText, response.Token);
                    CommonUtils.UserDetails.Location = response.UserLoginData.Location;
                    CommonUtils.UserDetails.Gender = response.UserLoginData.Gender;
                    CommonUtils.UserDetails.UserId = response.UserLoginData.Id;
                    CommonUtils.UserDetails.Horoscope = response.UserLoginData.Horoscope;
                    CommonUtils.UserDetails.Generation = response.UserLoginData.Generation;
                    CommonUtils.UserDetails.Region = response.UserLoginData.Region;
                    CommonUtils.UserDetails.PhoneNumber = CommonUtils.UserMobile;
                    CommonUtils.UserDetails.UserName = response.UserLoginData.UserName;
                    CommonUtils.UserDetails.Email = response.UserLoginData.Email;
                    CommonUtils.UserDetails.DateOfBirth = response.UserLoginData.DateOfBirth;
                    // Taking the first character throws if the returned UserName is null; the
                    // catch logs it and IsBusy is cleared.
                    CommonUtils.InitalName = CommonUtils.UserDetails.UserName.FirstOrDefault();

                    // Writing the returned code through the property also runs its setter, so a
                    // code of four or more characters enables sign-in at once.
                    VerificationCode = response.Otp;
                    OtpSubmitButtonColor= Color.FromHex("#C3CAD2");
                    IsOtpSubmitButtonEnabled = false;
                    IsVerifyVisible = true;
                    IsSignUpVisible = false;
                    IsBusy = false;

                    // hour and mins come from the fields, which are 0 unless a previous run left
                    // them otherwise, so this is normally a 60-second countdown.
                    StartTimer(hour, mins, 60);
                }
            }
            catch (Exception exception)
            {
                IsBusy = false;
                LogManager.Savelog("SignInClicked", exception);

            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Calls the same login endpoint again, without platform or email, to get a new code. On
        /// 200 it re-enters the verify step, hides the resend link and restarts the countdown.
        /// </summary>
        public async Task ResendCode()
        {
            try
            {
                amplitude.Track("ResendCode", CommonUtils.AmplitudeProperties);

                IsBusy = true;

                UserLoginRequest request = new UserLoginRequest();
                var justNumbers = new string(this.MobileNumber
                    .ToCharArray()
                    .Where(Char.IsDigit)
                    .ToArray());
                // CommonUtils.UserMobile is rebuilt from the current entry, so a number edited
                // since sign-in is the one resent.
                CommonUtils.UserMobile = Countrycode + justNumbers;
                request.MobileNo = CommonUtils.UserMobile;
                request.DeviceId = CommonUtils.FCMToken;

                LoginResponse response = await ServiceUtil.UserLogin(request).ConfigureAwait(false);
                if (response.StatusCode == 200)
                {
                    VerificationCode = response.Otp;
                    IsVerifyVisible = true;
                    IsSignUpVisible = false;
                    IsResendOTP = false;//Hide
                    // The old timer is not stopped first (isTimerCancel is set to 0 again), so any
                    // earlier timer still running keeps ticking the same shared fields.
                    StartTimer(hour, mins, 60);
                    IsBusy = false;
                }
                IsBusy = false;
            }
            catch (Exception exception)
            {
                IsBusy = false;
                LogManager.Savelog("ResendCode", exception);
            }
            finally { IsBusy = false; }
        }

        /// <summary>
        /// Tracks the tap, waits 500 ms, then pushes the privacy PDF page on the main thread; the
        /// flag is restored only after the push completes.
        /// </summary>
        public async void PrivacyURLClicked()
        {
            try
            {
                amplitude.Track("PrivacyURLClicked", CommonUtils.AmplitudeProperties);

                if (isCommanWork)
                {
                    isCommanWork = false;
                    // Because of ConfigureAwait(false) the code after the delay may resume off the
                    // UI thread, so navigation is marshalled back through InvokeOnMainThreadAsync.
                    await Task.Delay(500).ConfigureAwait(false);
                    await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new PDFPrivacy()).ConfigureAwait(true);
                    }).ConfigureAwait(false);
                    isCommanWork = true;

                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("PrivacyURLClicked", ex);

            }
        }

        /// <summary>
        /// Same pattern as PrivacyURLClicked but for the terms page, and the push is not awaited.
        /// </summary>
        private async void TermsOfServiceClicked()
        {
            try
            {
                amplitude.Track("TermsOfServiceClicked", CommonUtils.AmplitudeProperties);

                if (isCommanWork)
                {
                    isCommanWork = false;
                    await Task.Delay(500).ConfigureAwait(false);

#pragma warning disable 4014
                    Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
#pragma warning restore 4014
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new PDFWebView()).ConfigureAwait(true);
                    });
                    // Reset right after scheduling the push, so a tap arriving before the page
                    // appears can schedule a second push.
                    isCommanWork = true;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("TermsOfServiceClicked", ex);

            }
        }

        /// <summary>
        /// Starts a one-second Device timer counting down from h:m:sec and writes the seconds into
        /// ResendOtpTimer on each tick. At zero it hides the timer and shows the resend option.
        /// </summary>
        private void StartTimer(int h, int m, int sec)
        {
            try
            {
                hour = h;
                mins = m;

                counter = sec;
                IsTimerShow = true;
                isTimerCancel = 0;
                Device.StartTimer(new TimeSpan(0, 0, 1), () =>
                {
                    // Returning false from the callback is how Device.StartTimer is told to stop
                    // repeating.
                    if (isTimerCancel == 1)
                    {
                        return false;
                    }

                    // Borrowing from larger units: with h=0, m=1, sec=0 the first tick takes
                    // counter to -1, which wraps to 59 and drops mins to 0.
                    counter--;


                    if (counter < 0)
                    {
                        counter = 59;
                        mins--;
                        if (mins < 0)
                        {
                            mins = 59;
                            hour--;

                            // If the borrow goes past zero hours everything is clamped to 0, which
                            // the check below treats as finished.
                            if (hour < 0)
                            {
                                hour = 0;
                                mins = 0;
                                counter = 0;

                            }


                        }

                    }

                    // Only the seconds are shown, two-digit padded (e.g. 5 becomes "05"); minutes
                    // and hours never appear in the text.
                    Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        string s1 = string.Format("{0:00}", counter);
                        ResendOtpTimer = s1;
                    });

                    // With the usual 60-second start this is reached on the 60th tick. It then
                    // replaces the digits with the resend text and returns false to stop the
                    // timer.
                    if (hour == 0 && mins == 0 && counter == 0)
                    {
                        IsTimerShow = false;
                        IsResendOTP = true;
                        ResendOtpTimer = AppResource.ResendOTPText;
                        return false;
                    }

                    return true;
                });

            }
            catch (Exception ex)
            {
                LogManager.Savelog("StartTimer", ex);

            }
        }

        #endregion
    }

}

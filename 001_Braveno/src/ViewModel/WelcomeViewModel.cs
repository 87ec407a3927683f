using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Braveno.Helper;
using Braveno.ViewModel;
using Braveno.Views;
using Xamarin.Forms;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel;
using Newtonsoft.Json;
using Braveno.Services.AmplitudeServices;
using Braveno.Utility;
using Xamarin.Essentials;

namespace Braveno.ViewModel
{
    /// <summary>
    /// View model for the welcome screen. It switches between the main frame and the welcome-in
    /// frame, and opens the sign-up or sign-in page after tracking an event.
    /// </summary>
    public class WelcomeViewModel : BaseViewModel
    {
        Amplitude amplitude = new Amplitude("0");
        /// <summary>
        /// To Signup user with credentials.
        /// </summary>
        public ICommand SignUpCommand { get; set; }
        /// <summary>
        /// Shows the welcome in frame.
        /// </summary>
        public ICommand WelcomeInCommand { get; set; }
        /// <summary>
        /// Returns to the main frame.
        /// </summary>
        public ICommand BackCommand { get; set; }
        /// <summary>
        /// Twitter connect command.
        /// </summary>
        public ICommand TwitterConnectCommand { get; set; }
        /// <summary>
        /// Sigin with user credential.
        /// </summary>
        public ICommand SignInCommand { get; set; }
        /// <summary>
        /// Stops user to clicking multiple time. it checks via a flag.
        /// </summary>
        public bool isCommanWork = true;
        /// <summary>
        /// If Welcome in is done then this flag is used.
        /// </summary>
        private bool isWelcomeInFrameVisible;
        /// <summary>
        /// Welcome in is not done by user then this flag is used.
        /// </summary>
        private bool isMainFrameVisible;

        /// <summary>
        /// This constructor will set the commands and defualt values are set.
        /// </summary>
        public WelcomeViewModel()
        {
            // Any exception is logged and swallowed here. Commands assigned after the throwing
            // call stay unset.
            try
            {
                Amplitude.Initialize("YOUR_AMPLITUDE_API_KEY");
                // The welcome screen opens on the main frame. The welcome-in flag keeps its
                // default false, so only one frame shows.
                IsMainFrameVisible = true;
                isCommanWork = true;
                // ConfigureAwait(true) resumes on the UI thread, so the busy flag is reset and
                // navigation continues there.
                SignUpCommand = new Command(async () => await Signup().ConfigureAwait(true));
                SignInCommand = new Command(async () => await SignIn().ConfigureAwait(true));
                WelcomeInCommand = new Command(() => WelcomeIn());
                BackCommand = new Command(() => BackButtonClick());
            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog("WelcomeViewModel", ex);
            }
        }

        /// <summary>
        /// welcome in frame flag set.
        /// </summary>
        public bool IsWelcomeInFrameVisible
        {
            get { return isWelcomeInFrameVisible; }
            set { isWelcomeInFrameVisible = value; OnPropertyChanged(nameof(IsWelcomeInFrameVisible)); }
        }

        /// <summary>
        /// Main frame welcome in flag set.
        /// </summary>
        public bool IsMainFrameVisible
        {
            get { return isMainFrameVisible; }
            set { isMainFrameVisible = value; OnPropertyChanged(nameof(IsMainFrameVisible)); }
        }

        /// <summary>
        /// This method is to sign up the user.
        /// </summary>
        /// <returns>Will return Async Task.</returns>
        public async Task Signup()
        {
            try
            {
                // While one navigation is running, repeat taps return at once without tracking or
                // pushing another page.
                if (isCommanWork)
                {
                    isCommanWork = false;
                    // This is a shared static, so other code reads the properties of whichever
                    // event was tracked last.
                    CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
                    Dictionary<string, object> eventProperties = new Dictionary<string, object>();
                    APIServices.APIModel.RequestModel.Event eventModel = new APIServices.APIModel.RequestModel.Event();
                    // Both ids fall back to an empty string when the preference was never stored.
                    eventModel.DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty);
                    eventModel.UserId = Preferences.Get(AppResource.PhoneNumberText, string.Empty);
                    eventModel.AppVersion = DependencyService.Get<Interfaces.IAppVersionAndBuild>(DependencyFetchTarget.GlobalInstance).GetVersionNumber();
                    eventProperties.Add(AppResource.eventsPropertiesText, eventModel);
                    CommonUtils.AmplitudeProperties = eventProperties;
                    amplitude.Track(AppResource.onboarding_create_account_openedText, CommonUtils.AmplitudeProperties);
                    // The busy flag is cleared only after the push completes, so a double tap
                    // cannot push two pages.
                    await Application.Current.MainPage.Navigation.PushAsync(new SignUpPage()).ConfigureAwait(true);
                    isCommanWork = true;
                }
            }
            catch (Exception ex)
            {
                // Resetting the flag on failure keeps the buttons usable after an exception.
                isCommanWork = true;
                AppLog.LogManager.Savelog("Signup", ex);
            }
        }

        /// <summary>
        /// This method is use to sign in user.
        /// </summary>
        /// <returns>Will return Async Task.</returns>
        public async Task SignIn()
        {
            try
            {
                // The same single-tap guard as Signup, shared through the same flag. While either
                // navigation runs, both commands are blocked.
                if (isCommanWork)
                {
                    isCommanWork = false;
                    CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
                    Dictionary<string, object> eventProperties =new Dictionary<string, object>();
                    APIServices.APIModel.RequestModel.Event eventModel = new APIServices.APIModel.RequestModel.Event();
                    eventModel.DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty);
                    eventModel.UserId = Preferences.Get(AppResource.PhoneNumberText, string.Empty);
                    eventModel.AppVersion = DependencyService.Get<Interfaces.IAppVersionAndBuild>(DependencyFetchTarget.GlobalInstance).GetVersionNumber();
                    eventProperties.Add(AppResource.eventsPropertiesText, eventModel);
                    CommonUtils.AmplitudeProperties = eventProperties;
                    amplitude.Track(AppResource.onboarding_sign_in_openedText, CommonUtils.AmplitudeProperties);
                    await Application.Current.MainPage.Navigation.PushAsync(new LoginPage()).ConfigureAwait(true);
                    isCommanWork = true;
                }
            }
            catch (Exception ex)
            {
                isCommanWork = true;
                AppLog.LogManager.Savelog("Signup", ex);
            }
        }

        /// <summary>
        /// if welcome in is done then set visible property.
        /// </summary>
        public void WelcomeIn()
        {
            try
            {
                // The two flags are always set as a pair, so exactly one frame is visible.
                IsMainFrameVisible = false;
                IsWelcomeInFrameVisible = true;
            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog("Signup", ex);
            }
        }

        /// <summary>
        /// user in flag set.
        /// </summary>
        public void BackButtonClick()
        {
            // This restores the initial state set in the constructor.
            IsMainFrameVisible = true;
            IsWelcomeInFrameVisible = false;
        }
    }
}

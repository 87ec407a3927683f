/*
 * Base view model for the app's pages: it raises property-change notices for shared colour and
 * busy state, and offers helpers that act on app-wide state. The helpers reconnect a SignalR hub
 * when it is not connected, sign the user out after an admin disable, and signal a notification
 * badge when the stored notification count changes. The helpers write to static state in
 * CommonUtils, Preferences and the local database, and they are async void, so callers start them
 * without waiting for them to finish.
 */
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.AppLog;
using Braveno.Helper;
using static Braveno.Services.MessageAndProfileServices;
using Braveno.Services.ServicesChat;
using Braveno.Utility;
using Braveno.Views;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace Braveno.ViewModel
{
    public partial class BaseViewModel : BindableObject
    {
        public BaseViewModel()
        {

        }

        /// <summary>
        /// Backing fields left protected so derived view models can set them directly, skipping
        /// change notices.
        /// </summary>
        protected Color buttonFirstGradient;
        protected Color buttonSecondGradient;
        protected Color gradientFirstColor;
        protected Color gradientSecondColor;
        protected Color gradientLocationFirstColor;
        protected Color gradientLocationSecondColor;
        protected Color phoneNumberBorderColor;
        protected Color emailBorderColor;
        protected Color oTPBttonFirstGradient;
        protected Color oTPBttonSecondGradient;
        protected Color signInButtonColor;
        protected Color otpSubmitButtonColor;
        protected Color countryEntryColor;
        protected Color myShowTextColor;
        protected Color messageTextColor;
        protected Color dataTextColor;
        protected Color profileTextColor;

        bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                // Setting the same value again returns early, so bindings see no duplicate notice.
                if (isBusy == value)
                    return;

                isBusy = value;
                OnPropertyChanged();
            }
        }


        public Color ButtonFirstGradient
        {
            get
            {
                return buttonFirstGradient;
            }

            set
            {
                buttonFirstGradient = value;
                OnPropertyChanged(nameof(ButtonFirstGradient));
            }
        }

        public Color ButtonSecondGradient
        {
            get
            {
                return buttonSecondGradient;
            }

            set
            {
                buttonSecondGradient = value;
                OnPropertyChanged(nameof(ButtonSecondGradient));
            }
        }

        public static async void CheckSignalRConnectionBase()
        {
            // Connection state is matched by its string form against a resource text, and Connect
            // is called for any other state.
            if (AdminSignalR.Instance.hubConnection.State.ToString() != AppResource.ConnectedText)
            {
                await AdminSignalR.Instance.Connect().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Runs when an admin has disabled the account: it shows an alert, clears cached user data
        /// and stored login keys, then asks the server to delete the token.
        /// </summary>
        public async void SignOutFromAdmin()
        {
            try
            {
                CommonUtils.DisplayAlert(AppResource.YouAccountHasBeenDisabledByAdminPleaseContactHelpAtBantrext);
                CommonUtils.TempWtchingListData = new ObservableCollection<Braveno.Models.SearchData>();
                CommonUtils.SearchedData = new ObservableCollection<Braveno.Models.SearchData>();
                // Cached user, search and trending data are replaced with empty objects so that
                // nothing from the signed-out account remains in memory.
                CommonUtils.UserDetails = new UserData();
                CommonUtils.TrendingShowList = new ObservableCollection<Braveno.Models.SearchData>();
                CommonUtils.RemovePrefrences(AppResource.UserAlreadyLoggedInText);
                CommonUtils.RemovePrefrences(AppResource.UserIDText);
                CommonUtils.RemovePrefrences(AppResource.PhoneNumberText);
                CommonUtils.RemovePrefrences(AppResource.UserNameText);
                Preferences.Set(string.Empty, 1);

                ScreenNameCheckResponse screenNameCheckResponse = await MessageAndProfileServiceUtil.UserDeleteToken().ConfigureAwait(false);
                // Only a non-null response with status 200 returns the app to the welcome page; on
                // any other result the local data is still cleared, but the page stays.
                if (screenNameCheckResponse != null && screenNameCheckResponse.StatusCode == 200)
                {
                    // After ConfigureAwait(false) the code may be off the UI thread, so the root
                    // page is swapped via the main thread.
                    MainThread.BeginInvokeOnMainThread(() => Application.Current.MainPage = new NavigationPage(new WelcomePage()));
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(SignOutFromAdmin), ex);
            }
        }

        /// <summary>
        /// Compares the database notification count with the value stored on the last call; for
        /// example, a stored "3" and a count of 5 send AddRedBadge and store "5".
        /// </summary>
        public static async void CheckNotificationCount()
        {
            try
            {
                int value = await App.Database.GetNotificationCount();
                // With no stored value, as on the first call, no badge is sent; the count is only
                // recorded.
                if (!string.IsNullOrWhiteSpace(Xamarin.Essentials.Preferences.Get("notificationListValue",null)) && !Xamarin.Essentials.Preferences.Get("notificationListValue", null).Equals(value.ToString()))
                {
                    MessagingCenter.Send<object>("notification", "AddRedBadge");
                }
                Xamarin.Essentials.Preferences.Set("notificationListValue", value.ToString());
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(CheckNotificationCount), ex);
            }
        }
    }
}

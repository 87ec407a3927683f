/*
 * Runs a four-tab bottom bar (shows/home, messages, friends, profile) whose selected tab is stored
 * in Preferences under AppResource.FromPageText as an int, where 1 to 4 are the tabs and 0, the
 * default when the key is missing, means none. The constructor reads that index once and sets
 * every tab's image, label color and active-status flag to match it. Each tap command compares the
 * stored index with its own tab number. On a change it sends an Amplitude event that records the
 * tab being left, stores the new index, and replaces Application.Current.MainPage with a fresh
 * NavigationPage. The event has to be sent before the index is saved, because SendDataToAmplitude
 * reads the index to name the source tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Interfaces;
using Braveno.Services.AmplitudeServices;
using Braveno.Utility;
using Braveno.Views;
using Braveno.Views.ChatSection;
using Braveno.Views.ProfileSection;

namespace Braveno.ViewModel
{
    public class CustomTabbedViewModel : BaseViewModel
    {
        #region variable
        /// <summary>
        /// Amplitude client built for the current user; only SendDataToAmplitude uses it, to track
        /// tab-change events.
        /// </summary>
        Amplitude amplitude;
        public bool isCommandWork;
        #endregion
        #region constructor
        public CustomTabbedViewModel()
        {
            // This runs outside the try block, so a missing CommonUtils.UserDetails throws out of
            // the constructor instead of being logged.
            amplitude = new Amplitude(CommonUtils.UserDetails.UserId.ToString(), null);
            isCommandWork = true;
            try
            {
                // Amplitude.Initialize runs again each time this view model is constructed.
                Amplitude.Initialize("YOUR_AMPLITUDE_API_KEY");
                // An empty UserName gives no letter; the four tap commands further down are still
                // assigned.
                InitialLetter = CommonUtils.UserDetails.UserName.FirstOrDefault();
                // The stored index picks the selected tab. A value outside 0 to 4 matches no case,
                // which leaves every image, color and flag unset.
                switch (Preferences.Get(AppResource.FromPageText, 0))
                {
                    // Index 0 means no tab has been chosen yet, so every tab is drawn in its
                    // unselected state.
                    case 0:
                        HomeImage = "UnSelectedHome.png";
                        MessageImage = "UnSelectedMessages.png";
                        FriendImage = "UnseletedFriend.png";
                        ProfileImage = "UnSeletedProfile.png";
                        // ActiveStatusImage is the same in every case; the IsXActiveStatus flags
                        // decide where it is shown.
                        ActiveStatusImage = "ActiveStatus.png";
                        MyShowTextColor = CommonUtils.UnSelectedTabbedColor;
                        MessageTextColor = CommonUtils.UnSelectedTabbedColor;
                        DataTextColor = CommonUtils.UnSelectedTabbedColor;
                        ProfileTextColor = CommonUtils.UnSelectedTabbedColor;
                        IsHomeActiveStatus = false;
                        IsMessageActiveStatus = false;
                        IsMessageActiveStatus = false;
                        IsProfileActiveStatus = false;
                        break;
                    // Cases 1 to 4 each switch exactly one tab to its selected image and
                    // SelectedTabbedColor. For example, a stored 3 gives SeletedFriend.png,
                    // DataTextColor selected and IsFriendActiveStatus true.
                    case 1:
                        HomeImage = "SelectedHome.png";
                        MessageImage = "UnSelectedMessages.png";
                        FriendImage = "UnseletedFriend.png";
                        ProfileImage = "UnSeletedProfile.png";
                        ActiveStatusImage = "ActiveStatus.png";
                        MyShowTextColor = CommonUtils.SelectedTabbedColor;
                        MessageTextColor = CommonUtils.UnSelectedTabbedColor;
                        DataTextColor = CommonUtils.UnSelectedTabbedColor;
                        ProfileTextColor = CommonUtils.UnSelectedTabbedColor;
                        IsHomeActiveStatus = true;
                        IsMessageActiveStatus = false;
                        IsMessageActiveStatus = false;
                        IsProfileActiveStatus = false;
                        break;
                    case 2:
                        HomeImage = "UnSelectedHome.png";
                        MessageImage = "SelectedMessages.png";
                        FriendImage = "UnseletedFriend.png";
                        ProfileImage = "UnSeletedProfile.png";
                        ActiveStatusImage = "ActiveStatus.png";
                        MyShowTextColor = CommonUtils.UnSelectedTabbedColor;
                        MessageTextColor = CommonUtils.SelectedTabbedColor;
                        DataTextColor = CommonUtils.UnSelectedTabbedColor;
                        ProfileTextColor = CommonUtils.UnSelectedTabbedColor;
                        IsHomeActiveStatus = false;
                        IsMessageActiveStatus = true;
                        IsFriendActiveStatus = false;
                        IsProfileActiveStatus = false;
                        break;
                    case 3:
                        HomeImage = "UnSelectedHome.png";
                        MessageImage = "UnSelectedMessages.png";
                        FriendImage = "SeletedFriend.png";
                        ProfileImage = "UnSeletedProfile.png";
                        ActiveStatusImage = "ActiveStatus.png";
                        MyShowTextColor = CommonUtils.UnSelectedTabbedColor;
                        MessageTextColor = CommonUtils.UnSelectedTabbedColor;
                        DataTextColor = CommonUtils.SelectedTabbedColor;
                        ProfileTextColor = CommonUtils.UnSelectedTabbedColor;
                        IsHomeActiveStatus = false;
                        IsMessageActiveStatus = false;
                        IsFriendActiveStatus = true;
                        IsProfileActiveStatus = false;
                        break;
                    case 4:
                        HomeImage = "UnSelectedHome.png";
                        MessageImage = "UnSelectedMessages.png";
                        FriendImage = "UnseletedFriend.png";
                        ProfileImage = "SelectedProfile.png";
                        ActiveStatusImage = "ActiveStatus.png";
                        MyShowTextColor = CommonUtils.UnSelectedTabbedColor;
                        MessageTextColor = CommonUtils.UnSelectedTabbedColor;
                        DataTextColor = CommonUtils.UnSelectedTabbedColor;
                        ProfileTextColor = CommonUtils.SelectedTabbedColor;
                        IsHomeActiveStatus = false;
                        IsMessageActiveStatus = false;
                        IsFriendActiveStatus = false;
                        IsProfileActiveStatus = true;
                        break;
                }
                // If anything earlier in the try throws, the exception is logged and these
                // commands stay null, so the bound tabs do nothing when tapped.
                MyShowTapCommand = new Command(() => MyShowTapped());
                MessageTapCommand = new Command(() => MessageTapped());
                FriendsTapCommand = new Command(() => FriendsTapped());
                ProfileTapCommand = new Command(() => ProfileTapped());
            }
            catch (Exception ex)
            {
                LogManager.Savelog("CustomTabbedViewModel", ex);
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Bound by the tab bar view; each command only forwards to the matching Tapped method.
        /// </summary>
        public ICommand MyShowTapCommand { get; set; }
        public ICommand MessageTapCommand { get; set; }
        public ICommand FriendsTapCommand { get; set; }
        public ICommand ProfileTapCommand { get; set; }
        public Color MyShowTextColor
        {
            get { return myShowTextColor; }
            set
            {
                myShowTextColor = value;
                OnPropertyChanged("MyShowTextColor");
            }
        }
        public Color MessageTextColor
        {
            get { return messageTextColor; }
            set
            {
                messageTextColor = value;
                OnPropertyChanged("MessageTextColor");
            }
        }
        /// <summary>
        /// Label color of the friends tab, which case 3 sets to selected.
        /// </summary>
        public Color DataTextColor
        {
            get { return dataTextColor; }
            set
            {
                dataTextColor = value;
                OnPropertyChanged("DataTextColor");
            }
        }
        public Color ProfileTextColor
        {
            get { return profileTextColor; }
            set
            {
                profileTextColor = value;
                OnPropertyChanged("ProfileTextColor");
            }
        }
        /// <summary>
        /// First character of UserName, or '\0' when the name is empty.
        /// </summary>
        private char initialLetter;
        public char InitialLetter
        {
            get { return initialLetter; }
            set
            {
                initialLetter = value;
                OnPropertyChanged("InitialLetter");
            }
        }
        private ImageSource homeImage;
        public ImageSource HomeImage
        {
            get { return homeImage; }
            set
            {
                homeImage = value;
                OnPropertyChanged("HomeImage");
            }
        }
        private ImageSource messageImage;
        public ImageSource MessageImage
        {
            get { return messageImage; }
            set
            {
                messageImage = value;
                OnPropertyChanged("MessageImage");
            }
        }
        private ImageSource friendImage;
        public ImageSource FriendImage
        {
            get { return friendImage; }
            set
            {
                friendImage = value;
                OnPropertyChanged("FriendImage");
            }
        }
        private ImageSource profileImage;
        public ImageSource ProfileImage
        {
            get { return profileImage; }
            set
            {
                profileImage = value;
                OnPropertyChanged("ProfileImage");
            }
        }
        private ImageSource activeStatusImage;
        public ImageSource ActiveStatusImage
        {
            get { return activeStatusImage; }
            set
            {
                activeStatusImage = value;
                OnPropertyChanged("ActiveStatusImage");
            }
        }
        /// <summary>
        /// Each IsXActiveStatus flag is true only when the stored index matches that tab, e.g.
        /// IsHomeActiveStatus when it is 1.
        /// </summary>
        private bool isHomeActiveStatus;
        public bool IsHomeActiveStatus
        {
            get { return isHomeActiveStatus; }
            set
            {
                isHomeActiveStatus = value;
                OnPropertyChanged("IsHomeActiveStatus");
            }
        }
        private bool isMessageActiveStatus;
        public bool IsMessageActiveStatus
        {
            get { return isMessageActiveStatus; }
            set
            {
                isMessageActiveStatus = value;
                OnPropertyChanged("IsMessageActiveStatus");
            }
        }
        private bool isFriendActiveStatus;
        public bool IsFriendActiveStatus
        {
            get { return isFriendActiveStatus; }
            set
            {
                isFriendActiveStatus = value;
                OnPropertyChanged("IsFriendActiveStatus");
            }
        }
        private bool isProfileActiveStatus;
        public bool IsProfileActiveStatus
        {
            get { return isProfileActiveStatus; }
            set
            {
                isProfileActiveStatus = value;
                OnPropertyChanged("IsProfileActiveStatus");
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// This is MyShow page tapping method.
        /// </summary>
        public void MyShowTapped()
        {
            try
            {
                // Tapping the tab that is already selected does nothing, so it sends no duplicate
                // event and does not rebuild the page.
                if (Preferences.Get(AppResource.FromPageText, 0) != 1)
                {
                    // Called before Preferences.Set so the event's source is the tab being left.
                    // Swapping the two lines would record the destination tab instead.
                    SendDataToAmplitude(AppResource.navigation_home_tab_openedText);
                    Preferences.Set(AppResource.FromPageText, 1);
                    // CommonUtils.HitAPI is set only on the way to the shows page, not by the
                    // other three tabs.
                    CommonUtils.HitAPI = true;
                    // This replaces the whole main page instead of pushing onto the current stack,
                    // so the previous navigation history is dropped.
                    Application.Current.MainPage = new NavigationPage(new ShowsPage());
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("MyShowTapped", ex);
            }
        }
        /// <summary>
        /// This is Message page tapping method.
        /// </summary>
        public void MessageTapped()
        {
            try
            {
                // Same guard as MyShowTapped, using index 2 for messages.
                if (Preferences.Get(AppResource.FromPageText, 0) != 2)
                {
                    SendDataToAmplitude(AppResource.navigation_message_tab_openedText);
                    Preferences.Set(AppResource.FromPageText, 2);
                    // A new ChatSummeryPage inside a new NavigationPage becomes the root page.
                    Application.Current.MainPage = new NavigationPage(new ChatSummeryPage());
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("MessageTapped", ex);
            }
        }
        /// <summary>
        /// This is friendpage tapping method.
        /// </summary>
        public void FriendsTapped()
        {
            try
            {
                // Index 3 is the friends tab, which is the same tab the constructor colors through
                // DataTextColor.
                if (Preferences.Get(AppResource.FromPageText, 0) != 3)
                {
                    SendDataToAmplitude(AppResource.navigation_friends_tab_openedText);
                    Preferences.Set(AppResource.FromPageText, 3);
                    Application.Current.MainPage = new NavigationPage(new FriendPage());
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("FriendsTapped", ex);
            }
        }
        /// <summary>
        /// This is profilepage tapping metho.
        /// </summary>
        public void ProfileTapped()
        {
            try
            {
                // Index 4 is profile. Like the other handlers, any exception in the body is logged
                // and skips the navigation.
                if (Preferences.Get(AppResource.FromPageText, 0) != 4)
                {
                    SendDataToAmplitude(AppResource.navigation_profile_tab_openedText);
                    Preferences.Set(AppResource.FromPageText, 4);
                    Application.Current.MainPage = new NavigationPage(new ProfilePage());
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ProfileTapped", ex);
            }
        }
        /// <summary>
        /// This is common method for send data to amplitude.
        /// </summary>
        /// <param name="eventName"></param>
        private void SendDataToAmplitude(string eventName)
        {
            // The index still holds the current tab here, because the callers save the new one
            // afterwards. For example, going from messages (2) to profile records
            // FromMessagePageText as the source.
            int index = Preferences.Get(AppResource.FromPageText, 0);
            string fromWhichPage = string.Empty;
            // With a stored 0, as on the very first tap, no case matches and the source stays an
            // empty string.
            switch (index)
            {
                case 1:
                    fromWhichPage = AppResource.FromHomePageText;
                    break;
                case 2:
                    fromWhichPage = AppResource.FromMessagePageText;
                    break;
                case 3:
                    fromWhichPage = AppResource.FromFriendsPageText;
                    break;
                case 4:
                    fromWhichPage = AppResource.FromProfilePageText;
                    break;
            }
            CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
            Dictionary<string, object> data = new Dictionary<string, object>();
            Event myEvent = new Event();
            // DeviceId and UserId come from stored preferences and fall back to empty strings.
            // UserId here is the stored phone number, not the user id passed to the Amplitude
            // constructor.
            myEvent.DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty);
            myEvent.UserId = Preferences.Get(AppResource.PhoneNumberText, string.Empty);
            // The platform implementation of IAppVersionAndBuild is resolved through
            // DependencyService. Any failure here propagates to the calling tap handler's catch,
            // which logs it and skips saving the index and navigating.
            myEvent.AppVersion = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber();
            data.Add(AppResource.eventsPropertiesText, myEvent);
            // The shared CommonUtils.AmplitudeProperties ends up as a fresh dictionary with two
            // entries, the event properties object and the source page. Other readers therefore
            // see the properties of the latest tab event.
            CommonUtils.AmplitudeProperties = data;
            CommonUtils.AmplitudeProperties.Add(AppResource.SourceText, fromWhichPage);
            // Sends the named event with those properties through the per-user client created in
            // the constructor.
            amplitude.Track(eventName, CommonUtils.AmplitudeProperties);
        }
        #endregion
    }
}

/*
 * Backs the summary screen shown after leaving a post chat. It fetches a chat summary from the
 * message service and leaves out the current user. From the rest it fills bindable counts, an age
 * label, a location sentence and one card per other participant. The command handlers then act on
 * a tapped participant through static CommonUtils state. GetListData must have set PostUserID, and
 * a name tap must have set OtherUserId, before a report is sent. Analytics events go through a
 * tracker built from the logged-in user's id, using properties rebuilt by SendDataToAmplitude.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Interfaces;
using Braveno.Models;
using Braveno.Services.AmplitudeServices;
using static Braveno.Services.MessageAndProfileServices;
using Braveno.Utility;
using Braveno.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    /// <summary>
    /// View model for the summary page; every property setter raises a change notification, so the
    /// view refreshes when GetListData assigns values after its asynchronous fetch.
    /// </summary>
    public class LeavePostChatSummaryViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Gates BackButtonClick: while false the back command does nothing. It starts true and
        /// nothing in this class changes it.
        /// </summary>
        public bool isCommandWork { get; set; } = true;

        /// <summary>
        /// Backing fields for the bindable properties below; they are written through those
        /// properties so the view is notified.
        /// </summary>
        bool isReportUserFrameVisible;
        double listViewHeight;
        int totalMessages;
        int totalUsers;
        bool isUserOptionVisible;
        ObservableCollection<LeavePostChatSummaryModel> leavePostChatSummaryList;
        ObservableCollection<LeavePostChatItemsModel> leavePostChatItemsList;
        string showName;
        string personPeopleText;
        string peopleText;
        string isAreText;
        string avarageAge;
        string locationOfUsers;
        string userNameData;
        LeavePostChatSummaryModel selectedFriendUser;

        #endregion

        #region Commands

        public ICommand BackCommand { get; set; }
        public ICommand ExploreMorePromptCommand { get; set; }
        public ICommand UserNameCommand { get; set; }
        public ICommand ClosePopupCommand { get; set; }
        public ICommand AddFriendCommand { get; set; }
        public ICommand ReportUserCommand { get; set; }
        public ICommand UserReportPOPUPCommand { get; set; }

        #endregion

        #region Properties
        /// <summary>
        /// Shows the report-user frame; UserReportPOPUPCommandClick opens it, and
        /// ClosePopupCommandClicked or a report answered with status 200 closes it.
        /// </summary>
        public bool IsReportUserFrameVisible
        {
            get
            {
                return isReportUserFrameVisible;
            }
            set
            {
                isReportUserFrameVisible = value;
                OnPropertyChanged(nameof(IsReportUserFrameVisible));
            }
        }

        /// <summary>
        /// Set by GetListData to 91 per participant card, so the list height grows with the card
        /// count.
        /// </summary>
        public double ListViewHeight
        {
            get
            {
                return listViewHeight;
            }
            set
            {
                listViewHeight = value;
                OnPropertyChanged(nameof(ListViewHeight));
            }
        }

        /// <summary>
        /// Total message count from the fetched summary; SendDataToAmplitude also sends it as an
        /// analytics property.
        /// </summary>
        public int TotalMessages
        {
            get
            {
                return totalMessages;
            }
            set
            {
                totalMessages = value;
                OnPropertyChanged(nameof(TotalMessages));
            }
        }

        /// <summary>
        /// Size of the fetched user list, current user included. It chooses the age branch in
        /// GetListData and gives the spots-left analytics value as 5 minus this count.
        /// </summary>
        public int TotalUsers
        {
            get
            {
                return totalUsers;
            }
            set
            {
                totalUsers = value;
                OnPropertyChanged(nameof(TotalUsers));
            }
        }

        /// <summary>
        /// Shows the options for the tapped participant; UserNameCommandClick opens it and
        /// UserReportPOPUPCommandClick swaps it for the report frame.
        /// </summary>
        public bool IsUserOptionVisible
        {
            get
            {
                return isUserOptionVisible;
            }
            set
            {
                isUserOptionVisible = value;
                OnPropertyChanged(nameof(IsUserOptionVisible));
            }
        }

        /// <summary>
        /// One card per other participant. GetListData only adds to this collection and skips a
        /// user name already present.
        /// </summary>
        public ObservableCollection<LeavePostChatSummaryModel> LeavePostChatSummaryList
        {
            get
            {
                return leavePostChatSummaryList;
            }
            set
            {
                leavePostChatSummaryList = value;
                OnPropertyChanged(nameof(LeavePostChatSummaryList));
            }
        }

        public ObservableCollection<LeavePostChatItemsModel> LeavePostChatItemsList
        {
            get
            {
                return leavePostChatItemsList;
            }
            set
            {
                leavePostChatItemsList = value;
                OnPropertyChanged(nameof(LeavePostChatItemsList));
            }
        }

        public string ShowName
        {
            get
            {
                return showName;
            }
            set
            {
                showName = value;
                OnPropertyChanged(nameof(ShowName));
            }
        }

        /// <summary>
        /// This and the next two texts switch between singular and plural wording on whether
        /// exactly one card is listed.
        /// </summary>
        public string PersonPeopleText
        {
            get
            {
                return personPeopleText;
            }
            set
            {
                personPeopleText = value;
                OnPropertyChanged(nameof(PersonPeopleText));
            }
        }


        public string PeopleText
        {
            get
            {
                return peopleText;
            }
            set
            {
                peopleText = value;
                OnPropertyChanged(nameof(PeopleText));
            }
        }


        public string IsAreText
        {
            get
            {
                return isAreText;
            }
            set
            {
                isAreText = value;
                OnPropertyChanged(nameof(IsAreText));
            }
        }

        /// <summary>
        /// Age label: a single bracket when the chat had two users, otherwise two brackets joined
        /// by a hyphen.
        /// </summary>
        public string AvarageAge
        {
            get
            {
                return avarageAge;
            }
            set
            {
                avarageAge = value;
                OnPropertyChanged(nameof(AvarageAge));
            }
        }

        /// <summary>
        /// Locations of listed participants joined by ", " and closed with "!".
        /// </summary>
        public string LocationOfUsers
        {
            get
            {
                return locationOfUsers;
            }
            set
            {
                locationOfUsers = value;
                OnPropertyChanged(nameof(LocationOfUsers));
            }
        }

        /// <summary>
        /// Name of the most recently tapped participant.
        /// </summary>
        public string UserNameData
        {
            get
            {
                return userNameData;
            }
            set
            {
                userNameData = value;
                OnPropertyChanged(nameof(UserNameData));
            }
        }

        /// <summary>
        /// Participant last tapped; replaced on every name tap.
        /// </summary>
        public LeavePostChatSummaryModel SelectedFriendUser
        {
            get
            {
                return selectedFriendUser;
            }
            set
            {
                selectedFriendUser = value;
                OnPropertyChanged(nameof(SelectedFriendUser));
            }
        }




        #endregion

        /// <summary>
        /// Built in a field initializer, which runs before the constructor body and outside its try
        /// block, so CommonUtils.UserDetails must already be set or construction throws.
        /// </summary>
        Amplitude amplitude = new Amplitude(CommonUtils.UserDetails.UserId.ToString());

        /// <summary>
        /// Loads the show name, starts the summary fetch, then wires commands; any exception in the
        /// body is logged and leaves later steps undone.
        /// </summary>
        public LeavePostChatSummaryViewModel()
        {
            try
            {
                Amplitude.Initialize("YOUR_AMPLITUDE_API_KEY");
                ShowDetails();
                // The collection must exist before GetListData runs, because that method adds
                // cards to it instead of assigning a new one.
                LeavePostChatSummaryList = new ObservableCollection<LeavePostChatSummaryModel>();
                // Not awaited: it runs to its first await and returns, so the commands below are
                // assigned while the fetch is still running.
                GetListData();

                #region Commands

                BackCommand = new Command(() =>
                {
                    BackButtonClick();
                });

                AddFriendCommand = new Command((param) =>
                {
                    AddFriendCommandClick(param);
                });

                ExploreMorePromptCommand = new Command(() =>
                {
                    ExploreMorePromptClick();
                });
                // The parameter is cast with as, so anything other than a summary model arrives as
                // null; UserNameCommandClick then fails on Name, and the failure is logged.
                UserNameCommand = new Command((param) =>
                {
                    UserNameCommandClick(param as LeavePostChatSummaryModel);
                });

                ClosePopupCommand = new Command(() =>
                {
                    ClosePopupCommandClicked();
                });

                ReportUserCommand = new Command(() =>
                {
                    ReportUserCommandClick();
                });

                UserReportPOPUPCommand = new Command(() =>
                {
                    UserReportPOPUPCommandClick();
                });


                #endregion
            }
            catch (Exception ex)
            {
                LogManager.Savelog("LeavePostChatSummaryViewModel", ex);
            }
        }

        /// <summary>
        /// Hides both the options popup and the report frame.
        /// </summary>
        private void ClosePopupCommandClicked()
        {
            IsUserOptionVisible = false;
            IsReportUserFrameVisible = false;
        }

        #region Button commands

        /// <summary>
        /// Swaps the options popup for the report frame, keeping the tapped participant in shared
        /// state for the report.
        /// </summary>
        public void UserReportPOPUPCommandClick()
        {
            try
            {
                IsUserOptionVisible = false;
                IsReportUserFrameVisible = true;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ExploreMorePromptClick", ex);
            }
        }

        /// <summary>
        /// Sends a report naming PostUserID as reporter and OtherUserId as the reported user;
        /// IsBusy covers the call and is cleared in finally even on failure.
        /// </summary>
        public async void ReportUserCommandClick()
        {
            try
            {
                IsBusy = true;
                var request = new ReportUserRequestModel();
                // PostUserID is set by GetListData from the first fetched user, so a report sent
                // before the fetch finishes uses whatever value was left there.
                request.ReportBy = CommonUtils.PostUserID;
                request.ReportedUserId = CommonUtils.OtherUserId;
                var result = await MessageAndProfileServiceUtil.ReportUser(request).ConfigureAwait(false);
                // Popups close only on status 200; any other status leaves them open and shows
                // nothing further.
                if (result.StatusCode == 200)
                {
                    IsUserOptionVisible = false;
                    IsReportUserFrameVisible = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ExploreMorePromptClick", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Records the tapped participant in shared state and opens the options for them.
        /// </summary>
        public async void UserNameCommandClick(LeavePostChatSummaryModel leavePostChatSummaryData)
        {
            try
            {
                IsBusy = true;
                SelectedFriendUser = new LeavePostChatSummaryModel();
                SelectedFriendUser = leavePostChatSummaryData;
                // Tracks with CommonUtils.AmplitudeProperties as last built, normally by
                // SendDataToAmplitude at the end of GetListData.
                amplitude.Track("UserNameCommandClick", CommonUtils.AmplitudeProperties);
                UserNameData = leavePostChatSummaryData.Name;
                // Stored in shared state so other code can read the tapped participant;
                // ReportUserCommandClick reads OtherUserId as the reported user.
                CommonUtils.OtherUserName = leavePostChatSummaryData.Name;
                CommonUtils.OtherUserId = leavePostChatSummaryData.UserId;
                // Cleared so shared state reflects that the selection came from this summary
                // rather than a comment page.
                CommonUtils.IsCommentPage = false;
                // The options (add friend, report user) open for the tapped participant.
                IsUserOptionVisible = true;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("UserNameCommandClick", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Copies the swiped prompt's season, episode and episode name into shared state, then
        /// opens the series prompt page.
        /// </summary>
        async void ExploreMorePromptClick()
        {
            try
            {
                // These values must be set before the push, since they are the only data handed to
                // the new page; none go through its constructor.
                CommonUtils.SeasonNumber = CommonUtils.SwipedPromptDeatils.Season;
                CommonUtils.EpisodeNumber = CommonUtils.SwipedPromptDeatils.Episode;
                CommonUtils.EpisodeName = CommonUtils.SwipedPromptDeatils.EpisodeName;
                // Navigation is marshalled onto the main thread through MainThread.
                await MainThread.InvokeOnMainThreadAsync(() =>
                {
                    Application.Current.MainPage.Navigation.PushAsync(new SeriesPromptPage());
                }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ExploreMorePromptClick", ex);
            }
        }

        /// <summary>
        /// The parameter is not used; the profile page is created with no arguments.
        /// </summary>
        public async void AddFriendCommandClick(object otherUserData)
        {
            try
            {
                await Application.Current.MainPage.Navigation.PushAsync(new OtherUserProfilePage()).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("BackButtonClick", ex);
            }
        }

        public void BackButtonClick()
        {
            try
            {
                if (isCommandWork)
                {
                    // Shared flags are set before the root page is replaced.
                    CommonUtils.StopService = true;
                    CommonUtils.CheckedFlag = false;
                    #region ChangeTab
                    // Replaces the application's root page with a new navigation stack rooted at
                    // ShowsPage, discarding every page pushed before it.
                    Application.Current.MainPage = new NavigationPage(new ShowsPage());
                    #endregion
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("BackButtonClick", ex);
            }
        }
        #endregion

        /// <summary>
        /// Fetches the post-chat summary and derives every summary property from it. It ends by
        /// sending an analytics event in every case, even after a failed or non-200 fetch.
        /// </summary>
        public async void GetListData()
        {
            try
            {
                var leavePostChatSummaryData = await MessageAndProfileServiceUtil.GetPostChatSummaryAfterLeaveGroup().ConfigureAwait(false);
                // A non-200 status or null data leaves all summary properties untouched, with the
                // cards list still empty.
                if (leavePostChatSummaryData.StatusCode == 200)
                {
                    if (leavePostChatSummaryData.LeavePostChatSummeryData != null)
                    {
                        TotalMessages = leavePostChatSummaryData.LeavePostChatSummeryData.PostCount.TotalMessageCount;

                        // The first user in the list becomes PostUserID, later used as the
                        // reporter in ReportUserCommandClick.
                        CommonUtils.PostUserID = leavePostChatSummaryData.LeavePostChatSummeryData.UserList[0].UserId;
                        TotalUsers = leavePostChatSummaryData.LeavePostChatSummeryData.UserList.Count;
                        AvarageAge = string.Empty;
                        // Two users means exactly one other person, so a single bracket is shown
                        // instead of a range.
                        if (TotalUsers == 2)
                        {
                            // Picks the user whose name differs from the current user; if none is
                            // found the result is null, the next line throws, and the exception is
                            // logged, skipping the rest.
                            var getOneLeftUserToShowAgeFromTwo = leavePostChatSummaryData.LeavePostChatSummeryData.UserList.Where(x => !x.UserName.Equals(CommonUtils.UserDetails.UserName)).FirstOrDefault();

                            // Each test only checks the upper bound, so the first bound the age
                            // fits wins: age 34 fails 19 and 29 and passes 39, giving Text30s.
                            // Over 99 gives the literal "100+".
                            AvarageAge = getOneLeftUserToShowAgeFromTwo.Age <= 19 ? AppResource.TeensText : getOneLeftUserToShowAgeFromTwo.Age <= 29 ? AppResource.Text20s : getOneLeftUserToShowAgeFromTwo.Age <= 39 ? AppResource.Text30s : getOneLeftUserToShowAgeFromTwo.Age <= 49 ? AppResource.Text40s : getOneLeftUserToShowAgeFromTwo.Age <= 59 ? AppResource.Text50s : getOneLeftUserToShowAgeFromTwo.Age <= 69 ? AppResource.Text60s : getOneLeftUserToShowAgeFromTwo.Age <= 79 ? AppResource.Text70s : getOneLeftUserToShowAgeFromTwo.Age <= 89 ? AppResource.Text80s : getOneLeftUserToShowAgeFromTwo.Age <= 99 ? AppResource.Text90s : 100 + "+";
                        }
                        else
                        {
                            // With more than two users, the current user is removed first so the
                            // minimum and maximum cover only the others.
                            var getCurrentUserAgeToRemove = leavePostChatSummaryData.LeavePostChatSummeryData.UserList.Where(x => x.UserName.Equals(CommonUtils.UserDetails.UserName)).FirstOrDefault();
                            leavePostChatSummaryData.LeavePostChatSummeryData.UserList.Remove(getCurrentUserAgeToRemove);

                            // If only the current user was listed, the list is now empty, Max
                            // throws InvalidOperationException, and the exception is logged before
                            // any card is built.
                            var maximumAge = leavePostChatSummaryData.LeavePostChatSummeryData.UserList.Max(obj => obj.Age);
                            var minimumAge = leavePostChatSummaryData.LeavePostChatSummeryData.UserList.Min(obj => obj.Age);
                            // The youngest and oldest ages are mapped to labels separately and
                            // joined as "first-second".
                            var firstNumber = minimumAge >= 18 && minimumAge <= 20 ? AppResource.TeensText : minimumAge >= 20 && minimumAge <= 49 ? AppResource.Text20s : minimumAge >= 50 && minimumAge <= 79 ? AppResource.Text50s : minimumAge >= 80 && minimumAge <= 99 ? AppResource.Text80s : AppResource.Text100s;
                            var secondNumber = maximumAge >= 18 && maximumAge <= 20 ? AppResource.Text20s : maximumAge >= 21 && maximumAge <= 49 ? AppResource.Text40s : maximumAge >= 50 && maximumAge <= 79 ? AppResource.Text70s : maximumAge >= 80 && maximumAge <= 99 ? AppResource.Text80s : AppResource.Text100s;
                            AvarageAge = firstNumber + "-" + secondNumber;
                        }

                        LocationOfUsers = string.Empty;

                        // Builds one card per user other than the current user, matched by user
                        // name.
                        foreach (var item in leavePostChatSummaryData.LeavePostChatSummeryData.UserList)
                        {
                            if (!item.UserName.Equals(CommonUtils.UserDetails.UserName))
                            {
                                string ageGroup = string.Empty;
                                // Decade brackets from 18 upward: age 47 matches 40 to 49 and
                                // gives Text40s. Any age not caught by a bracket falls to default.
                                switch (item.Age)
                                {
                                    case int n when (n >= 18 && n <= 19):
                                        ageGroup = AppResource.TeensText;
                                        break;

                                    case int n when (n >= 20 && n <= 29):
                                        ageGroup = AppResource.Text20s;
                                        break;

                                    case int n when (n >= 30 && n <= 39):
                                        ageGroup = AppResource.Text30s;
                                        break;

                                    case int n when (n >= 40 && n <= 49):
                                        ageGroup = AppResource.Text40s;
                                        break;

                                    case int n when (n >= 50 && n <= 59):
                                        ageGroup = AppResource.Text50s;
                                        break;

                                    case int n when (n >= 60 && n <= 69):
                                        ageGroup = AppResource.Text60s;
                                        break;

                                    case int n when (n >= 70 && n <= 79):
                                        ageGroup = AppResource.Text70s;
                                        break;

                                    case int n when (n >= 80 && n <= 89):
                                        ageGroup = AppResource.Text80s;
                                        break;

                                    case int n when (n >= 90 && n <= 99):
                                        ageGroup = AppResource.Text90s;
                                        break;

                                    default:
                                        ageGroup = AppResource.Text100s;
                                        break;
                                }

                                var leavePostChatItemsModels = new ObservableCollection<LeavePostChatItemsModel>();
                                // Card details in fixed order: age bracket, gender, horoscope,
                                // location.
                                leavePostChatItemsModels = new ObservableCollection<LeavePostChatItemsModel>()
                                {
                                    new LeavePostChatItemsModel{ ItemName =  ageGroup},
                                    new LeavePostChatItemsModel{ ItemName =  item.Gender},
                                    new LeavePostChatItemsModel{ ItemName =  item.Horoscope},
                                    new LeavePostChatItemsModel{ ItemName =  item.Location},
                                };

                                // A user name already on the list is skipped, so its location is
                                // not added twice.
                                var doesChatUserExistsInList = LeavePostChatSummaryList.Any(x => x.Name.Equals(item.UserName));
                                if (!doesChatUserExistsInList)
                                {
                                    LocationOfUsers = LocationOfUsers + item.Location + ", ";
                                    LeavePostChatSummaryList.Add(new LeavePostChatSummaryModel
                                    {
                                        Id = item.Id,
                                        Name = item.UserName,
                                        UserId = item.UserId,
                                        LeavePostChatItemsModelsList = leavePostChatItemsModels
                                    });
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(LocationOfUsers))
                        {
                            // Trims the trailing ", " and appends "!": "A, B, " becomes "A, B!".
                            // The check avoids Remove with a negative length when no location was
                            // added.
                            LocationOfUsers = LocationOfUsers.Remove(LocationOfUsers.Length - 2) + "!";
                        }
                        // Exactly one card gives the singular texts; zero or several give the
                        // plural ones.
                        PersonPeopleText = LeavePostChatSummaryList.Count == 1 ? AppResource.NewPersonText : AppResource.newPeopleText;
                        PeopleText = LeavePostChatSummaryList.Count == 1 ? AppResource.apersonText : AppResource.pepoleText;
                        IsAreText = LeavePostChatSummaryList.Count == 1 ? " " : AppResource.whoAreText;
                        // Three cards give a height of 273.
                        ListViewHeight = (91 * LeavePostChatSummaryList.Count);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("GetListData", ex);
            }
            // Outside the try block, so the event is sent with whatever totals were set, zero if
            // the fetch failed.
            SendDataToAmplitude(AppResource.AmplitudeLiveChatPostChatSummaryText);
        }

        /// <summary>
        /// Copies the selected show's name; a missing selection throws, is logged, and leaves
        /// ShowName unset.
        /// </summary>
        public void ShowDetails()
        {
            try
            {
                SearchData showDetails = CommonUtils.SelectedShowData;
                ShowName = showDetails.ShowName;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ShowDetails", ex);
            }
        }

        /// <summary>
        /// Rebuilds the shared analytics properties and tracks eventname with them; any failure is
        /// logged and the event is not sent.
        /// </summary>
        public void SendDataToAmplitude(string eventname)
        {
            try
            {
                CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
                Dictionary<string, object> commonDict = new Dictionary<string, object>();
                // Common block with device id, phone-number-based user id and app version, stored
                // under a single key.
                var commonvalue = new Event()
                {
                    DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty),
                    UserId = Preferences.Get(AppResource.PhoneNumberText, string.Empty),
                    AppVersion = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber()
                };
                commonDict.Add(AppResource.eventsPropertiesText, commonvalue);
                // Replaces the shared dictionary, so later tracking calls such as
                // UserNameCommandClick send these properties.
                CommonUtils.AmplitudeProperties = commonDict;

                CommonUtils.AmplitudeProperties.Add(AppResource.showText, CommonUtils.SwipedPromptDeatils.ShowName);
                CommonUtils.AmplitudeProperties.Add(AppResource.SeasonText, CommonUtils.SwipedPromptDeatils.Season);
                CommonUtils.AmplitudeProperties.Add(AppResource.Episodetext, CommonUtils.SwipedPromptDeatils.Episode);
                CommonUtils.AmplitudeProperties.Add(AppResource.prompt_typeText, CommonUtils.SwipedPromptDeatils.PromptType);
                CommonUtils.AmplitudeProperties.Add(AppResource.prompt_textText, CommonUtils.SwipedPromptDeatils.Prompt);
                // Spots left is 5 minus all fetched users: three users give 2.
                CommonUtils.AmplitudeProperties.Add(AppResource.num_of_spots_leftText, 5 - TotalUsers);
                CommonUtils.AmplitudeProperties.Add(AppResource.num_of_messages_in_chatText, TotalMessages);

                // Sent through the tracker created in the field initializer for the logged-in
                // user's id.
                amplitude.Track(eventname, CommonUtils.AmplitudeProperties);

            }
            catch (Exception ex)
            {
                LogManager.Savelog("SendDataToAmplitude", ex);
            }
        }
    }
}

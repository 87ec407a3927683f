/*
 * Backs the friends screen, which shows either a paged plain friend list or a list of friends
 * grouped by shared show, plus a separate search result list. The IsTVWithFriendEnable toggle
 * chooses between the plain and grouped views. Paged loads append to the existing collection and
 * skip ids it already holds, so resetting a view means replacing its collection and setting its
 * page number back to 1. Editing a nickname takes two steps: EditFriendNickName remembers the
 * friend's id and opens the editor, then UpdateNickName validates the name, saves it through the
 * friends service, and patches the matching row in both lists. Profile taps write the chosen user
 * into CommonUtils and push the profile page.
 */
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Models;
using static Braveno.Services.FriendsDetailsServices;
using static Braveno.Services.MessageAndProfileServices;
using Braveno.Utility;
using Braveno.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    public class FriendPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Image name that ShowFilterCommandClicked swaps between two values to mark the grouped
        /// view as on or off.
        /// </summary>
        string tVWithFriendImage;
        public string TVWithFriendImage
        {
            get { return tVWithFriendImage; }
            set
            {
                tVWithFriendImage = value;
                OnPropertyChanged(nameof(TVWithFriendImage));
            }
        }

        /// <summary>
        /// Plain friend list, filled one page at a time by LoadNextPage; its FriendId values stay
        /// unique.
        /// </summary>
        ObservableCollection<FriendListModel> friendLists;
        public ObservableCollection<FriendListModel> FriendLists
        {
            get { return friendLists; }
            set
            {
                friendLists = value;
                OnPropertyChanged(nameof(FriendLists));
            }
        }

        /// <summary>
        /// Search results, filled by GetSearchedListData under the same no-duplicate rule; replaced
        /// on each new search and on clear.
        /// </summary>
        ObservableCollection<FriendListModel> searchedFriendLists;
        public ObservableCollection<FriendListModel> SearchedFriendLists
        {
            get { return searchedFriendLists; }
            set
            {
                searchedFriendLists = value;
                OnPropertyChanged(nameof(SearchedFriendLists));
            }
        }

        /// <summary>
        /// Groups for the show view. Each group carries the show name, the poster, two color
        /// strings and the show id as its five string keys.
        /// </summary>
        ObservableCollection<SortedFriendListGroupingModel<string, string, string, string, string, GetSortedBuddyListData>> friendListGroupedList;
        public ObservableCollection<SortedFriendListGroupingModel<string, string, string, string, string, GetSortedBuddyListData>> FriendListGroupedList
        {
            get { return friendListGroupedList; }
            set
            {
                friendListGroupedList = value;
                OnPropertyChanged(nameof(FriendListGroupedList));
            }
        }

        Color searchBorderColor;
        public Color SearchBorderColor
        {
            get { return searchBorderColor; }
            set
            {
                searchBorderColor = value;
                OnPropertyChanged(nameof(SearchBorderColor));
            }
        }

        double searchTextSize;
        public double SearchTextSize
        {
            get { return searchTextSize; }
            set
            {
                searchTextSize = value;
                OnPropertyChanged(nameof(SearchTextSize));
            }
        }

        string searchEntryText;
        public string SearchEntryText
        {
            get { return searchEntryText; }
            // Each change restyles the search box before announcing the text. Empty text gives the
            // AppResource border color and size 10 and hides the close button and the label; "ab"
            // gives #00E4F5 and size 16 and shows both.
            set
            {
                searchEntryText = value;
                SearchBorderColor = string.IsNullOrEmpty(searchEntryText) ? Color.FromHex(AppResource.E9E9E9Text) : Color.FromHex("#00E4F5");
                SearchTextSize = string.IsNullOrEmpty(searchEntryText) ? 10 : 16;
                IsCloseVisible = !string.IsNullOrEmpty(searchEntryText);
                IsSearchLabelVisible = !string.IsNullOrEmpty(searchEntryText);
                OnPropertyChanged(nameof(SearchEntryText));
            }
        }

        bool isSearchLabelVisible;
        public bool IsSearchLabelVisible
        {
            get { return isSearchLabelVisible; }
            set
            {
                isSearchLabelVisible = value;
                OnPropertyChanged(nameof(IsSearchLabelVisible));
            }
        }

        bool isCloseVisible;
        public bool IsCloseVisible
        {
            get { return isCloseVisible; }
            set
            {
                isCloseVisible = value;
                OnPropertyChanged(nameof(IsCloseVisible));
            }
        }

        bool isNickNameEntryVisible;
        public bool IsNickNameEntryVisible
        {
            get { return isNickNameEntryVisible; }
            set
            {
                isNickNameEntryVisible = value;
                OnPropertyChanged(nameof(IsNickNameEntryVisible));
            }
        }

        string friendNickName;
        public string FriendNickName
        {
            get { return friendNickName; }
            // Whitespace-only names count as empty. For example, "  " disables send and picks the
            // disabled image and the AppResource.ECEBEBText border, while "Al" enables send.
            set
            {
                friendNickName = value;
                IsSendbuttonEnable = !string.IsNullOrWhiteSpace(friendNickName);
                SendButtonImage = IsSendbuttonEnable ? AppResource.MessageSendEnableText : AppResource.MessageSendDisableText;
                EditorBorderColor = IsSendbuttonEnable ? Color.FromHex(AppResource.B4AEAEText) : Color.FromHex(AppResource.ECEBEBText);
                OnPropertyChanged(nameof(FriendNickName));
            }
        }

        string friendNickNameInitial;
        public string FriendNickNameInitial
        {
            get { return friendNickNameInitial; }
            set
            {
                friendNickNameInitial = value;
                OnPropertyChanged(nameof(FriendNickNameInitial));
            }
        }

        bool isNickNameErrorVisible;
        public bool IsNickNameErrorVisible
        {
            get { return isNickNameErrorVisible; }
            set
            {
                isNickNameErrorVisible = value;
                OnPropertyChanged(nameof(IsNickNameErrorVisible));
            }
        }

        string nickNameErrorText;
        public string NickNameErrorText
        {
            get { return nickNameErrorText; }
            set
            {
                nickNameErrorText = value;
                OnPropertyChanged(nameof(NickNameErrorText));
            }
        }

        Color editorBorderColor;
        public Color EditorBorderColor
        {
            get { return editorBorderColor; }
            set
            {
                editorBorderColor = value;
                OnPropertyChanged(nameof(EditorBorderColor));
            }
        }

        bool isSendbuttonEnable;
        public bool IsSendbuttonEnable
        {
            get { return isSendbuttonEnable; }
            set
            {
                isSendbuttonEnable = value;
                OnPropertyChanged(nameof(IsSendbuttonEnable));
            }
        }

        string sendButtonImage;
        public string SendButtonImage
        {
            get { return sendButtonImage; }
            set
            {
                sendButtonImage = value;
                OnPropertyChanged(nameof(SendButtonImage));
            }
        }

        public bool IsOnAppearfriends { get; set; }
        /// <summary>
        /// The view toggle starts false, so the first ShowFilterCommandClicked switches to the
        /// grouped view.
        /// </summary>
        public bool IsTVWithFriendEnable { get; set; }
        /// <summary>
        /// Last page requested for each list; each is reset to 1 whenever its list is replaced.
        /// </summary>
        public int PageNumber { get; set; }
        public int SearchListPageNumber { get; set; }

        public ICommand ClearAllTextCommand { get; set; }
        public ICommand CloseNickNameFrameCommand { get; set; }
        public ICommand SearchCommand { get; set; }
        public ICommand ShowFilterCommand { get; set; }
        public ICommand UpdateNickNameCommand { get; set; }
        public ICommand OtherUserProfileCommand { get; set; }
        public ICommand EditFriendNickNameCommand { get; set; }
        public ICommand AddFriendCommand { get; set; }

        /// <summary>
        /// Accent colors given to show groups in turn; the sixth group wraps back to the first
        /// entry.
        /// </summary>
        private static readonly string[] GroupColors = { "#FF4242", "#FF7700", "#56EB91", "#15D0ED", "#C342FF" };
        /// <summary>
        /// Id of the friend whose nickname is being edited. EditFriendNickName sets it, and
        /// SetNickname reads it after a successful save.
        /// </summary>
        int nickNameFriendId;
        /// <summary>
        /// Blocks a second profile push while one is running; it is cleared after the push
        /// completes or throws.
        /// </summary>
        public bool isCommandWork = true;

        public FriendPageViewModel()
        {
            try
            {
                TVWithFriendImage = "TVWithFriends";
                // Collections are created before the commands, so handlers that add to them never
                // meet null.
                FriendLists = new ObservableCollection<FriendListModel>();
                SearchedFriendLists = new ObservableCollection<FriendListModel>();
                FriendListGroupedList = new ObservableCollection<SortedFriendListGroupingModel<string, string, string, string, string, GetSortedBuddyListData>>();
                // Assigning through the setters rather than the fields runs their side effects, so
                // the search box starts in its empty style and the send button starts disabled.
                SearchEntryText = string.Empty;
                FriendNickName = string.Empty;
                ClearAllTextCommand = new Command(() => { ClearAllText(); });
                CloseNickNameFrameCommand = new Command(() => { IsNickNameEntryVisible = false; IsNickNameErrorVisible = false; });
                // A new search starts at page 1 with a fresh collection, so results from the
                // previous query are neither kept nor used in duplicate checks.
                SearchCommand = new Command(() => { SearchListPageNumber = 1; SearchedFriendLists = new ObservableCollection<FriendListModel>(); GetSearchedListData(SearchEntryText, SearchListPageNumber); });
                ShowFilterCommand = new Command(() => { ShowFilterCommandClicked(); });
                // ConfigureAwait(true) resumes on the captured context, so the bound properties
                // set after the await are updated there.
                UpdateNickNameCommand = new Command(async () => { await UpdateNickName().ConfigureAwait(true); });
                OtherUserProfileCommand = new Command(async param => { await OtherUserProfileClick(param).ConfigureAwait(true); });
                EditFriendNickNameCommand = new Command(param => { EditFriendNickName(param); });
                AddFriendCommand = new Command(async () => await Application.Current.MainPage.Navigation.PushAsync(new AddFriendPage()).ConfigureAwait(true));
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(FriendPageViewModel), ex);
            }
        }

        /// <summary>
        /// Switches between the plain friend list and the list grouped by the shows shared with
        /// each friend, and reloads the one now shown.
        /// </summary>
        public async void ShowFilterCommandClicked()
        {
            try
            {
                IsBusy = true;
                // The flag flips first, so the branch below loads whichever view is now selected.
                IsTVWithFriendEnable = !IsTVWithFriendEnable;
                if (IsTVWithFriendEnable)
                {
                    TVWithFriendImage = "ActiveTVWithFriends";
                    // The grouped list is replaced before the request, so a failed or empty
                    // response leaves it empty instead of showing old groups.
                    FriendListGroupedList = new ObservableCollection<SortedFriendListGroupingModel<string, string, string, string, string, GetSortedBuddyListData>>();
                    GetSortedBuddyListResponse response = await MessageAndProfileServiceUtil.GetSortedBuddyList().ConfigureAwait(true);
                    if (response != null && response.Data != null)
                    {
                        int index = 0;
                        // Rows are grouped by ShowId, and each group takes its name and poster
                        // from its first row. For example, rows for shows 7, 9, 7 give group 7
                        // with two friends, then group 9.
                        foreach (var show in response.Data.GroupBy(x => x.ShowId))
                        {
                            var first = show.First();
                            // The index keeps counting across groups, so the first group gets
                            // GroupColors[0], the fifth gets GroupColors[4], and the sixth gets
                            // GroupColors[0] again.
                            FriendListGroupedList.Add(new SortedFriendListGroupingModel<string, string, string, string, string, GetSortedBuddyListData>(first.ShowName, first.PosterPath, "#F5E905", GroupColors[index++ % GroupColors.Length], first.ShowId.ToString(), show));
                        }
                    }
                }
                else
                {
                    TVWithFriendImage = "TVWithFriends";
                    // Switching back rebuilds the plain list from page 1 instead of reusing what
                    // was loaded before.
                    FriendLists = new ObservableCollection<FriendListModel>();
                    PageNumber = 1;
                    await LoadNextPage(PageNumber).ConfigureAwait(true);
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(ShowFilterCommandClicked), ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Appends one page of the current user's friends. A friend whose Id is already present is
        /// skipped, so requesting the same page twice adds nothing. Failures are logged and leave
        /// the list unchanged.
        /// </summary>
        public async Task LoadNextPage(int pageNumber)
        {
            try
            {
                GetAllFriendListResponse response = await MessageAndProfileServiceUtil.GetFriends(CommonUtils.UserDetails.UserId, pageNumber).ConfigureAwait(true);
                if (response != null && response.AddFriend != null)
                {
                    foreach (var friend in response.AddFriend)
                    {
                        if (!FriendLists.Any(x => x.FriendId == friend.Id))
                        {
                            FriendLists.Add(CreateFriend(friend));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(LoadNextPage), ex);
            }
        }

        /// <summary>
        /// Callers cannot await this method. Blank or whitespace text returns without making a
        /// request and without clearing the current results.
        /// </summary>
        public async void GetSearchedListData(string searchText, int pageNumber)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(searchText))
                {
                    return;
                }
                GetAllFriendListResponse response = await MessageAndProfileServiceUtil.GetSearchedUser(CommonUtils.UserDetails.UserId, pageNumber, searchText).ConfigureAwait(true);
                if (response != null && response.AddFriend != null)
                {
                    foreach (var friend in response.AddFriend)
                    {
                        if (!SearchedFriendLists.Any(x => x.FriendId == friend.Id))
                        {
                            SearchedFriendLists.Add(CreateFriend(friend));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(GetSearchedListData), ex);
            }
        }

        /// <summary>
        /// Maps one API friend to a list row and marks every row as a friend. A blank Nickname
        /// falls back to UserName, so "sam" with no nickname shows "sam". The initial is the first
        /// character of UserName, or '\0' when UserName is empty.
        /// </summary>
        private FriendListModel CreateFriend(AddFriendData friend)
        {
            var friendListModel = new FriendListModel();
            friendListModel.FriendId = friend.Id;
            friendListModel.FriendName = friend.UserName;
            friendListModel.Nickname = string.IsNullOrWhiteSpace(friend.Nickname) ? friend.UserName : friend.Nickname;
            friendListModel.IsFriend = true;
            friendListModel.BackGroundIcon = "SkyEllipse";
            friendListModel.FriendInitailName = friend.UserName.FirstOrDefault();
            return friendListModel;
        }

        private void ClearAllText()
        {
            try
            {
                // Clearing through the setter also restores the empty search-box style and hides
                // the close button.
                SearchEntryText = string.Empty;
                SearchedFriendLists = new ObservableCollection<FriendListModel>();
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(ClearAllText), ex);
            }
        }

        private void EditFriendNickName(object param)
        {
            try
            {
                var friend = param as FriendListModel;
                // Any other parameter type, including rows from the grouped view, is ignored.
                if (friend != null)
                {
                    nickNameFriendId = friend.FriendId;
                    // Prefilling through the FriendNickName setter also sets the send button state
                    // for the existing nickname.
                    FriendNickName = friend.Nickname;
                    FriendNickNameInitial = friend.FriendInitailName.ToString();
                    IsNickNameErrorVisible = false;
                    IsNickNameEntryVisible = true;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(EditFriendNickName), ex);
            }
        }

        /// <summary>
        /// An empty name or one over the 15 characters the editor allows is refused with the
        /// error label; a saved nickname replaces the row so the list shows it at once.
        /// </summary>
        private async Task UpdateNickName()
        {
            try
            {
                // The null/whitespace test runs first, so Trim is never called on null. The length
                // check uses the trimmed text, so "  Bob  " counts as 3 characters.
                if (string.IsNullOrWhiteSpace(FriendNickName) || FriendNickName.Trim().Length > 15)
                {
                    NickNameErrorText = string.IsNullOrWhiteSpace(FriendNickName) ? "Please enter a nickname" : "Nickname can be at most 15 characters";
                    IsNickNameErrorVisible = true;
                    return;
                }
                IsBusy = true;
                string nickname = FriendNickName.Trim();
                SetFriendNickNameResponse response;
                // The request object is disposed when this block ends, which is after the awaited
                // call has returned.
                using (SetNickNameRequest setNickNameRequest = new SetNickNameRequest())
                {
                    setNickNameRequest.Nickname = nickname;
                    setNickNameRequest.RequestUserId = CommonUtils.UserDetails.UserId;
                    setNickNameRequest.ReceivedtUserId = nickNameFriendId;
                    response = await FriendsServiceUtil.SetNickNameForFriend(setNickNameRequest).ConfigureAwait(true);
                }
                // Only a 200 updates the rows and closes the editor; any other result keeps the
                // editor open with an error message.
                if (response != null && response.StatusCode == 200)
                {
                    // Both lists are patched because the same friend can appear in the plain list
                    // and in the search results.
                    SetNickname(FriendLists, nickname);
                    SetNickname(SearchedFriendLists, nickname);
                    IsNickNameErrorVisible = false;
                    IsNickNameEntryVisible = false;
                }
                else
                {
                    NickNameErrorText = "Nickname could not be saved";
                    IsNickNameErrorVisible = true;
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(UpdateNickName), ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void SetNickname(ObservableCollection<FriendListModel> list, string nickname)
        {
            // Matches on nickNameFriendId; a list that does not contain that friend is left
            // untouched.
            var friend = list.FirstOrDefault(x => x.FriendId == nickNameFriendId);
            if (friend != null)
            {
                friend.Nickname = nickname;
                // Writing the same object back at its index raises a Replace change on the
                // collection, so a bound list redraws that row.
                list[list.IndexOf(friend)] = friend;
            }
        }

        private async Task OtherUserProfileClick(object param)
        {
            try
            {
                var friend = param as FriendListModel;
                var buddy = param as GetSortedBuddyListData;
                // Accepts a row from the plain list, the search list or the grouped view. Nothing
                // happens when both casts fail or when a push is already running.
                if ((friend != null || buddy != null) && isCommandWork)
                {
                    isCommandWork = false;
                    // When the parameter is a FriendListModel, its id and name are used; otherwise
                    // the grouped-view row supplies them.
                    CommonUtils.OtherUserId = friend != null ? friend.FriendId : buddy.UserId;
                    CommonUtils.OtherUserName = friend != null ? friend.FriendName : buddy.UserName;
                    // CommonUtils is set before the push, so its values are already in place when
                    // the profile page is built.
                    await Application.Current.MainPage.Navigation.PushAsync(new OtherUserProfilePage()).ConfigureAwait(true);
                    isCommandWork = true;
                }
            }
            catch (Exception ex)
            {
                // The guard is released on failure too; without this, later profile taps would
                // stay blocked.
                isCommandWork = true;
                LogManager.Savelog(nameof(OtherUserProfileClick), ex);
            }
        }
    }
}

/*
 * Backs the add-friend screen: it loads the user's friend list from the messaging service into a
 * working list, and drives a search box whose border colour and text size follow whether text is
 * entered. The constructor starts the friend-list request without awaiting it, builds the state
 * the page binds to, and wires three commands. The commands clear the search, go back, or open
 * another user's profile. AddFriendlistDataTemp holds the fetched entries, while AddFriendlistData
 * is the collection the page binds to and is replaced rather than edited in place.
 */
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Models;
using static Braveno.Services.MessageAndProfileServices;
using Braveno.Utility;
using Braveno.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    public partial class AddFriendPageViewModel : BaseViewModel
    {
        bool isSearchLabelVisible;
        public bool IsSearchLabelVisible
        {
            get
            {
                return isSearchLabelVisible;
            }

            set
            {
                isSearchLabelVisible = value;
                OnPropertyChanged(nameof(IsSearchLabelVisible));
            }
        }

        bool isAddFriendListVisible;
        public bool IsAddFriendListVisible
        {
            get
            {
                return isAddFriendListVisible;
            }

            set
            {
                isAddFriendListVisible = value;
                OnPropertyChanged(nameof(IsAddFriendListVisible));
            }
        }

        Color searchBorderColor;
        public Color SearchBorderColor
        {
            get
            {
                return searchBorderColor;
            }

            set
            {
                searchBorderColor = value;
                OnPropertyChanged(nameof(SearchBorderColor));
            }
        }


        double searchTextSize;
        public double SearchTextSize
        {
            get
            {
                return searchTextSize;
            }

            set
            {
                searchTextSize = value;
                OnPropertyChanged(nameof(SearchTextSize));
            }
        }

        string searchEntryText;
        public string SearchEntryText
        {
            get
            {
                return searchEntryText;
            }

            set
            {
                searchEntryText = value;
                // An empty or null entry gives the E9E9E9 resource colour and size 10, while any
                // typed text, such as "a", gives #00E4F5 and size 16, so the box looks highlighted
                // while in use.
                SearchBorderColor = string.IsNullOrEmpty(SearchEntryText) ? Color.FromHex(AppResource.E9E9E9Text) : Color.FromHex("#00E4F5");
                SearchTextSize = string.IsNullOrEmpty(SearchEntryText) ? 10 : 16;
                OnPropertyChanged(nameof(SearchEntryText));
            }
        }

        bool isCloseVisible;
        public bool IsCloseVisible
        {
            get
            {
                return isCloseVisible;
            }

            set
            {
                isCloseVisible = value;
                OnPropertyChanged(nameof(IsCloseVisible));
            }
        }

        ObservableCollection<AddFriendData> addFriendlistData;
        /// <summary>
        /// The setter raises a change notice, so replacing the whole collection, as ClearAllText
        /// does, refreshes the bound list.
        /// </summary>
        public ObservableCollection<AddFriendData> AddFriendlistData
        {
            get
            {
                return addFriendlistData;
            }

            set
            {
                addFriendlistData = value;
                OnPropertyChanged(nameof(AddFriendlistData));
            }
        }


        List<AddFriendData> addFriendlistDataTemp;
        /// <summary>
        /// Filled by GetAddFriendList and re-sorted by ClearAllText; the page does not need to bind
        /// to it directly.
        /// </summary>
        public List<AddFriendData> AddFriendlistDataTemp
        {
            get
            {
                return addFriendlistDataTemp;
            }

            set
            {
                addFriendlistDataTemp = value;
                OnPropertyChanged(nameof(AddFriendlistDataTemp));
            }
        }


        public ICommand ClearAllTextCommand { get; set; }
        public ICommand BackCommand { get; set; }
        public ICommand OtherUserProfileCommand { get; set; }

        /// <summary>
        /// Guard flag shared by BackClick so that a second tap during a pending pop does not start
        /// another navigation.
        /// </summary>
        public bool isCommandWork;
        public AddFriendPageViewModel()
        {
            // The guard starts open so the first back tap is accepted.
            isCommandWork = true;
            try
            {
                AddFriendlistData = new ObservableCollection<AddFriendData>();
                AddFriendlistDataTemp = new List<AddFriendData>();
                // Not awaited: the rest of the constructor runs while the request is still
                // pending, and entries arrive in AddFriendlistDataTemp later.
                GetAddFriendList();
                SearchTextSize = 10;
                SearchBorderColor = Color.FromHex(AppResource.E9E9E9Text);
                IsSearchLabelVisible = false;

                ClearAllTextCommand = new Command(() => { ClearAllText(); });
                BackCommand = new Command(async () => { await BackClick().ConfigureAwait(false); });
                OtherUserProfileCommand = new Command(param => { OtherUserProfileCommandClick(param); });
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(AddFriendPageViewModel), ex);
            }
        }

        /// <summary>
        /// Resets the search box and hides the close button and search label, then rebuilds state
        /// from the cached list sorted by user name.
        /// </summary>
        private void ClearAllText()
        {
            try
            {
                SearchEntryText = string.Empty;
                IsCloseVisible = false;
                IsSearchLabelVisible = false;
                AddFriendlistData = new ObservableCollection<AddFriendData>();
                // Ordinal-culture string.Compare puts names in alphabetical order; a null UserName
                // sorts before other values.
                AddFriendlistDataTemp.Sort((x, y) => string.Compare(x.UserName, y.UserName));
                foreach (var addFriendlistDataTempList in AddFriendlistDataTemp)
                {
                    AddFriendData addFriendData = new AddFriendData();
                    addFriendData.UserName = addFriendlistDataTempList.UserName;
                    addFriendData.Id = addFriendlistDataTempList.Id;
                    // The initial is the first character of the name, or '\0' when the name is
                    // empty.
                    addFriendData.FriendInitailName = addFriendlistDataTempList.UserName.FirstOrDefault();
                    // Adds the copy only when no cached entry has the same user name; otherwise
                    // the list is hidden and the bound collection is reset to empty.
                    if (!AddFriendlistDataTemp.Any(x => x.UserName.Equals(addFriendData.UserName)))
                    {
                        AddFriendlistDataTemp.Add(addFriendData);
                    }
                    else
                    {
                        IsAddFriendListVisible = false;
                        AddFriendlistData = new ObservableCollection<AddFriendData>();
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(ClearAllText), ex);
            }
        }

        public async Task BackClick()
        {
            try
            {
                // While a pop is in flight the flag is false, so repeated taps return without
                // doing anything.
                if (isCommandWork)
                {
                    isCommandWork = false;
                    // ConfigureAwait(true) resumes on the UI context before the flag is reopened.
                    await Application.Current.MainPage.Navigation.PopAsync().ConfigureAwait(true);
                    isCommandWork = true;
                }
            }
            catch (Exception ex)
            {
                // Reopened here as well, so a failed pop does not leave back navigation blocked
                // for good.
                isCommandWork = true;
                LogManager.Savelog(nameof(BackClick), ex);
            }
        }

        /// <summary>
        /// Static and async void, so callers cannot await it and errors surface only through the
        /// log.
        /// </summary>
        public static async void OtherUserProfileCommandClick(object addFriendData)
        {
            try
            {
                // When the parameter is not an AddFriendData, the cast yields null, the next line
                // throws, and the exception is logged without navigating.
                AddFriendData addFriendDataTemp = addFriendData as AddFriendData;
                // The selected user's id and name go into shared static state in CommonUtils
                // before the profile page is pushed.
                CommonUtils.OtherUserId = addFriendDataTemp.Id;
                CommonUtils.OtherUserName = addFriendDataTemp.UserName;
                await Application.Current.MainPage.Navigation.PushAsync(new OtherUserProfilePage()).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(OtherUserProfileCommandClick), ex);
            }

        }

        public async void GetAddFriendList()
        {
            try
            {
                // Uses the signed-in user's id from CommonUtils.UserDetails; a null response
                // throws on the next line and is logged.
                GetAllFriendListResponse getAllFriendListResponse = await MessageAndProfileServiceUtil.GetAllFriendList(CommonUtils.UserDetails.UserId).ConfigureAwait(false);
                if (getAllFriendListResponse.AddFriend != null)
                {
                    foreach (var addFriend in getAllFriendListResponse.AddFriend)
                    {
                        AddFriendData addFriendListData = new AddFriendData();
                        addFriendListData.UserName = addFriend.UserName;
                        addFriendListData.Id = addFriend.Id;
                        addFriendListData.FriendInitailName = addFriend.UserName.FirstOrDefault();
                        // Entries go only into the working list; the bound AddFriendlistData is
                        // not filled here.
                        AddFriendlistDataTemp.Add(addFriendListData);
                    }

                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog(nameof(GetAddFriendList), ex);
            }

        }
    }
}

/*
 * Builds the post-chat summary screen by fetching the user's summary rows, grouping them by show
 * into a fresh collection, and showing either the summary frame or the empty-message frame.
 * Tapping a row fetches that room's details and copies the prompt, show, season and episode into
 * static CommonUtils state before pushing a ChatRoomPage. Leaving a chat exits the room identified
 * by RoomId and PromptId, then reloads the summary if the exit succeeds. Exploring more prompts
 * replaces the whole navigation root with the shows page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Models;
using Braveno.Utility;
using Braveno.Views;
using Braveno.Views.ChatSection;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Braveno.Services.MessageAndProfileServices;
using static Braveno.Services.SharedServices;

namespace Braveno.ViewModel
{
    public class ChatSummaryViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Groups of summary rows keyed by show name; the whole collection is replaced on every
        /// reload.
        /// </summary>
        ObservableCollection<PostSummaryGroupingModel<string, GetPostChatSummaryModel>> chatPostGroupedList;
        bool isChatSummaryFrameVisible;
        bool isNoMessageFrameVisible;
        bool isLeaveChatVisible;
        #endregion

        #region Commands
        public ICommand MessageItemClickedCommand { get; set; }
        public ICommand LeaveChatCommand { get; set; }
        public ICommand CloseLeaveChatPopUpCommand { get; set; }
        public ICommand ExploreMorePromptsCommand { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// RoomId and PromptId must be set before LeaveChatCommand runs; both default to 0 and are
        /// passed straight to ExitRoom.
        /// </summary>
        public int RoomId { get; set; }
        public int PromptId { get; set; }

        public ObservableCollection<PostSummaryGroupingModel<string, GetPostChatSummaryModel>> ChatPostGroupedList
        {
            get { return chatPostGroupedList; }
            set { chatPostGroupedList = value; OnPropertyChanged(nameof(ChatPostGroupedList)); }
        }
        public bool IsChatSummaryFrameVisible
        {
            get { return isChatSummaryFrameVisible; }
            set { isChatSummaryFrameVisible = value; OnPropertyChanged(nameof(IsChatSummaryFrameVisible)); }
        }
        public bool IsNoMessageFrameVisible
        {
            get { return isNoMessageFrameVisible; }
            set { isNoMessageFrameVisible = value; OnPropertyChanged(nameof(IsNoMessageFrameVisible)); }
        }
        public bool IsLeaveChatVisible
        {
            get { return isLeaveChatVisible; }
            set { isLeaveChatVisible = value; OnPropertyChanged(nameof(IsLeaveChatVisible)); }
        }
        #endregion

        public ChatSummaryViewModel()
        {
            try
            {
                MessageItemClickedCommand = new Command((param) => MessageItemClicked(param as GetPostChatSummaryModel));
                LeaveChatCommand = new Command(() => LeaveChatClicked());
                CloseLeaveChatPopUpCommand = new Command(() => IsLeaveChatVisible = false);
                ExploreMorePromptsCommand = new Command(() => ExploreMorePromptsClicked());
                // GetChatSummaryData is async void, so construction finishes before any data
                // arrives. Errors raised during the load are logged inside that method, not caught
                // here.
                GetChatSummaryData();
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ChatSummaryViewModel", ex);
            }
        }

        #region Methods
        public async void GetChatSummaryData()
        {
            try
            {
                IsBusy = true;
                var response = await MessageAndProfileServiceUtil.GetPostChatSummaryData().ConfigureAwait(false);
                var groupedList = new ObservableCollection<PostSummaryGroupingModel<string, GetPostChatSummaryModel>>();
                // A null response, a status other than 200, or null Data all leave the list empty,
                // which selects the no-message frame.
                if (response != null && response.StatusCode == 200 && response.Data != null)
                {
                    // GroupBy keeps shows in order of first appearance and keeps rows in their
                    // original order. For example, rows for shows A, B, A give group A with two
                    // rows, then group B with one.
                    foreach (var group in response.Data.GroupBy(x => x.Show))
                    {
                        groupedList.Add(new PostSummaryGroupingModel<string, GetPostChatSummaryModel>(group.Key, group));
                    }
                }
                // Assigning a new collection, rather than clearing the old one, raises a single
                // change for the whole list and drops groups from the previous load.
                ChatPostGroupedList = groupedList;
                // Exactly one frame is visible: a count of 0 shows only the no-message frame, and
                // any positive count shows only the summary.
                IsChatSummaryFrameVisible = groupedList.Count > 0;
                IsNoMessageFrameVisible = groupedList.Count == 0;
            }
            catch (Exception ex)
            {
                LogManager.Savelog("GetChatSummaryData", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        async void MessageItemClicked(GetPostChatSummaryModel chatSummary)
        {
            try
            {
                IsBusy = true;
                // The continuation may run off the UI thread, which is why the navigation below is
                // marshalled through MainThread.
                var promptDetails = await MessageAndProfileServiceUtil.GetChatPageDetails(chatSummary.RoomId).ConfigureAwait(false);
                // Every CommonUtils value is written before the push, so it is already in place
                // when the new page is created.
                CommonUtils.RoomId = chatSummary.RoomId;
                CommonUtils.RoomCount = promptDetails.Data.UserCount;
                // Font size depends on prompt length: a 120-character prompt gets 30, and a
                // 121-character prompt gets 20.
                CommonUtils.SwipedPromptDeatils = new PromptsModel
                {
                    Id = chatSummary.PromptId,
                    Prompt = chatSummary.Prompt,
                    PromptType = chatSummary.PromptType,
                    ShowName = chatSummary.Show,
                    Season = chatSummary.Season,
                    Episode = chatSummary.Episode,
                    EpisodeName = chatSummary.EpisodeName,
                    UserName = chatSummary.UserName,
                    PromptFontSize = chatSummary.Prompt.Length <= 120 ? 30 : 20
                };
                CommonUtils.SelectedShowData = new SearchData
                {
                    ShowId = chatSummary.ShowId,
                    ShowName = chatSummary.Show,
                    PosterURL = chatSummary.PosterPath
                };
                CommonUtils.SeasonNumber = chatSummary.Season;
                CommonUtils.EpisodeNumber = chatSummary.Episode;
                // The prompt's own season and episode are stored separately from the row's Season
                // and Episode, which the two lines above store.
                CommonUtils.SeasonNumberForChatPage = chatSummary.PromptSeason;
                CommonUtils.EpisodeNumberForChatPage = chatSummary.PromptEpisode;
                CommonUtils.IsNotificationClick = false;
                CommonUtils.HitAPI = true;
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new ChatRoomPage());
                }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("MessageItemClicked", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        async void LeaveChatClicked()
        {
            try
            {
                IsBusy = true;
                // The confirmation popup closes before the request, so it stays closed even when
                // the exit fails.
                IsLeaveChatVisible = false;
                var exitRoom = await ServiceUtil.ExitRoom(PromptId, RoomId).ConfigureAwait(false);
                // Only a 200 triggers a reload; with any other result the current list stays as it
                // was.
                if (exitRoom != null && exitRoom.StatusCode == 200)
                {
                    // This call is async void and is not awaited, so this method's finally block
                    // clears IsBusy before the reload has finished.
                    GetChatSummaryData();
                }
            }
            catch (Exception ex)
            {
                LogManager.Savelog("LeaveChatClicked", ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        void ExploreMorePromptsClicked()
        {
            try
            {
                // Stores 1 under the key held in AppResource.FromPageText before the page switch.
                Preferences.Set(AppResource.FromPageText, 1);
                // Replacing MainPage discards the current navigation stack, so back navigation
                // cannot return to this summary.
                Application.Current.MainPage = new NavigationPage(new ShowsPage());
            }
            catch (Exception ex)
            {
                LogManager.Savelog("ExploreMorePromptsClicked", ex);
            }
        }
        #endregion
    }
}

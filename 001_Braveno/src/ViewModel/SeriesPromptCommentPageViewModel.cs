/*
 * Runs the comment screen for one prompt. It keeps a single observable list in which a prompt
 * header row comes first when present, followed by comment rows. The constructor reads the shared
 * CommonUtils.SelectedPromptData, which is fetched again first when the screen was opened from a
 * notification. It then loads the saved comments, opens the SignalR hub connection if needed, and
 * subscribes to two hub events: new comments from others and live like counts. Sending passes
 * through a re-entry flag, a toxicity check and SendCommentData, which adds the row locally before
 * the hub call; the hub's echo later supplies the row's id.
 */
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.Helper;
using Braveno.Interfaces;
using Braveno.Models;
using Braveno.Services.AmplitudeServices;
using Braveno.Services.ServicesChat;
using Braveno.Utility;
using Braveno.Views;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    public partial class SeriesPromptCommentPageViewModel : BaseViewModel
    {
        #region PublicVariables
        /// <summary>
        /// Guards SendCommentButtonClicked. It is cleared while a send is in progress, so a second
        /// tap during the awaits does nothing. It is set back to true when the send ends or fails,
        /// and the like and profile handlers also reset it in their catch blocks.
        /// </summary>
        public bool isCommanWork;
        /// <summary>
        /// Backs PromptCommentList, which the page binds to. Row 0 is the prompt header when the
        /// constructor adds one; every later row is a comment.
        /// </summary>
        private ObservableCollection<PromptCommentModel> promptCommentList;
        private ImageSource sendButtonImage;
        private bool isSendbuttonEnable;
        private bool isCommentErrorVisible;
        private Color editorBorderColor;
        private string episodeNumber;
        private string commentErrorText;
        private string seasonNumber;
        private string showName;
        private string commentText;
        #endregion

        #region Constructor
        /// <summary>
        /// The steps run in a fixed order because later ones read CommonUtils.SelectedPromptData:
        /// the notification refetch, the list load, the header labels, the commands and then the
        /// hub handlers. Any exception in the block is logged and the rest of the setup is skipped.
        /// If that happens before the commands are assigned, they stay null.
        /// </summary>
        public SeriesPromptCommentPageViewModel()
        {
            isCommanWork = true;
            // This analytics client is bound to the user's phone number, and SendDataToAmplitude
            // uses it for every tracked event from this screen.
            amplitude =new Amplitude(CommonUtils.UserDetails.PhoneNumber, null);
            try
            {
                Braveno.Services.AmplitudeServices.Amplitude.Initialize("YOUR_AMPLITUDE_API_KEY");
                // Marks the user as being on this screen. Every exit path in CollapseCommandClick
                // clears the flag again.
                CommonUtils.IsUserOnCommentScreen = true;
                // Opened from a notification, so the selected prompt and show are reloaded from
                // the server using CommonUtils.PromptAndRoomId, before the list and header read them.
                if (CommonUtils.IsNotificationClick)
                {
                    // Wait blocks the constructor until the fetch has finished.
                    // GetAllPromptDetails catches its own errors, and it does not touch
                    // SelectedPromptData when the response or its Data is null, so in that case
                    // the previous selection is used below.
                    Task.Run(GetAllPromptDetails).Wait();
                }
                // Sends the scroll request to subscribers, with this view model as the sender, so
                // the page can move its list.
                MessagingCenter.Send(this, AppResource.ScrollToMessageText);
                PromptCommentList = new ObservableCollection<PromptCommentModel>();
                // CommentList is async void, so control comes back here at its first await that
                // has not yet completed. The count check below therefore normally sees an empty
                // list, and the saved comments are added later, after the header row.
                CommentList();
                // An empty list gets a header-only row carrying the prompt text, its type image
                // and its author badge. This row has no comment section and shows the line under
                // the prompt until a comment follows.
                if (PromptCommentList.Count == 0)
                {
                    // The prompt font size gets smaller as the prompt gets longer. The first
                    // threshold the length reaches decides it: 145 characters reaches 140 and
                    // gives 24, 25 characters reaches none and gives 44, 250 or more gives 18, and
                    // a null prompt gives 0. The same table is repeated in the hub handler, in
                    // CommentList and in GetAllPromptDetails, so a change must be made in every
                    // copy.
                    var promptModel = new PromptCommentModel
                    {
                        IsPromptVisible = true,
                        IsCommentLine = true,
                        IsCommentSectionVisible = false,
                        Prompt = CommonUtils.SelectedPromptData.Prompt,
                        PromptTextSize = CommonUtils.SelectedPromptData.Prompt == null ? 0 : CommonUtils.SelectedPromptData.Prompt.Length >= 250 ? 18 : CommonUtils.SelectedPromptData.Prompt.Length >= 240 ? 18.5 : CommonUtils.SelectedPromptData.Prompt.Length >= 210 ? 19.0 : CommonUtils.SelectedPromptData.Prompt.Length >= 200 ? 20 : CommonUtils.SelectedPromptData.Prompt.Length >= 190 ? 21 : CommonUtils.SelectedPromptData.Prompt.Length >= 150 ? 22 : CommonUtils.SelectedPromptData.Prompt.Length >= 140 ? 24 : CommonUtils.SelectedPromptData.Prompt.Length >= 120 ? 25.5 : CommonUtils.SelectedPromptData.Prompt.Length >= 100 ? 27 : CommonUtils.SelectedPromptData.Prompt.Length >= 90 ? 29 : CommonUtils.SelectedPromptData.Prompt.Length >= 80 ? 30 : CommonUtils.SelectedPromptData.Prompt.Length >= 70 ? 32 : CommonUtils.SelectedPromptData.Prompt.Length >= 60 ? 34 : CommonUtils.SelectedPromptData.Prompt.Length >= 50 ? 36 : CommonUtils.SelectedPromptData.Prompt.Length >= 40 ? 38 : CommonUtils.SelectedPromptData.Prompt.Length >= 30 ? 41 : 44,
                        PromptImageType = CommonUtils.SelectedPromptData.PromptImage,
                        CommentTime = null,
                        UserComment = null,
                        UserName = null
                    };
                    // A prompt whose author is null or equals AppResource.BravenoText shows the
                    // app image. Any other author gets a text badge made of the name and its first
                    // letter.
                    if (CommonUtils.SelectedPromptData.UserName == AppResource.BravenoText || CommonUtils.SelectedPromptData.UserName == null)
                    {
                        promptModel.IsBravenoImageVisible = true;
                        promptModel.IsUserNameTextVisible = false;
                    }
                    else
                    {
                        promptModel.UserNameText = CommonUtils.SelectedPromptData.UserName;
                        // InitialName is the first character of the author name. An empty name
                        // makes FirstOrDefault return the default char, which is then turned into
                        // a string.
                        promptModel.InitialName = CommonUtils.SelectedPromptData.UserName.FirstOrDefault().ToString();
                        promptModel.IsBravenoImageVisible = false;
                        promptModel.IsUserNameTextVisible = true;
                    }
                    PromptCommentList.Add(promptModel);
                }
                // The connection is checked and, if needed, opened on the main thread. The call is
                // not awaited, so the constructor continues while it runs. The state is compared
                // as text against AppResource.ConnectedText.
                MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (ServiceChat.Instance.hubConnection.State.ToString() != AppResource.ConnectedText)
                    {
                        await ServiceChat.Instance.Connect().ConfigureAwait(false);
                    }
                });
                ShowName = CommonUtils.SelectedPromptData.ShowName;
                // Each header label is resource text, a space and the number. Season 3, for
                // example, gives the season label followed by " 3".
                SeasonNumber = AppResource.SeasonText + " " + CommonUtils.SelectedPromptData.Season.ToString();
                EpisodeNumber = AppResource.Episodetext + " " + CommonUtils.SelectedPromptData.Episode.ToString();
                // The send button starts disabled with the disabled image. The CommentText setter
                // turns it on once non-blank text under the length limit is typed.
                IsSendbuttonEnable = false;
                EditorBorderColor = Color.FromHex("#ECEBEB");
                SendButtonImage = AppResource.MessageSendDisableText;
                // Each command only forwards to its handler. The like and profile commands receive
                // the tapped row as their parameter.
                CollapseCommand = new Command(async () =>
                {
                    await CollapseCommandClick().ConfigureAwait(true);

                });
                SendButtonCommand = new Command(() =>
                {
                    SendCommentButtonClicked();
                });
                LikeCommentCommand = new Command((object param) =>
                {
                    LikeCommentCommandClicked(param);
                });
                UserProfileCommand = new Command((object param) =>
                {
                    UserProfileCommandClicked(param);
                });
                // Handles a new-comment broadcast, whose arguments are the prompt id as text, the
                // comment, the sender's user name and the saved comment id. A message carrying
                // this user's own name is taken as the echo of a comment just sent. Messages from
                // anyone else are added only when they belong to the prompt on screen.
                ServiceChat.Instance.hubConnection.On<string, string, string, int>(AppResource.UserCommentMessageText, (promptId, comment, userName, saveComment) =>
                {
                    if (!userName.Equals(CommonUtils.UserDetails.UserName))
                    {
                        // The id is compared as text, so a broadcast of "42" matches a prompt
                        // whose Id is 42.
                        if (promptId == CommonUtils.SelectedPromptData.Id.ToString())
                        {
                            // The new row starts with no likes: the count is hidden and the heart
                            // shows the unliked image. Its time is the resource text for now, not
                            // a timestamp from the message. Its author badge comes from the prompt
                            // author, as in the header row.
                            var userCommentModel = new PromptCommentModel
                            {
                                CommentTime = AppResource.nowText,
                                UserComment = comment,
                                CommentId = saveComment,
                                UserName = userName,
                                IsPromptVisible = false,
                                IsCommentLine = false,
                                IsCommentSectionVisible = true,
                                Prompt = CommonUtils.SelectedPromptData.Prompt,
                                PromptTextSize = CommonUtils.SelectedPromptData.Prompt == null ? 0 : CommonUtils.SelectedPromptData.Prompt.Length >= 250 ? 18 : CommonUtils.SelectedPromptData.Prompt.Length >= 240 ? 18.5 : CommonUtils.SelectedPromptData.Prompt.Length >= 210 ? 19.0 : CommonUtils.SelectedPromptData.Prompt.Length >= 200 ? 20 : CommonUtils.SelectedPromptData.Prompt.Length >= 190 ? 21 : CommonUtils.SelectedPromptData.Prompt.Length >= 150 ? 22 : CommonUtils.SelectedPromptData.Prompt.Length >= 140 ? 24 : CommonUtils.SelectedPromptData.Prompt.Length >= 120 ? 25.5 : CommonUtils.SelectedPromptData.Prompt.Length >= 100 ? 27 : CommonUtils.SelectedPromptData.Prompt.Length >= 90 ? 29 : CommonUtils.SelectedPromptData.Prompt.Length >= 80 ? 30 : CommonUtils.SelectedPromptData.Prompt.Length >= 70 ? 32 : CommonUtils.SelectedPromptData.Prompt.Length >= 60 ? 34 : CommonUtils.SelectedPromptData.Prompt.Length >= 50 ? 36 : CommonUtils.SelectedPromptData.Prompt.Length >= 40 ? 38 : CommonUtils.SelectedPromptData.Prompt.Length >= 30 ? 41 : 44,
                                PromptImageType = CommonUtils.SelectedPromptData.PromptImage,
                                IsCommentLikeCountVisible = false,
                                LikeCommentImage = AppResource.DislikeHeartText
                            };
                            if (CommonUtils.SelectedPromptData.UserName == AppResource.BravenoText || CommonUtils.SelectedPromptData.UserName == null)
                            {
                                userCommentModel.IsBravenoImageVisible = true;
                                userCommentModel.IsUserNameTextVisible = false;
                            }
                            else
                            {
                                userCommentModel.UserNameText = CommonUtils.SelectedPromptData.UserName;
                                userCommentModel.InitialName = CommonUtils.SelectedPromptData.UserName.FirstOrDefault().ToString();
                                userCommentModel.IsBravenoImageVisible = false;
                                userCommentModel.IsUserNameTextVisible = true;
                            }
                            // SignalR client handlers run outside the UI thread. The add to the
                            // bound collection and the scroll request are therefore moved onto the
                            // main thread.
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                PromptCommentList.Add(userCommentModel);
                                MessagingCenter.Send(this, AppResource.ScrollToMessageText);
                                // Once at least one comment follows the header row, the first
                                // row's comment line is hidden.
                                if (PromptCommentList.Count > 1)
                                {
                                    PromptCommentList.FirstOrDefault().IsCommentLine = false;
                                }
                            });
                        }
                    }
                    else
                    {
                        // For this user's own echo, the last row takes the server's comment id.
                        // SendCommentData added that row without an id. The like broadcast handler
                        // and LikeCommentCommandClicked both find rows by this id.
                        PromptCommentList.LastOrDefault().CommentId = saveComment;
                    }
                });
                // Handles a like-count broadcast, whose arguments are the total likes, the ids of
                // liking users as one string, and the comment id. Errors are logged here, because
                // this runs long after the constructor's try block has ended.
                ServiceChat.Instance.hubConnection.On<int, string, int>(AppResource.LikeLiveCounterCommentText, (usercount, userIds, commentId) =>
                {
                    try
                    {
                        // Only the row with a matching CommentId is updated. A row without one,
                        // such as a just-sent comment before its echo arrives, is left alone.
                        var commentModel = PromptCommentList.Where(x => x.CommentId == commentId).FirstOrDefault();
                        if (commentModel != null)
                        {
                            // userIds is one string; the user's id is matched against each whole id
                            // in it.
                            commentModel.LikeCommentImage = CommonUtils.IsUserInIds(userIds, CommonUtils.UserDetails.UserId.ToString()) ? AppResource.LikeHeartText : AppResource.DislikeHeartText;
                            // The count is shown for any value except 0. A like taken back down to
                            // 0 hides the number again.
                            commentModel.CommentLikeCount = usercount;
                            commentModel.IsCommentLikeCountVisible = true;
                            if (commentModel.CommentLikeCount == 0)
                            {
                                commentModel.IsCommentLikeCountVisible = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        AppLog.LogManager.Savelog(nameof(SeriesPromptCommentPageViewModel), ex);
                    }
                });

            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog(nameof(SeriesPromptCommentPageViewModel), ex);
            }
        }
        #endregion

        #region PublicMethods
        /// <summary>
        /// To get all prompt details.
        /// </summary>
        public async Task GetAllPromptDetails()
        {
            try
            {
                var data = await Braveno.Services.MessageAndProfileServices.MessageAndProfileServiceUtil.GetCommentPageDetails(Convert.ToInt32(CommonUtils.PromptAndRoomId)).ConfigureAwait(false);
                if (data != null && data.Data != null)
                {
                    // Both shared objects are replaced only when the response and its Data are
                    // present. Fields the response does not supply stay at their defaults on the
                    // new objects.
                    CommonUtils.SelectedPromptData = new PromptsModel();
                    CommonUtils.SelectedShowData = new SearchData();
                    CommonUtils.SelectedShowData.PosterURL = data.Data.PosterPath;
                    CommonUtils.SelectedShowData.ShowName = data.Data.NameOfShow;
                    CommonUtils.SelectedShowData.ShowId = data.Data.ShowId;
                    CommonUtils.SelectedPromptData.Id = data.Data.Id;
                    CommonUtils.SelectedPromptData.Prompt = data.Data.Prompt;
                    CommonUtils.SelectedPromptData.Season = data.Data.Season;
                    CommonUtils.SelectedPromptData.Episode = data.Data.Episode;
                    CommonUtils.SelectedPromptData.PromptType = data.Data.PromptType;
                    CommonUtils.SelectedPromptData.ShowName = data.Data.NameOfShow;
                    CommonUtils.SelectedPromptData.UserName = data.Data.UserName;
                    // Uses the same length-to-size table as the rest of the screen. The result is
                    // stored on the prompt, and SendCommentData later reads it from there instead
                    // of computing it again.
                    CommonUtils.SelectedPromptData.PromptFontSize = data.Data.Prompt == null ? 0 : data.Data.Prompt.Length >= 250 ? 18 : data.Data.Prompt.Length >= 240 ? 18.5 : data.Data.Prompt.Length >= 210 ? 19.0 : data.Data.Prompt.Length >= 200 ? 20 : data.Data.Prompt.Length >= 190 ? 21 : data.Data.Prompt.Length >= 150 ? 22 : data.Data.Prompt.Length >= 140 ? 24 : data.Data.Prompt.Length >= 120 ? 25.5 : data.Data.Prompt.Length >= 100 ? 27 : data.Data.Prompt.Length >= 90 ? 29 : data.Data.Prompt.Length >= 80 ? 30 : data.Data.Prompt.Length >= 70 ? 32 : data.Data.Prompt.Length >= 60 ? 34 : data.Data.Prompt.Length >= 50 ? 36 : data.Data.Prompt.Length >= 40 ? 38 : data.Data.Prompt.Length >= 30 ? 41 : 44;
                    // The type string selects the image name. Joke reuses the question image and
                    // Poll the quote image, the later types use literal image names, and a type
                    // not listed leaves PromptImage as the new object has it.
                    switch (data.Data.PromptType)
                    {
                        case "Question":
                            CommonUtils.SelectedPromptData.PromptImage = AppResource.QuestionImgText;
                            break;
                        case "Quote":
                            CommonUtils.SelectedPromptData.PromptImage = AppResource.QuoteImgText;
                            break;
                        case "Prediction":
                            CommonUtils.SelectedPromptData.PromptImage = AppResource.PreditionImgText;
                            break;
                        case "Opinion":
                            CommonUtils.SelectedPromptData.PromptImage = AppResource.OpinionImgText;
                            break;
                        case "Factoid":
                            CommonUtils.SelectedPromptData.PromptImage = AppResource.FactoidImgText;
                            break;
                        case "Joke":
                            CommonUtils.SelectedPromptData.PromptImage = AppResource.QuestionImgText;
                            break;
                        case "Poll":
                            CommonUtils.SelectedPromptData.PromptImage = AppResource.QuoteImgText;
                            break;
                        case "Interview":
                            CommonUtils.SelectedPromptData.PromptImage = "InterviewPromptType";
                            break;
                        case "Soundtrack":
                            CommonUtils.SelectedPromptData.PromptImage = "SoundtrackPromptType";
                            break;
                        case "Podcast":
                            CommonUtils.SelectedPromptData.PromptImage = "PodcastPromptType";
                            break;
                        case "Review":
                            CommonUtils.SelectedPromptData.PromptImage = "ReviewPromptType";
                            break;
                        case "Video":
                            CommonUtils.SelectedPromptData.PromptImage = "VideoPromptType";
                            break;
                        case "Recap":
                            CommonUtils.SelectedPromptData.PromptImage = "RecapPromptType";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog(nameof(GetAllPromptDetails), ex);
            }
        }

        /// <summary>
        /// To close the comment page and return to the previous screen.
        /// </summary>
        private async Task CollapseCommandClick()
        {
            try
            {
                SendDataToAmplitude(2);
                if (!CommonUtils.IsNotificationClick)
                {
                    // The screen was opened normally and pushed as a modal page, so it is popped
                    // to return to the page below.
                    CommonUtils.IsNotificationClick = false;
                    CommonUtils.IsUserOnCommentScreen = false;
                    await Application.Current.MainPage.Navigation.PopModalAsync().ConfigureAwait(false);
                }
                else if (CommonUtils.IsNotificationClickFromNotificationPage && CommonUtils.IsNotificationClick)
                {
                    // The screen was opened from a notification tapped on the notification page. A
                    // new NavigationPage around a new NotificationPage becomes the app root, and
                    // the flag recording that origin is cleared. HitAPI is raised before the new
                    // root page is built.
                    CommonUtils.IsNotificationClick = false;
                    CommonUtils.IsUserOnCommentScreen = false;
                    CommonUtils.IsNotificationClickFromNotificationPage = false;
                    CommonUtils.HitAPI = true;
                    Application.Current.MainPage = new NavigationPage(new NotificationPage());
                }
                else
                {
                    // Any other notification entry replaces the app root with the shows page,
                    // again raising HitAPI first.
                    CommonUtils.IsNotificationClick = false;
                    CommonUtils.IsUserOnCommentScreen = false;
                    CommonUtils.HitAPI = true;
                    Application.Current.MainPage = new NavigationPage(new ShowsPage());
                }
            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog(nameof(CollapseCommandClick), ex);
            }
        }

        /// <summary>
        /// Method to show the list of comments
        /// </summary>
        public async void CommentList()
        {
            try
            {
                var commentData = await Braveno.Services.MessageAndProfileServices.MessageAndProfileServiceUtil.GetAllPromptComment(CommonUtils.SelectedPromptData.Id).ConfigureAwait(true);
                // Rows are added in the order the server returns them, after any header row
                // already in the list.
                commentData.CommentData?.ForEach(item =>
                {
                    // Likes come from TotalLikecount, shown from 1 upward. The heart uses the
                    // liked image whenever LikeCount is not 0. The author badge fields follow the
                    // prompt author with the same app-image rule as the header row. UserId is
                    // parsed from CreatedBy with Convert.ToInt32, so text it cannot parse throws
                    // and ends the whole load.
                    PromptCommentModel promptCommentModel = new PromptCommentModel()
                    {
                        CommentTime = item.CreatedTime,
                        CommentId = item.Id,
                        UserComment = item.Comment,
                        UserName = item.UserName,
                        UserId = Convert.ToInt32(item.CreatedBy),
                        CommentID = item.CommentID,
                        Prompt = CommonUtils.SelectedPromptData.Prompt,
                        PromptTextSize = CommonUtils.SelectedPromptData.Prompt == null ? 0 : CommonUtils.SelectedPromptData.Prompt.Length >= 250 ? 18 : CommonUtils.SelectedPromptData.Prompt.Length >= 240 ? 18.5 : CommonUtils.SelectedPromptData.Prompt.Length >= 210 ? 19.0 : CommonUtils.SelectedPromptData.Prompt.Length >= 200 ? 20 : CommonUtils.SelectedPromptData.Prompt.Length >= 190 ? 21 : CommonUtils.SelectedPromptData.Prompt.Length >= 150 ? 22 : CommonUtils.SelectedPromptData.Prompt.Length >= 140 ? 24 : CommonUtils.SelectedPromptData.Prompt.Length >= 120 ? 25.5 : CommonUtils.SelectedPromptData.Prompt.Length >= 100 ? 27 : CommonUtils.SelectedPromptData.Prompt.Length >= 90 ? 29 : CommonUtils.SelectedPromptData.Prompt.Length >= 80 ? 30 : CommonUtils.SelectedPromptData.Prompt.Length >= 70 ? 32 : CommonUtils.SelectedPromptData.Prompt.Length >= 60 ? 34 : CommonUtils.SelectedPromptData.Prompt.Length >= 50 ? 36 : CommonUtils.SelectedPromptData.Prompt.Length >= 40 ? 38 : CommonUtils.SelectedPromptData.Prompt.Length >= 30 ? 41 : 44,
                        PromptImageType = CommonUtils.SelectedPromptData.PromptImage,
                        CommentLikeCount = item.TotalLikecount,
                        IsCommentLikeCountVisible = item.TotalLikecount >= 1,
                        LikeCommentImage = item.LikeCount == 0 ? AppResource.DislikeHeartText : AppResource.LikeHeartText,
                        IsBravenoImageVisible = CommonUtils.SelectedPromptData.UserName == AppResource.BravenoText || CommonUtils.SelectedPromptData.UserName == null,
                        IsUserNameTextVisible = CommonUtils.SelectedPromptData.UserName != AppResource.BravenoText && CommonUtils.SelectedPromptData.UserName != null,
                        InitialName = CommonUtils.SelectedPromptData.UserName == AppResource.BravenoText || CommonUtils.SelectedPromptData.UserName == null ? string.Empty : CommonUtils.SelectedPromptData.UserName.FirstOrDefault().ToString(),
                        UserNameText = CommonUtils.SelectedPromptData.UserName == AppResource.BravenoText || CommonUtils.SelectedPromptData.UserName == null ? string.Empty : CommonUtils.SelectedPromptData.UserName,
                        IsPromptVisible = false,
                        IsCommentLine = false,
                        IsCommentSectionVisible = true,
                    };
                    PromptCommentList.Add(promptCommentModel);
                    // After the add, the row's index sets its flags. Only a row that landed at
                    // index 0, meaning no header row was there, shows the prompt. Every row keeps
                    // its comment section visible and has no comment line.
                    promptCommentModel.IsPromptVisible = PromptCommentList.IndexOf(promptCommentModel) == 0 ? true : false;
                    promptCommentModel.IsCommentSectionVisible = PromptCommentList.IndexOf(promptCommentModel) == 0 ? true : true;
                    promptCommentModel.IsCommentLine = PromptCommentList.IndexOf(promptCommentModel) == 0 ? false : false;
                });
            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog(nameof(CommentList), ex);
            }
        }

        /// <summary>
        /// Method to add comments to the SignalR hub
        /// </summary>
        public async void SendCommentButtonClicked()
        {
            try
            {
                // The flag is cleared before the first await, so a second tap while the toxicity
                // check or the send is pending falls through and does nothing.
                if (isCommanWork)
                {
                    isCommanWork = false;
                    if (!string.IsNullOrWhiteSpace(CommentText))
                    {
                        // The send event is tracked before anything clears the text, so the event
                        // records the comment as typed.
                        SendDataToAmplitude(1);
                        // When the check returns true, GetNightfallStatusPrevent decides the
                        // outcome. If it returns true, the profanity error is shown and the button
                        // is disabled. If it returns false, the comment still goes out, but only
                        // while the text is non-empty and the button is enabled. A false check
                        // result sends at once.
                        bool status = await Braveno.Services.MessageAndProfileServices.MessageAndProfileServiceUtil.CheckToxicityThroughNightFall(CommentText).ConfigureAwait(false);
                        if (status)
                        {
                            if (await Braveno.Services.MessageAndProfileServices.MessageAndProfileServiceUtil.GetNightfallStatusPrevent())
                            {
                                IsCommentErrorVisible = true;
                                CommentErrorText = AppResource.ProfanityNotAllowedPleaseTryChangingTheTextText;
                                IsSendbuttonEnable = false;
                                SendButtonImage = AppResource.MessageSendDisableText;
                            }
                            else if (!string.IsNullOrEmpty(CommentText) && IsSendbuttonEnable)
                            {
                                await SendCommentData().ConfigureAwait(false);
                            }
                        }
                        else
                        {
                            await SendCommentData().ConfigureAwait(false);
                        }
                    }
                    // Reached after every outcome that does not throw: blank text, blocked text or
                    // a finished send.
                    isCommanWork = true;
                }
            }
            catch (Exception ex)
            {
                isCommanWork = true;
                AppLog.LogManager.Savelog(nameof(SendCommentButtonClicked), ex);
            }
        }

        /// <summary>
        /// To send data through SignalR hub
        /// </summary>
        private async Task SendCommentData()
        {
            try
            {
                // The text is copied before it is cleared. Clearing goes through the setter, which
                // disables the send button and hides any error, and the copy is still needed for
                // the row and the hub call.
                var commentTempText = CommentText;
                CommentText = string.Empty;
                // The row is added without a CommentId. The echo branch of the new-comment handler
                // fills it in later. It uses the font size stored on the prompt instead of the
                // length table.
                PromptCommentList.Add(new PromptCommentModel
                {
                    CommentTime = AppResource.nowText,
                    UserComment = commentTempText,
                    UserName = CommonUtils.UserDetails.UserName,
                    UserId = CommonUtils.UserDetails.UserId,
                    Prompt = CommonUtils.SelectedPromptData.Prompt,
                    LikeCommentImage = AppResource.DislikeHeartText,
                    PromptTextSize = CommonUtils.SelectedPromptData.PromptFontSize,
                    IsPromptVisible = false,
                    IsCommentLine = false,
                    IsCommentSectionVisible = true
                });
                // Unlike the constructor, this connect attempt is awaited, so the comment is sent
                // only after the connection has been checked and, if needed, opened.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (ServiceChat.Instance.hubConnection.State.ToString() != AppResource.ConnectedText)
                    {
                        await ServiceChat.Instance.Connect().ConfigureAwait(false);
                    }
                }).ConfigureAwait(false);
                // Scrolling is requested before the hub call, so the new row comes into view
                // without waiting for the send to finish.
                MessagingCenter.Send(this, AppResource.ScrollToMessageText);
                await ServiceChat.Instance.SendComment(CommonUtils.SelectedPromptData.Id.ToString(), commentTempText, CommonUtils.UserDetails.UserName,CommonUtils.SelectedShowData.ShowId).ConfigureAwait(false);
                // Once a comment follows the header row, the header's comment line is hidden,
                // matching what the new-comment handler does.
                if (PromptCommentList.Count > 1)
                {
                    PromptCommentList[0].IsCommentLine = false;
                }
            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog(nameof(SendCommentData), ex);
            }
        }

        /// <summary>
        /// To send data when like comment button is clicked.
        /// </summary>
        /// <param name="param">Comment Model</param>
        public async void LikeCommentCommandClicked(object param)
        {
            try
            {
                var commentModel = param as PromptCommentModel;
                if (commentModel != null)
                {
                    // A row whose echo has not yet arrived still holds the CommentId it was
                    // created with, and that value is the one sent.
                    if (commentModel.LikeCommentImage.Equals(AppResource.DislikeHeartText))
                    {
                        SendDataToAmplitude(3);
                        await ServiceChat.Instance.CommentLiked(CommonUtils.SelectedPromptData.Id, CommonUtils.UserDetails.UserId, true, CommonUtils.SelectedPromptData.Season, CommonUtils.SelectedPromptData.Episode, CommonUtils.SelectedShowData.ShowId, commentModel.CommentId).ConfigureAwait(false);
                    }
                    else
                    {
                        SendDataToAmplitude(4);
                        await ServiceChat.Instance.CommentLiked(CommonUtils.SelectedPromptData.Id, CommonUtils.UserDetails.UserId, false, CommonUtils.SelectedPromptData.Season, CommonUtils.SelectedPromptData.Episode, CommonUtils.SelectedShowData.ShowId, commentModel.CommentId).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                isCommanWork = true;
                AppLog.LogManager.Savelog(nameof(SendCommentButtonClicked), ex);
            }
        }

        /// <summary>
        /// Method to send specific analytics details.
        /// </summary>
        /// <param name="amplitudeValue">Amplitude value for identifying the type of analytics</param>
        public void SendDataToAmplitude(int amplitudeValue)
        {
            try
            {
                switch (amplitudeValue)
                {
                    case 1:
                        CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
                        Dictionary<string, object> sendCommentProperties = new Dictionary<string, object>();
                        Event sendCommentEventProperties = new Event
                        {
                            DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty),
                            UserId = Preferences.Get(AppResource.PhoneNumberText, string.Empty),
                            AppVersion = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber()
                        };
                        sendCommentProperties.Add(AppResource.eventsPropertiesText, sendCommentEventProperties);
                        CommonUtils.AmplitudeProperties = sendCommentProperties;
                        CommonUtils.AmplitudeProperties.Add(AppResource.CommentText, CommentText);
                        CommonUtils.AmplitudeProperties.Add(AppResource.showText, CommonUtils.SelectedShowData.ShowName);
                        CommonUtils.AmplitudeProperties.Add(AppResource.SeasonText, CommonUtils.SelectedPromptData.Season);
                        CommonUtils.AmplitudeProperties.Add(AppResource.Episodetext, CommonUtils.SelectedPromptData.Episode);
                        CommonUtils.AmplitudeProperties.Add(AppResource.prompt_typeText, CommonUtils.SelectedPromptData.PromptType);
                        CommonUtils.AmplitudeProperties.Add(AppResource.prompt_textText, CommonUtils.SelectedPromptData.Prompt);
                        // Subtracting one leaves out one row, the header row when there is one. A
                        // list of 4 rows is reported as 3 comments.
                        CommonUtils.AmplitudeProperties.Add(AppResource.numberOfCommentsText, PromptCommentList.Count - 1);
                        amplitude.Track("SendCommentButtonClicked", CommonUtils.AmplitudeProperties);
                        break;
                    case 2:
                        CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
                        Dictionary<string, object> collapseProperties = new Dictionary<string, object>();
                        Event collapseEventProperties = new Event
                        {
                            DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty),
                            UserId = Preferences.Get(AppResource.PhoneNumberText, string.Empty),
                            AppVersion = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber()
                        };
                        collapseProperties.Add(AppResource.eventsPropertiesText, collapseEventProperties);
                        CommonUtils.AmplitudeProperties = collapseProperties;
                        CommonUtils.AmplitudeProperties.Add(AppResource.CommentText, CommentText);
                        // From here on, the exit event takes its show, season, episode and prompt
                        // values from SwipedPromptDeatils, not from the prompt on this screen.
                        CommonUtils.AmplitudeProperties.Add(AppResource.showText, CommonUtils.SwipedPromptDeatils.ShowName);
                        CommonUtils.AmplitudeProperties.Add(AppResource.SeasonText, CommonUtils.SwipedPromptDeatils.Season);
                        CommonUtils.AmplitudeProperties.Add(AppResource.Episodetext, CommonUtils.SwipedPromptDeatils.Episode);
                        CommonUtils.AmplitudeProperties.Add(AppResource.prompt_typeText, CommonUtils.SwipedPromptDeatils.PromptType);
                        CommonUtils.AmplitudeProperties.Add(AppResource.prompt_textText, CommonUtils.SwipedPromptDeatils.Prompt);
                        CommonUtils.AmplitudeProperties.Add(AppResource.spots_leftText, CommonUtils.SwipedPromptDeatils.SpotsLeft);
                        // The comment-count key in this event takes the value of
                        // SwipedPromptDeatils.CommentText.
                        CommonUtils.AmplitudeProperties.Add(AppResource.numberOfCommentsText, CommonUtils.SwipedPromptDeatils.CommentText);
                        amplitude.Track(AppResource.prompt_deck_comments_exitedText, CommonUtils.AmplitudeProperties);
                        break;
                    case 3:
                        CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
                        Dictionary<string, object> commentLikedProperties = new Dictionary<string, object>();
                        Event commentLikedEventProperties = new Event
                        {
                            DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty),
                            UserId = Preferences.Get(AppResource.PhoneNumberText, string.Empty),
                            AppVersion = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber()
                        };
                        commentLikedProperties.Add(AppResource.eventsPropertiesText, commentLikedEventProperties);
                        CommonUtils.AmplitudeProperties = commentLikedProperties;
                        CommonUtils.AmplitudeProperties.Add(AppResource.CommentText, CommentText);
                        CommonUtils.AmplitudeProperties.Add(AppResource.showText, CommonUtils.SwipedPromptDeatils.ShowName);
                        CommonUtils.AmplitudeProperties.Add(AppResource.SeasonText, CommonUtils.SwipedPromptDeatils.Season);
                        CommonUtils.AmplitudeProperties.Add(AppResource.Episodetext, CommonUtils.SwipedPromptDeatils.Episode);
                        CommonUtils.AmplitudeProperties.Add(AppResource.prompt_typeText, CommonUtils.SwipedPromptDeatils.PromptType);
                        CommonUtils.AmplitudeProperties.Add(AppResource.prompt_textText, CommonUtils.SwipedPromptDeatils.Prompt);
                        amplitude.Track("Comment_Liked", CommonUtils.AmplitudeProperties);
                        break;
                    case 4:
                        CommonUtils.AmplitudeProperties = new Dictionary<string, object>();
                        Dictionary<string, object> commentDislikedProperties = new Dictionary<string, object>();
                        Event commentDislikedEventProperties = new Event
                        {
                            DeviceId = Preferences.Get(AppResource.DeviceIdText, string.Empty),
                            UserId = Preferences.Get(AppResource.PhoneNumberText, string.Empty),
                            AppVersion = DependencyService.Get<IAppVersionAndBuild>().GetVersionNumber()
                        };
                        commentDislikedProperties.Add(AppResource.eventsPropertiesText, commentDislikedEventProperties);
                        CommonUtils.AmplitudeProperties = commentDislikedProperties;
                        CommonUtils.AmplitudeProperties.Add(AppResource.CommentText, CommentText);
                        CommonUtils.AmplitudeProperties.Add(AppResource.showText, CommonUtils.SwipedPromptDeatils.ShowName);
                        CommonUtils.AmplitudeProperties.Add(AppResource.SeasonText, CommonUtils.SwipedPromptDeatils.Season);
                        CommonUtils.AmplitudeProperties.Add(AppResource.Episodetext, CommonUtils.SwipedPromptDeatils.Episode);
                        CommonUtils.AmplitudeProperties.Add(AppResource.prompt_typeText, CommonUtils.SwipedPromptDeatils.PromptType);
                        CommonUtils.AmplitudeProperties.Add(AppResource.prompt_textText, CommonUtils.SwipedPromptDeatils.Prompt);
                        amplitude.Track("Comment_Disliked", CommonUtils.AmplitudeProperties);
                        break;
                }
            }
            catch (Exception ex)
            {
                AppLog.LogManager.Savelog(nameof(SendDataToAmplitude), ex);
            }
        }

        /// <summary>
        /// To redirect to other user profile page on command clicked.
        /// </summary>
        /// <param name="param">Comment Model</param>
        public async void UserProfileCommandClicked(object param)
        {
            try
            {
                IsBusy = true;
                var commentModel = param as PromptCommentModel;
                // The tapped comment's author is stored for the profile page. Tapping one's own
                // comment, or one with no known author, opens nothing.
                CommonUtils.OtherUserName = commentModel.UserName;
                CommonUtils.OtherUserId = commentModel.UserId;
                // The profile opens only for a different, known user: the user's own comments and
                // rows with UserId 0 open nothing. IsCommentPage is set before the modal push.
                if (CommonUtils.UserDetails.UserId != CommonUtils.OtherUserId && CommonUtils.OtherUserId != 0)
                {
                    CommonUtils.IsCommentPage = true;
                    await App.Current.MainPage.Navigation.PushModalAsync(new OtherUserProfilePage()).ConfigureAwait(false);
                }
                // Cleared once the push has returned, or straight away when nothing was opened.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                isCommanWork = true;
                AppLog.LogManager.Savelog(nameof(UserProfileCommandClicked), ex);
            }
        }

        public ICommand CollapseCommand {get;set;}
        public ICommand SendButtonCommand {get;set;}
        public ICommand LikeCommentCommand {get;set;}
        public ICommand UserProfileCommand {get;set;}
        private Amplitude amplitude;
        #endregion

        #region Binding Properties
        /// <summary>
        /// To retain the list of comments available.
        /// </summary>
        public ObservableCollection<PromptCommentModel> PromptCommentList
        {
            get
            {
                return promptCommentList;
            }
            set
            {
                // Replacing the collection raises a change for the whole list. Rows added to the
                // existing collection notify through ObservableCollection itself.
                promptCommentList = value;
                OnPropertyChanged("PromptCommentList");
            }
        }

        /// <summary>
        /// To set send button image.
        /// </summary>
        public ImageSource SendButtonImage
        {
            get
            {
                return sendButtonImage;
            }
            set
            {
                sendButtonImage = value;
                OnPropertyChanged("SendButtonImage");
            }
        }

        /// <summary>
        /// To set send button enable state.
        /// </summary>
        public bool IsSendbuttonEnable
        {
            get
            {
                return isSendbuttonEnable;
            }
            set
            {
                isSendbuttonEnable = value;
                OnPropertyChanged("IsSendbuttonEnable");
            }
        }

        /// <summary>
        /// To set comment error visibility.
        /// </summary>
        public bool IsCommentErrorVisible
        {
            get
            {
                return isCommentErrorVisible;
            }
            set
            {
                isCommentErrorVisible = value;
                OnPropertyChanged("IsCommentErrorVisible");
            }
        }

        /// <summary>
        /// To set editor border colour.
        /// </summary>
        public Color EditorBorderColor
        {
            get
            {
                return editorBorderColor;
            }
            set
            {
                editorBorderColor = value;
                OnPropertyChanged("EditorBorderColor");
            }
        }

        /// <summary>
        /// To set episode number.
        /// </summary>
        public string EpisodeNumber
        {
            get
            {
                return episodeNumber;
            }
            set
            {
                episodeNumber = value;
                OnPropertyChanged("EpisodeNumber");
            }
        }

        /// <summary>
        /// To set comment error text.
        /// </summary>
        public string CommentErrorText
        {
            get
            {
                return commentErrorText;
            }
            set
            {
                commentErrorText = value;
                OnPropertyChanged("CommentErrorText");
            }
        }

        /// <summary>
        /// To set season number.
        /// </summary>
        public string SeasonNumber
        {
            get
            {
                return seasonNumber;
            }
            set
            {
                seasonNumber = value;
                OnPropertyChanged("SeasonNumber");
            }
        }

        /// <summary>
        /// To set show name.
        /// </summary>
        public string ShowName
        {
            get
            {
                return showName;
            }
            set
            {
                showName = value;
                OnPropertyChanged("ShowName");
            }
        }

        /// <summary>
        /// To set comment text.
        /// </summary>
        public string CommentText
        {
            get
            {
                return commentText;
            }
            set
            {
                commentText = value;
                // Besides storing the text, the setter validates it. Null or blank text disables
                // the button and hides the error. Text of 1000 characters or more shows the limit
                // error and disables the button, so 999 is the longest length that can be sent.
                if (!string.IsNullOrWhiteSpace(CommentText))
                {
                    if (CommentText.Length >= 1000)
                    {
                        IsCommentErrorVisible = true;
                        CommentErrorText = AppResource.CharacterLimitExceededTextten;
                        IsSendbuttonEnable = false;
                        SendButtonImage = AppResource.MessageSendDisableText;
                    }
                    else
                    {
                        // Valid text turns the button on but does not change the error's
                        // visibility, so an error already shown stays visible until the text
                        // becomes blank.
                        IsSendbuttonEnable = true;
                        SendButtonImage = AppResource.MessageSendEnableText;
                    }
                }
                else
                {
                    IsSendbuttonEnable = false;
                    IsCommentErrorVisible = false;
                    SendButtonImage = AppResource.MessageSendDisableText;
                }
                OnPropertyChanged("CommentText");
            }
        }
        #endregion
    }
}

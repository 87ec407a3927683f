/*
 * Sets up the chat room screen when the view model is created. It copies the swiped prompt and
 * show details from shared CommonUtils state into bindable properties, wires the commands, and
 * subscribes to two server events on the shared ServiceChat hub connection. Message events add
 * entries to MessagesList and set the flags that decide how each bubble groups with the one before
 * it. Reaction-counter events find a message by MessageId and pick its reaction image from the
 * reaction kind, who reacted last and the total count. The server's echo of the current user's own
 * message stamps the newest list entry with the MessageId that later reaction events look up, and
 * a five-second timer keeps calling CheckSignalRConnection until CommonUtils.StopChatServices is
 * set.
 */
using System;
using System.Linq;
using Braveno.Helper;
using Braveno.Models;
using Braveno.Services;
using Braveno.Services.ServicesChat;
using Braveno.Utility;
using Microsoft.AspNetCore.SignalR.Client;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Data;
using Braveno.Services.AmplitudeServices;


namespace Braveno.ViewModel
{
    public partial class ChatRoomPageViewModel : BaseViewModel
    {

        #region Constructor

        /// <summary>
        /// Order matters here. Prompt details may be fetched first, MessagesList is created before
        /// the hub handlers that query it are registered, and the commands are built after the
        /// handlers. All setup sits in one try block, so anything that throws skips every later
        /// step and leaves those commands unassigned by this constructor.
        /// </summary>
        public ChatRoomPageViewModel()
        {


            // One Amplitude instance per view model, keyed by the current user's phone number,
            // with null as the second argument. It is created before the try block, so
            // CommonUtils.UserDetails must already be set; a failure here is not caught by the
            // handler below.
            amplitude = new Amplitude(CommonUtils.UserDetails.PhoneNumber, null);
            // Set before the try block, so it is true even when the setup below aborts.
            isCommanWork = true;
            try
            {
                // When the screen is opened from a notification, the prompt details are loaded
                // first and synchronously, so the load finishes before any
                // CommonUtils.SwipedPromptDeatils field below is read.
                if (CommonUtils.IsNotificationClick)
                {
                    IsBusy = true;
                    // Task.Run moves GetAllPromptDetails to the thread pool and Wait blocks this
                    // constructor until it finishes. A failure inside it surfaces as an
                    // AggregateException, which the catch below logs; the rest of the setup is
                    // then skipped.
                    Task.Run(GetAllPromptDetails).Wait();
                    // Skipped when the wait throws; the finally block clears IsBusy in that case.
                    IsBusy = false;
                }
                InitailNameFame = AppResource.ProfileEllipseText;
                SearchTextSize = 10;
                Amplitude.Initialize("YOUR_AMPLITUDE_API_KEY");
                // The border colour is parsed at run time from a hex string kept in AppResource.
                EditorBorderColor = Color.FromHex(AppResource.ECEBEBText);

                // These reads expect CommonUtils.SwipedPromptDeatils to be non-null. A null here
                // throws into the catch, and then no hub handler, command or timer is set up.
                PromptText = CommonUtils.SwipedPromptDeatils.Prompt;
                PromptEpisodeName = CommonUtils.SwipedPromptDeatils.EpisodeName;
                // The font size is used as stored on the swiped prompt; nothing here scales or
                // computes it.
                PromptTextSize = CommonUtils.SwipedPromptDeatils.PromptFontSize;
                // The prompt type is matched as an exact, case-sensitive string. A type not
                // listed, for example "question" in lower case, matches no case, and PromptImage
                // keeps whatever value it already had.
                switch (CommonUtils.SwipedPromptDeatils.PromptType)
                {
                    // The first five types take their image names from AppResource, and the
                    // remaining six use literal image names. Renaming one of those six assets
                    // means editing the string here.
                    case "Question":
                        PromptImage = AppResource.QuestionImgText;
                        break;
                    case "Quote":
                        PromptImage = AppResource.QuoteImgText;
                        break;
                    case "Prediction":
                        PromptImage = AppResource.PreditionImgText;
                        break;
                    case "Opinion":
                        PromptImage = AppResource.OpinionImgText;
                        break;
                    case "Factoid":
                        PromptImage = AppResource.FactoidImgText;
                        break;
                    case "Interview":
                        PromptImage = "InterviewPromptType";
                        break;
                    case "Soundtrack":
                        PromptImage = "SoundtrackPromptType";
                        break;
                    case "Podcast":
                        PromptImage = "PodcastPromptType";
                        break;
                    case "Review":
                        PromptImage = "ReviewPromptType";
                        break;
                    case "Video":
                        PromptImage = "VideoPromptType";
                        break;
                    case "Recap":
                        PromptImage = "RecapPromptType";
                        break;
                }
                ShowName = CommonUtils.SwipedPromptDeatils.ShowName;
                // The show name comes from the prompt details, while the poster comes from
                // CommonUtils.SelectedShowData. Both shared objects must be filled before this
                // view model is built.
                PosterUrl = CommonUtils.SelectedShowData.PosterURL;
                // Puts literal double-quote characters around the episode name, so an episode
                // named Pilot is shown as "Pilot" with the quotes.
                EpisodeName = "\"" + CommonUtils.SwipedPromptDeatils.EpisodeName + "\"";
                // The numbers are appended to the resource prefixes with no separator. For season
                // 2, episode 7 this gives AppResource.SeasonText followed by 2 and
                // AppResource.Episodetext followed by 7, so any spacing has to be part of the
                // resource text.
                EpisodeNumber = AppResource.Episodetext + CommonUtils.EpisodeNumberForChatPage.ToString();
                SeasonNumber = AppResource.SeasonText + CommonUtils.SeasonNumberForChatPage.ToString();

                // A shared flag on CommonUtils that is set again every time this view model is
                // constructed.
                CommonUtils.CheckedFlag = true;

                // Records in shared state that the chat screen is active, for any code that reads
                // CommonUtils.IsUserOnChatScreen.
                CommonUtils.IsUserOnChatScreen = true;
                IsSendbuttonEnable = false;
                IsExitMenuVisible = false;
                IsLeaveChatVisible = false;
                // The disabled image is set together with IsSendbuttonEnable false, so the
                // button's look matches its state from the start.
                SendButtonImage = AppResource.MessageSendDisableText;
                // A fresh collection per view model. It must exist before the hub handlers below
                // are registered, because both handlers query it on every event they receive.
                MessagesList = new ObservableCollection<MessageModel>();
                // CheckRoomCount runs only when the shared CommonUtils.HitAPI flag is set, and
                // when it runs it comes before GetMessageDetails.
                if (CommonUtils.HitAPI)
                {
                    CheckRoomCount();
                }
                // Runs on every construction, whatever the value of HitAPI.
                GetMessageDetails();
                // Registers a handler on the shared hub connection for the reaction-counter event
                // named by AppResource.LikeLiveCounterText. The server sends the id of the user
                // who reacted last, the message's total reaction count, the message id, and the
                // reaction kind as an int compared against LastMessageReactionsByUser.
                ServiceChat.Instance.hubConnection.On<int, int, int, int>(AppResource.LikeLiveCounterText, (lastUserId, totalCounter, messageId, lastReaction) =>
                {

                    // A linear search over the whole list by MessageId. Only the first match is
                    // updated, so if two entries share an id, only the earlier one changes.
                    var model = MessagesList.Where(x => x.MessageId == messageId).FirstOrDefault();
                    // An id that is not in the list ends the handler at once. The IsRemoveReaction
                    // flag checked at the end is then left as it was.
                    if (model == null)
                    {
                        return;
                    }
                    // Stored for every event that matched a message, even when the reaction kind
                    // matches none of the cases below.
                    model.LastMessageReaction = lastReaction;

                    // The six cases are None plus five reaction kinds. Any other value matches
                    // nothing, and only LastMessageReaction and the remove-reaction check apply.
                    switch (lastReaction)
                    {
                        // Remove Reaction
                        case (int)LastMessageReactionsByUser.None:

                            // Removing a reaction hides the badge on all eight bubble variants,
                            // own and other, whatever layout the message uses. The images are not
                            // cleared, so they show again if a later event turns the flags back on
                            // with a zero count.
                            model.IsOtherUserMessageOldNewReaction = false;
                            model.IsOtherUserMessageOldReaction = false;
                            model.IsOtherUserMessageSecondOldNewReaction = false;
                            model.IsOtherUserMessageSecondOldReaction = false;
                            model.IsOwnMessageOldNewReaction = false;
                            model.IsOwnMessageOldReaction = false;
                            model.IsOwnMessageSecondOldNewReaction = false;
                            model.IsOwnMessageSecondOldReaction = false;
                            // Here UserLike takes the None value no matter who removed the
                            // reaction. In the other cases, UserLike changes only when the current
                            // user reacted.
                            model.UserLike = lastReaction;
                            break;

                        // Like Reaction
                        case (int)LastMessageReactionsByUser.Like:

                            // Splits on who reacted last. The current user's reactions use the
                            // Own-named image set and also record UserLike and IsLikerByUser;
                            // anyone else's use the Other-named set and leave those two untouched.
                            if (lastUserId == CommonUtils.UserDetails.UserId)
                            {

                                // Each reaction flag copies the matching layout flag, so the badge
                                // appears only on the bubble variant the message is drawn with.
                                model.IsOtherUserMessageOldNewReaction = model.IsOtherUserMessageOldNew;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessageOld;
                                // This second write to IsOtherUserMessageOldReaction replaces the
                                // one just before it, so the value that sticks comes from
                                // IsOtherUserMessage. The same two-step pattern applies to
                                // IsOwnMessageOldReaction below.
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessage;
                                model.IsOtherUserMessageSecondOldNewReaction = model.IsOtherUserMessageSecondOldNew;
                                model.IsOtherUserMessageSecondOldReaction = model.IsOtherUserMessageSecondOld;
                                model.IsOwnMessageOldNewReaction = model.IsOwnMessageOldNew;
                                model.IsOwnMessageOldReaction = model.IsOwnMessageOld;
                                model.IsOwnMessageOldReaction = model.IsOwnMessage;
                                model.IsOwnMessageSecondOldNewReaction = model.IsOwnMessageSecondOldNew;
                                model.IsOwnMessageSecondOldReaction = model.IsOwnMessageSecondOld;
                                // Set to true for the current user's reaction of any kind, not
                                // only likes.
                                model.IsLikerByUser = true;
                                // UserLike stores the raw reaction int from the event. The
                                // remove-reaction check after the switch can still reset it to 0.
                                model.UserLike = lastReaction;

                                // totalCounter picks the image weight: 0 keeps the current images,
                                // 1 gives the single image, 2 the double, and anything else gives
                                // the triple. That includes 3, 10 and negative numbers.
                                switch (totalCounter)
                                {
                                    // A zero count changes no image, so the image set last stays,
                                    // and only the flags above decide whether it is visible.
                                    case 0:

                                        break;
                                    // Each count case writes the same six image slots. So a drop
                                    // from a double count to a single one replaces the double
                                    // images.
                                    case 1:

                                        // Left-named images go into the three Own slots and
                                        // Right-named images into the three OtherUser slots. All
                                        // three variants on one side get the same image.
                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftLikeReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftLikeReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftLikeReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightLikeReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightLikeReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightLikeReactionText;

                                        break;

                                    case 2:

                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftLikeDoubleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftLikeDoubleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftLikeDoubleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightLikeDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightLikeDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightLikeDoubleReactionText;

                                        break;

                                    // Default covers every count above 2. For example, a message
                                    // with 4 reactions whose latest is the current user's like
                                    // gets OwnLeftLikeTripleReactionText and
                                    // OwnRightLikeTripleReactionText.
                                    default:

                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftLikeTripleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftLikeTripleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftLikeTripleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightLikeTripleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightLikeTripleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightLikeTripleReactionText;

                                        break;
                                }
                            }
                            else
                            {

                                // Another user's like runs the same flag copy as above but does
                                // not touch UserLike or IsLikerByUser, so the current user's own
                                // reaction state is kept.
                                model.IsOtherUserMessageOldNewReaction = model.IsOtherUserMessageOldNew;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessageOld;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessage;
                                model.IsOtherUserMessageSecondOldNewReaction = model.IsOtherUserMessageSecondOldNew;
                                model.IsOtherUserMessageSecondOldReaction = model.IsOtherUserMessageSecondOld;
                                model.IsOwnMessageOldNewReaction = model.IsOwnMessageOldNew;
                                model.IsOwnMessageOldReaction = model.IsOwnMessageOld;
                                model.IsOwnMessageOldReaction = model.IsOwnMessage;
                                model.IsOwnMessageSecondOldNewReaction = model.IsOwnMessageSecondOldNew;
                                model.IsOwnMessageSecondOldReaction = model.IsOwnMessageSecondOld;


                                // Trace: another user likes a message that now has 2 reactions.
                                // Case 2 puts OtherLeftLikeDoubleReactionText in the three own
                                // slots and OtherRightLikeDoubleReactionText in the three
                                // other-user slots.
                                switch (totalCounter)
                                {
                                    case 0:

                                        break;

                                    case 1:

                                        // Other-named resources replace the Own-named ones used
                                        // when the current user reacted; the mapping from count to
                                        // image weight is the same.
                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftLikeReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftLikeReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftLikeReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightLikeReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightLikeReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightLikeReactionText;

                                        break;

                                    case 2:

                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftLikeDoubleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftLikeDoubleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftLikeDoubleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightLikeDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightLikeDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightLikeDoubleReactionText;
                                        break;

                                    default:

                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftLikeTripleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftLikeTripleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftLikeTripleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightLikeTripleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightLikeTripleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightLikeTripleReactionText;
                                        break;
                                }
                            }
                            break;

                        // Dislike Reaction
                        case (int)LastMessageReactionsByUser.ThumbDown:

                            // Thumb-down has the same structure as like, and only the image
                            // resources differ. The ten flag-copy blocks across the five kinds and
                            // both branches must all be changed together if badge visibility is
                            // reworked.
                            if (lastUserId == CommonUtils.UserDetails.UserId)
                            {

                                model.IsOtherUserMessageOldNewReaction = model.IsOtherUserMessageOldNew;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessageOld;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessage;
                                model.IsOtherUserMessageSecondOldNewReaction = model.IsOtherUserMessageSecondOldNew;
                                model.IsOtherUserMessageSecondOldReaction = model.IsOtherUserMessageSecondOld;
                                model.IsOwnMessageOldNewReaction = model.IsOwnMessageOldNew;
                                model.IsOwnMessageOldReaction = model.IsOwnMessageOld;
                                model.IsOwnMessageOldReaction = model.IsOwnMessage;
                                model.IsOwnMessageSecondOldNewReaction = model.IsOwnMessageSecondOldNew;
                                model.IsOwnMessageSecondOldReaction = model.IsOwnMessageSecondOld;
                                model.IsLikerByUser = true;
                                // UserLike holds the ThumbDown value as an int, the same value
                                // this case matched on.
                                model.UserLike = lastReaction;

                                // Trace: the current user gives a thumb-down and the count becomes
                                // 1. Case 1 applies OwnLeftThumbDownReactionText to the own slots
                                // and OwnRightThumbDownReactionText to the other-user slots.
                                switch (totalCounter)
                                {
                                    case 0:

                                        break;
                                    case 1:

                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftThumbDownReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftThumbDownReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftThumbDownReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightThumbDownReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightThumbDownReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightThumbDownReactionText;

                                        break;

                                    case 2:
                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftThumbDownDoubleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftThumbDownDoubleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftThumbDownDoubleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightThumbDownDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightThumbDownDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightThumbDownDoubleReactionText;

                                        break;

                                    default:

                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftThumbDownTripleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftThumbDownTripleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftThumbDownTripleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightThumbDownTripleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightThumbDownTripleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightThumbDownTripleReactionText;

                                        break;
                                }
                            }
                            else
                            {

                                // For another user's thumb-down, the current user's UserLike stays
                                // as it was. If the current user had liked this message, the
                                // images now show the other user's thumb-down while UserLike still
                                // holds the like.
                                model.IsOtherUserMessageOldNewReaction = model.IsOtherUserMessageOldNew;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessageOld;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessage;
                                model.IsOtherUserMessageSecondOldNewReaction = model.IsOtherUserMessageSecondOldNew;
                                model.IsOtherUserMessageSecondOldReaction = model.IsOtherUserMessageSecondOld;
                                model.IsOwnMessageOldNewReaction = model.IsOwnMessageOldNew;
                                model.IsOwnMessageOldReaction = model.IsOwnMessageOld;
                                model.IsOwnMessageOldReaction = model.IsOwnMessage;
                                model.IsOwnMessageSecondOldNewReaction = model.IsOwnMessageSecondOldNew;
                                model.IsOwnMessageSecondOldReaction = model.IsOwnMessageSecondOld;

                                // Trace: a count of 7 falls to default and shows the OtherLeft and
                                // OtherRight ThumbDown triple images.
                                switch (totalCounter)
                                {
                                    case 0:

                                        break;

                                    case 1:

                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftThumbDownReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftThumbDownReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftThumbDownReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightThumbDownReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightThumbDownReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightThumbDownReactionText;

                                        break;

                                    case 2:

                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftThumbDownDoubleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftThumbDownDoubleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftThumbDownDoubleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightThumbDownDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightThumbDownDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightThumbDownDoubleReactionText;
                                        break;

                                    default:

                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftThumbDownTripleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftThumbDownTripleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftThumbDownTripleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightThumbDownTripleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightThumbDownTripleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightThumbDownTripleReactionText;
                                        break;
                                }
                            }
                            break;

                        // Love Reaction
                        case (int)LastMessageReactionsByUser.Heart:

                            // Heart uses the same own/other split. The image shown depends only on
                            // the latest reaction's kind and the total count.
                            if (lastUserId == CommonUtils.UserDetails.UserId)
                            {

                                model.IsOtherUserMessageOldNewReaction = model.IsOtherUserMessageOldNew;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessageOld;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessage;
                                model.IsOtherUserMessageSecondOldNewReaction = model.IsOtherUserMessageSecondOldNew;
                                model.IsOtherUserMessageSecondOldReaction = model.IsOtherUserMessageSecondOld;
                                model.IsOwnMessageOldNewReaction = model.IsOwnMessageOldNew;
                                model.IsOwnMessageOldReaction = model.IsOwnMessageOld;
                                model.IsOwnMessageOldReaction = model.IsOwnMessage;
                                model.IsOwnMessageSecondOldNewReaction = model.IsOwnMessageSecondOldNew;
                                model.IsOwnMessageSecondOldReaction = model.IsOwnMessageSecondOld;
                                model.IsLikerByUser = true;
                                model.UserLike = lastReaction;

                                // Trace: the current user hearts a message whose total is 3.
                                // Default picks OwnLeftHeartTripleReactionText and
                                // OwnRightHeartTripleReactionText.
                                switch (totalCounter)
                                {
                                    // A zero count still leaves the flags, UserLike and
                                    // IsLikerByUser written above, because those are set before
                                    // this count switch.
                                    case 0:


                                        break;

                                    case 1:

                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftHeartReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftHeartReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftHeartReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightHeartReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightHeartReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightHeartReactionText;

                                        break;

                                    case 2:

                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftHeartDoubleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftHeartDoubleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftHeartDoubleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightHeartDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightHeartDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightHeartDoubleReactionText;

                                        break;

                                    default:

                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftHeartTripleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftHeartTripleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftHeartTripleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightHeartTripleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightHeartTripleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightHeartTripleReactionText;

                                        break;
                                }
                            }
                            else
                            {

                                model.IsOtherUserMessageOldNewReaction = model.IsOtherUserMessageOldNew;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessageOld;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessage;
                                model.IsOtherUserMessageSecondOldNewReaction = model.IsOtherUserMessageSecondOldNew;
                                model.IsOtherUserMessageSecondOldReaction = model.IsOtherUserMessageSecondOld;
                                model.IsOwnMessageOldNewReaction = model.IsOwnMessageOldNew;
                                model.IsOwnMessageOldReaction = model.IsOwnMessageOld;
                                model.IsOwnMessageOldReaction = model.IsOwnMessage;
                                model.IsOwnMessageSecondOldNewReaction = model.IsOwnMessageSecondOldNew;
                                model.IsOwnMessageSecondOldReaction = model.IsOwnMessageSecondOld;

                                // Trace: another user's heart with a count of 1 sets
                                // OtherLeftHeartReactionText on the own slots and
                                // OtherRightHeartReactionText on the other-user slots.
                                switch (totalCounter)
                                {
                                    case 0:

                                        break;

                                    case 1:

                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftHeartReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftHeartReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftHeartReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightHeartReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightHeartReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightHeartReactionText;

                                        break;

                                    case 2:

                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftHeartDoubleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftHeartDoubleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftHeartDoubleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightHeartDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightHeartDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightHeartDoubleReactionText;

                                        break;

                                    default:

                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftHeartTripleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftHeartTripleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftHeartTripleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightHeartTripleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightHeartTripleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightHeartTripleReactionText;

                                        break;
                                }
                            }
                            break;

                        // Questionmark Reaction
                        case (int)LastMessageReactionsByUser.QuestionMark:

                            // Question mark follows the same flag copy and own/other split as the
                            // other kinds.
                            if (lastUserId == CommonUtils.UserDetails.UserId)
                            {
                                model.IsOtherUserMessageOldNewReaction = model.IsOtherUserMessageOldNew;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessageOld;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessage;
                                model.IsOtherUserMessageSecondOldNewReaction = model.IsOtherUserMessageSecondOldNew;
                                model.IsOtherUserMessageSecondOldReaction = model.IsOtherUserMessageSecondOld;
                                model.IsOwnMessageOldNewReaction = model.IsOwnMessageOldNew;
                                model.IsOwnMessageOldReaction = model.IsOwnMessageOld;
                                model.IsOwnMessageOldReaction = model.IsOwnMessage;
                                model.IsOwnMessageSecondOldNewReaction = model.IsOwnMessageSecondOldNew;
                                model.IsOwnMessageSecondOldReaction = model.IsOwnMessageSecondOld;
                                model.IsLikerByUser = true;
                                model.UserLike = lastReaction;

                                // Trace: a count of 2 from the current user gives the OwnLeft and
                                // OwnRight QuestionMark double images.
                                switch (totalCounter)
                                {
                                    case 0:

                                        break;

                                    case 1:

                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftQuestionMarkReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftQuestionMarkReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftQuestionMarkReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightQuestionMarkReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightQuestionMarkReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightQuestionMarkReactionText;

                                        break;

                                    case 2:

                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftQuestionMarkDoubleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftQuestionMarkDoubleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftQuestionMarkDoubleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightQuestionMarkDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightQuestionMarkDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightQuestionMarkDoubleReactionText;

                                        break;

                                    default:

                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftQuestionMarkTripleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftQuestionMarkTripleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftQuestionMarkTripleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightQuestionMarkTripleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightQuestionMarkTripleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightQuestionMarkTripleReactionText;

                                        break;
                                }
                            }
                            else
                            {

                                model.IsOtherUserMessageOldNewReaction = model.IsOtherUserMessageOldNew;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessageOld;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessage;
                                model.IsOtherUserMessageSecondOldNewReaction = model.IsOtherUserMessageSecondOldNew;
                                model.IsOtherUserMessageSecondOldReaction = model.IsOtherUserMessageSecondOld;
                                model.IsOwnMessageOldNewReaction = model.IsOwnMessageOldNew;
                                model.IsOwnMessageOldReaction = model.IsOwnMessageOld;
                                model.IsOwnMessageOldReaction = model.IsOwnMessage;
                                model.IsOwnMessageSecondOldNewReaction = model.IsOwnMessageSecondOldNew;
                                model.IsOwnMessageSecondOldReaction = model.IsOwnMessageSecondOld;

                                // Trace: a count of 0 from another user changes only the flags.
                                // The earlier images stay in place, even if they belong to a
                                // different reaction kind.
                                switch (totalCounter)
                                {
                                    case 0:


                                        break;

                                    case 1:

                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftQuestionMarkReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftQuestionMarkReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftQuestionMarkReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightQuestionMarkReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightQuestionMarkReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightQuestionMarkReactionText;

                                        break;

                                    case 2:

                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftQuestionMarkDoubleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftQuestionMarkDoubleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftQuestionMarkDoubleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightQuestionMarkDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightQuestionMarkDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightQuestionMarkDoubleReactionText;

                                        break;

                                    default:

                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftQuestionMarkTripleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftQuestionMarkTripleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftQuestionMarkTripleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightQuestionMarkTripleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightQuestionMarkTripleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightQuestionMarkTripleReactionText;

                                        break;
                                }
                            }
                            break;

                        // Crying Reaction
                        case (int)LastMessageReactionsByUser.CryingFace:
                            // Crying face repeats the pattern. The repeated write of
                            // IsOwnMessageSecondOldReaction below assigns the same value twice and
                            // changes nothing further.
                            if (lastUserId == CommonUtils.UserDetails.UserId)
                            {
                                model.IsOtherUserMessageOldNewReaction = model.IsOtherUserMessageOldNew;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessageOld;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessage;
                                model.IsOtherUserMessageSecondOldNewReaction = model.IsOtherUserMessageSecondOldNew;
                                model.IsOtherUserMessageSecondOldReaction = model.IsOtherUserMessageSecondOld;
                                model.IsOwnMessageOldNewReaction = model.IsOwnMessageOldNew;
                                model.IsOwnMessageOldReaction = model.IsOwnMessageOld;
                                model.IsOwnMessageOldReaction = model.IsOwnMessage;
                                model.IsOwnMessageSecondOldNewReaction = model.IsOwnMessageSecondOldNew;
                                model.IsOwnMessageSecondOldReaction = model.IsOwnMessageSecondOld;
                                model.IsOwnMessageSecondOldReaction = model.IsOwnMessageSecondOld;
                                model.IsLikerByUser = true;
                                model.UserLike = lastReaction;
                                // Trace: a count of 1 from the current user shows
                                // OwnLeftCryingFaceReactionText and
                                // OwnRightCryingFaceReactionText.
                                switch (totalCounter)
                                {
                                    case 0:

                                        break;

                                    case 1:

                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftCryingFaceReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftCryingFaceReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftCryingFaceReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightCryingFaceReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightCryingFaceReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightCryingFaceReactionText;

                                        break;

                                    case 2:

                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftCryingFaceDoubleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftCryingFaceDoubleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftCryingFaceDoubleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightCryingFaceDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightCryingFaceDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightCryingFaceDoubleReactionText;

                                        break;

                                    default:

                                        model.IsOwnMessageOldReactionImage = AppResource.OwnLeftCryingFaceTripleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftCryingFaceTripleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftCryingFaceTripleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OwnRightCryingFaceTripleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightCryingFaceTripleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightCryingFaceTripleReactionText;

                                        break;
                                }
                            }
                            else
                            {

                                // Another user's crying face. As with every kind, UserLike is
                                // touched only for the current user's reactions.
                                model.IsOtherUserMessageOldNewReaction = model.IsOtherUserMessageOldNew;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessageOld;
                                model.IsOtherUserMessageOldReaction = model.IsOtherUserMessage;
                                model.IsOtherUserMessageSecondOldNewReaction = model.IsOtherUserMessageSecondOldNew;
                                model.IsOtherUserMessageSecondOldReaction = model.IsOtherUserMessageSecondOld;
                                model.IsOwnMessageOldNewReaction = model.IsOwnMessageOldNew;
                                model.IsOwnMessageOldReaction = model.IsOwnMessageOld;
                                model.IsOwnMessageOldReaction = model.IsOwnMessage;
                                model.IsOwnMessageSecondOldNewReaction = model.IsOwnMessageSecondOldNew;
                                model.IsOwnMessageSecondOldReaction = model.IsOwnMessageSecondOld;

                                // Trace: a count of 12 falls to default and shows the OtherLeft
                                // and OtherRight CryingFace triple images.
                                switch (totalCounter)
                                {
                                    case 0:

                                        break;

                                    case 1:

                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftCryingFaceReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftCryingFaceReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftCryingFaceReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightCryingFaceReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightCryingFaceReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightCryingFaceReactionText;

                                        break;

                                    case 2:

                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftCryingFaceDoubleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftCryingFaceDoubleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftCryingFaceDoubleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightCryingFaceDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightCryingFaceDoubleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightCryingFaceDoubleReactionText;

                                        break;

                                    default:

                                        model.IsOwnMessageOldReactionImage = AppResource.OtherLeftCryingFaceTripleReactionText;
                                        model.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftCryingFaceTripleReactionText;
                                        model.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftCryingFaceTripleReactionText;
                                        model.IsOtherUserMessageOldReactionImage = AppResource.OtherRightCryingFaceTripleReactionText;
                                        model.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightCryingFaceTripleReactionText;
                                        model.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightCryingFaceTripleReactionText;
                                        break;
                                }
                            }
                            break;
                    }

                    
                    // Runs after every matched event, of any kind and from any user. If the shared
                    // IsRemoveReaction flag is set, the matched message's UserLike is set to 0 and
                    // the flag is cleared, so only the first event to reach this point afterwards
                    // is affected.
                    if (CommonUtils.IsRemoveReaction)
                    {
                        model.UserLike = 0;
                        CommonUtils.IsRemoveReaction = false;
                    }

                });
                // Registers the handler for incoming chat messages. The arguments are the text,
                // the sender's user name (empty for system notices), the room id as text, the send
                // time, an int stored as the message id, and the sender's user id as text.
                ServiceChat.Instance.hubConnection.On<string, string, string, DateTime, int, string>(AppResource.ReceiveMessageText, (message, userName, group, datetime, userRightSwipe, userId) =>
                {
                    // Keeps only events for the current room. group must parse as an int equal to
                    // CommonUtils.RoomId, and a null or empty group is dropped before any parsing.
                    if (!string.IsNullOrEmpty(group) && Convert.ToInt32(group) == CommonUtils.RoomId)
                    {
                        // Read before the new message is added, so obj is the entry that was last
                        // until now; for an empty list it is null.
                        var obj = MessagesList.LastOrDefault();
                        // An event with the current user's own name adds no entry. Instead, the
                        // newest entry takes the MessageId and UserId from the event, so later
                        // reaction events can find it by id.
                        if (!string.IsNullOrEmpty(userName) && userName.Equals(CommonUtils.UserDetails.UserName))
                        {
                            obj.MessageId = userRightSwipe;
                            // Convert.ToInt32 returns 0 for a null string and throws for text that
                            // is not a number.
                            obj.UserId = Convert.ToInt32(userId);
                        }
                        // Handles messages from other named users. The name is compared with
                        // string.Equals, which is ordinal and case-sensitive.
                        if (!userName.Equals(CommonUtils.UserDetails.UserName) && !string.IsNullOrWhiteSpace(userName))
                        {
                            // A second room check on the text itself: group must be exactly
                            // RoomId.ToString(). For example, "012" passes the numeric check above
                            // for room 12 but is dropped here.
                            if (group.Equals(CommonUtils.RoomId.ToString()))
                            {
                                // UserId falls back to 0 when the id text is null or empty.
                                // MessageTime is the send time converted to local time and
                                // formatted with AppResource.TText.
                                var newMessage = new MessageModel
                                {
                                    User = userName,
                                    Message = message,
                                    UserId = (userId != null && !string.IsNullOrEmpty(userId)) ? Convert.ToInt32(userId) : 0,
                                    MessageId = userRightSwipe,
                                    MessageTime = datetime.ToLocalTime().ToString(AppResource.TText),
                                    InitialLetter = userName.FirstOrDefault(),
                                    IsOwnMessage = false,
                                    IsSystemMessage = false
                                };

                                // Grouping with the previous entry happens only when the list
                                // already has messages. The first message in an empty list gets no
                                // layout flags beyond IsOwnMessage and IsSystemMessage.
                                if (MessagesList.Count != 0)
                                {
                                    // Two messages in a row from the same sender form a group. The
                                    // previous entry drops its time and switches to the
                                    // grouped-older layout, and the new one takes the
                                    // newest-in-group layout with its time shown. Example: after
                                    // two messages from one user, the first has
                                    // IsOtherUserMessageOldNew and IsOtherUserMessageSecondOld
                                    // true, and the second has IsOtherUserMessageNew,
                                    // IsOtherUserMessageNewTime and IsOtherUserMessageSecondOldNew
                                    // true.
                                    if (obj.User.Equals(newMessage.User))
                                    {
                                        obj.IsOtherUserMessageTime = false;
                                        obj.IsOtherUserMessageNewTime = false;
                                        obj.IsOtherUserMessageOld = false;
                                        obj.IsOtherUserMessageOldNew = true;
                                        obj.IsOtherUserMessageSecondOld = true;
                                        obj.IsOtherUserMessageSecondOldNew = false;
                                        newMessage.IsOtherUserMessageOld = false;
                                        newMessage.IsOtherUserMessageSecondOld = false;
                                        newMessage.IsOtherUserMessageSecondOldNew = true;
                                        newMessage.IsOtherUserMessageNewTime = true;
                                        newMessage.IsOtherUserMessageNew = true;
                                        newMessage.IsOtherUserMessage = false;
                                    }
                                    else
                                    {
                                        // A different previous sender starts a new group, and the
                                        // new entry shows its time with the standalone other-user
                                        // layout. IsOtherUserMessageOld is written false and later
                                        // true, and the true value is what remains.
                                        newMessage.IsOtherUserMessageNewTime = false;
                                        newMessage.IsOtherUserMessageTime = true;
                                        newMessage.IsOtherUserMessageNew = false;
                                        newMessage.IsOtherUserMessageOld = false;
                                        newMessage.IsOtherUserMessage = true;
                                        newMessage.IsOtherUserMessageOld = true;
                                        newMessage.IsOtherUserMessageOldNew = false;
                                        newMessage.IsOtherUserMessageSecondOld = false;
                                        newMessage.IsOtherUserMessageSecondOldNew = true;
                                    }
                                }
                                // Added on the main thread because MessagesList is a bound
                                // ObservableCollection. BeginInvokeOnMainThread only queues the
                                // add, so the handler moves on before the entry is in the list.
                                MainThread.BeginInvokeOnMainThread(() => MessagesList.Add(newMessage));
                            }
                        }
                        // An empty or null user name marks a server notice. It is classified below
                        // by which AppResource texts the message contains.
                        if (string.IsNullOrEmpty(userName))
                        {
                            // If the text names the current user, every occurrence of the user
                            // name followed by hasWithSpaceText becomes YouText followed by
                            // haveWithSpaceText. At most one of the three visibility flags is
                            // true, checked in order: the sorry text, then the last-one text, then
                            // left or joined. Example: a text with both the last-one and has-left
                            // phrases sets only IsLastOneMessageVisible.
                            var newMessage = new MessageModel
                            {
                                User = userName,
                                Message = message.Contains(CommonUtils.UserDetails.UserName + AppResource.hasWithSpaceText) ? message.Replace(CommonUtils.UserDetails.UserName + AppResource.hasWithSpaceText, AppResource.YouText + AppResource.haveWithSpaceText) : message,
                                IsSystemMessage = (message.Contains(AppResource.SorryNoOneElseJoinedInTimeText) || message.Contains(AppResource.YouAreTheLastOneHereText) || message.Contains(AppResource.hasLefttext) || message.Contains(AppResource.HasJoinedText)) ? true : false,
                                IsSorryNoOneJoinVisible = (message.Contains(AppResource.SorryNoOneElseJoinedInTimeText)) ? true : message.Contains(AppResource.YouAreTheLastOneHereText) ? false : message.Contains(AppResource.hasLefttext) || message.Contains(AppResource.HasJoinedText) ? false : false,
                                IsJoinLeftMessageVisible = (message.Contains(AppResource.SorryNoOneElseJoinedInTimeText) || message.Contains(AppResource.YouAreTheLastOneHereText)) ? false : (message.Contains(AppResource.hasLefttext) || message.Contains(AppResource.HasJoinedText)) ? true : false,
                                IsLastOneMessageVisible = (message.Contains(AppResource.SorryNoOneElseJoinedInTimeText)) ? false : message.Contains(AppResource.YouAreTheLastOneHereText) ? true : message.Contains(AppResource.hasLefttext) || message.Contains(AppResource.HasJoinedText) ? false : false,
                                MessageTime = datetime.ToLocalTime().ToString(AppResource.TText),
                                InitialLetter = userName.FirstOrDefault(),
                                IsOwnMessage = false,
                                IsOtherUserMessage = false,

                            };
                            // Overrides the computed IsSystemMessage, so every message without a
                            // user name counts as a system message whatever its text.
                            newMessage.IsSystemMessage = true;
                            // Any system notice hides the first-join notice. Only the first entry
                            // whose text contains the you-are-first text has
                            // IsFirtJoinMessageVisible cleared.
                            var model = MessagesList.Where(x => x.Message.Contains(AppResource.YouTheFirstOneHereWeNotifyYouWhenOthersJoinText)).FirstOrDefault();
                            if (model != null)
                            {
                                model.IsFirtJoinMessageVisible = false;
                            }
                            // Queued on the main thread in the same way as messages from other
                            // users.
                            MainThread.BeginInvokeOnMainThread(() => MessagesList.Add(newMessage));
                        }
                        // Subscribers to AppResource.ScrollToMessageText are notified for every
                        // event in this room, including the own-message echo, which adds nothing
                        // to the list.
                        MessagingCenter.Send(this, AppResource.ScrollToMessageText);
                    }

                });

                IsSearchLabelVisible = false;


                // MessageSent is awaited inside an async lambda. ConfigureAwait(false) only
                // affects where that lambda resumes, and no code runs after the await.
                SendMsgCommand = new Command(async () =>
                    {
                        await MessageSent().ConfigureAwait(false);
                    });

                // The parameterless commands forward straight to their handler methods.
                ChatExitCommand = new Command(() => ChatExitMethod());
                LeaveChatCommand = new Command(() => LeaveChatClicked());
                ExploreMorePormptsCommand = new Command(() => ExploreMorePormptsClicked());
                ShowMenuCommand = new Command(() => ShowMenuCommandClicked());
                ClosePopupCommand = new Command(() => ClosePopupCommandClicked());
                BackCommand = new Command(() => BackCommandClicked());
                CrossButtonCommand = new Command(() => CrossButtonCommandClicked());
                ClearAllTextCommand = new Command(() => ClearAllText());
                CloseLeaveChatPopUpCommand = new Command(() => CloseLeaveChatPopUpClicked());
                InviteFriendCommand = new Command(() => InviteFriendCommandClicked());
                GetAllFriendListCommand = new Command(() => GetAllFriendListCommandClicked());
                ReportSingleMessageCommand = new Command(() => ReportSingleMessageCommandClicked());
                ReportChatRoomCommand = new Command(() => ReportChatRoomCommandClicked());
                UserReportPOPUPCommand = new Command(() => UserReportPOPUPCommandClick());
                ReportMessagePopUPCommand = new Command(() => ReportMessagePopUPCommandClick());

                // These commands pass the bound CommandParameter through to their handlers as an
                // object.
                ReportSingleChatCommand = new Command<object>(ReportSingleChatCommandClicked);
                ImageReactionCommand = new Command<object>(ImageReactionCommandClicked);
                UserProfileCommand = new Command<object>(UserProfileCommandClicked);

                // Fires every five seconds, the first time five seconds after construction.
                // Returning false ends this timer for good, so once StopChatServices is seen,
                // checks restart only with a new StartTimer call.
                Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                {
                    if (CommonUtils.StopChatServices)
                    {
                        return false;
                    }
                    else
                    {
                        // CheckSignalRConnection is sent to the main thread. The returned task is
                        // not awaited, so the tick returns true at once.
                        MainThread.InvokeOnMainThreadAsync((Action)(() =>
                        {
                            CheckSignalRConnection();

                        }));
                    }
                    return true; // True = Repeat again, False = Stop the timer
                });
                // Sent once per construction, and only if every step above succeeded.
                SendDataToAmplitude(AppResource.AmplitudeLiveChatMessageViewedText);

            }
            catch (Exception ex)
            {
                // Exceptions inside the try are logged under the class name and not rethrown, so
                // the constructor still returns even when setup failed part way.
                AppLog.LogManager.Savelog(nameof(ChatRoomPageViewModel), ex);
            }
            finally
            {
                // Clears the busy indicator on every path out of the try, including a failure
                // while waiting for GetAllPromptDetails.
                IsBusy = false;
            }
        }
        #endregion
    }
}

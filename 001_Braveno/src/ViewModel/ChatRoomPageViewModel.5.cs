/*
 * Rebuilds the chat room's message list from the server's stored history, turning each entry into
 * a MessageModel whose flags and reaction-image strings drive the bound layout. Each entry's
 * layout depends on the entry appended just before it: a run from the same sender takes one set of
 * flags, a change of sender another, and UserId 0 entries can take a join/left layout. Shared
 * CommonUtils state both steers this pass and is changed by it. With no history, a single banner
 * replaces the list. Afterwards the first entry in the list is dressed as the prompt header.
 */
using Braveno.Models;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Braveno.Utility;
using static Braveno.Services.SharedServices;
using Braveno.AppLog;
using Xamarin.Essentials;
using Braveno.Helper;
using Microsoft.AspNetCore.SignalR.Client;
using Braveno.Services.ServicesChat;
using Braveno.APIServices.APIModel.ResponseModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Braveno.ViewModel
{
    public partial class ChatRoomPageViewModel : BaseViewModel
    {
        #region Get Message details
        /// <summary>
        /// Get message details
        /// </summary>
        public async Task GetMessageDetails()
        {
            // Everything below runs under one try. A failed fetch, a null field or a string call
            // on a null message text is caught and only logged, and the list keeps whatever was
            // appended before the failure. This method clears IsBusy in the finally block but
            // never sets it true, so raising it is left to whoever starts the load.
            try
            {               
                // UserName is copied from the logged-in user first, so it is refreshed even when
                // the fetch fails or returns a non-200 status. A null CommonUtils.UserDetails
                // throws here, before any request is made.
                UserName = CommonUtils.UserDetails.UserName;              
                // The history request is keyed by the shared CommonUtils.RoomId, so that id has to
                // be set before this runs. ConfigureAwait(true) resumes on the captured context,
                // so the MessagesList and model changes that follow run there rather than on a
                // thread-pool thread.
                var getMessageData = await ServiceUtil.GetGroupChattingDetails(CommonUtils.RoomId).ConfigureAwait(true);
                // Only status 200 is handled. Any other status skips the history path, the banner
                // path and the prompt header, and leaves MessagesList as it was; control passes
                // straight to the finally block.
                if (getMessageData.StatusCode == 200)
                {
                    // A null UserChattingData is the signal for an empty room and takes the banner
                    // path at the end. An empty but non-null collection does not: the loop runs
                    // zero times, no banner is built, and the prompt step then works on whatever
                    // MessagesList already held.
                    if (getMessageData.UserChattingData != null)
                    {
                        // Items are handled in the order the server returns them. Each one's
                        // layout depends on MessagesList.LastOrDefault(), the entry appended just
                        // before it, so consecutive-sender grouping follows that order. The loop
                        // only appends; nothing here clears MessagesList first, so entries from an
                        // earlier call stay ahead of the new ones.
                        foreach (var item in getMessageData.UserChattingData)
                        {
                            // Each item gets a fresh model. Flags not touched in the branches
                            // below keep whatever a new MessageModel starts with. For entries that
                            // match none of the sender branches, such as a user's first entry into
                            // an empty list, those defaults are the whole layout.
                            MessageModel messageModel = new MessageModel();
                            // User is filled from CreatedBy up front because the same-sender test
                            // below compares it with the previous entry's User. The later
                            // assignment from the same field does not change it.
                            messageModel.User = item.CreatedBy;
                            messageModel.UserId = item.UserId;
                            messageModel.MessageId = item.Id;
                            // The reaction fields are copied onto the model as received, but the
                            // switches below read them from item, not from the model, when
                            // choosing the reaction image.
                            messageModel.LastMessageReaction = item.LastMessageReaction;
                            messageModel.LastReactionUserId = item.LastReactionUserId;
                            // IsLikerByUser is copied here and is also read directly from item by
                            // the Like case of the own branch's sender-change layout.
                            messageModel.IsLikerByUser = item.IsLikerByUser;
                            messageModel.UserLike = item.UserLike;
                            messageModel.TotalReactionCount = item.TotalReactionCount;

                            // Join/left layout goes only to system entries, marked by UserId 0,
                            // and only when IsRoomCountFlag was already true as this item started.
                            // In a pass that begins with the flag false, the first item flips it
                            // in the next block. A UserId 0 entry in first position therefore
                            // misses this layout, while any later one gets it.
                            if (item.UserId == 0 && CommonUtils.IsRoomCountFlag == true)
                            {
                                // The join/left layout marks the entry as a system message and
                                // turns off the first-join, no-one-joined and last-one flags. The
                                // message text for such entries is rewritten further down.
                                messageModel.IsFirtJoinMessageVisible = false;
                                messageModel.IsSystemMessage = true;
                                messageModel.IsJoinLeftMessageVisible = true;
                                messageModel.IsSorryNoOneJoinVisible = false;
                                messageModel.IsLastOneMessageVisible = false;
                                if (CommonUtils.RoomCount > 1)
                                {
                                    messageModel.IsFirtJoinMessageVisible = false;
                                }
                            }


                            //For first join message
                            if (CommonUtils.IsRoomCountFlag == false)
                            {
                                // While IsRoomCountFlag is false, the current item is marked as
                                // the first-join banner. The flag is set true a few lines down, so
                                // at most one item per pass gets these flags, and it is the first
                                // one processed. That item still goes through the sender branches
                                // and the append below, so it carries both the banner flags and
                                // its normal message layout.
                                messageModel.IsFirtJoinMessageVisible = true;
                                messageModel.IsSystemMessage = true;
                                messageModel.IsSorryNoOneJoinVisible = false;
                                messageModel.IsLastOneMessageVisible = false;

                                // The shared flag stays true after this method returns, so a later
                                // call in which it is still true gives no item the first-join
                                // flags.
                                CommonUtils.IsRoomCountFlag = true;
                            }
                            if (CommonUtils.IsRoomCountFlag == false && CommonUtils.IsNoOneJoinVisible == true)
                            {
                                messageModel.IsFirtJoinMessageVisible = false;
                                messageModel.IsSystemMessage = true;
                                messageModel.IsSorryNoOneJoinVisible = true;
                                messageModel.IsLastOneMessageVisible = false;
                                CommonUtils.IsNoOneJoinVisible = false;
                            }
                            //For Own side messaging
                            else if (item.UserId == CommonUtils.UserDetails.UserId)
                            {
                                // Entries whose UserId equals the logged-in user's id take the
                                // own-side layouts. With MessagesList empty there is no previous
                                // entry to compare with, so none of the own-side flags or reaction
                                // properties are set and the model keeps its defaults.
                                if (MessagesList.Count != 0)
                                {
                                    // The previous entry is simply the last one appended, which
                                    // may be a banner, a system entry or another user's message.
                                    // The count check means LastOrDefault returns a real element
                                    // here rather than the empty-list default.
                                    var leftMessage = MessagesList.LastOrDefault();
                                    // Senders are matched by display name with string.Equals, an
                                    // ordinal, case-sensitive test, not by user id. Two entries
                                    // with the same CreatedBy text count as one sender. If the
                                    // previous entry's User is null, this call throws and the load
                                    // ends in the catch.
                                    if (leftMessage.User.Equals(messageModel.User))
                                    {
                                        // GetOwnMessageData is passed the previous entry, not the
                                        // new model, and runs before any of the new model's layout
                                        // flags are set.
                                        GetOwnMessageData(leftMessage);


                                        //Show user name after sender of message
                                        messageModel.IsOwnMessageOld = false;
                                        // A same-sender follow-up turns on the SecondOldNew,
                                        // NewTime and New flags and turns off Old, SecondOld and
                                        // the plain own flag. Its reaction chip is written to the
                                        // SecondOldNew reaction properties by the switch below, so
                                        // that layout and that property pair go together.
                                        messageModel.IsOwnMessageSecondOld = false;
                                        messageModel.IsOwnMessageSecondOldNew = true;
                                        messageModel.IsOwnMessageNewTime = true;
                                        messageModel.IsOwnMessageNew = true;
                                        messageModel.IsOwnMessage = false;

                                        // LastMessageReaction is an int compared with
                                        // LastMessageReactionsByUser values cast to int, so a
                                        // number that matches none of them falls to the default
                                        // arm and gets no chip. Only the one reaction type it
                                        // names is drawn. TotalReactionCount then picks the
                                        // single, double or triple image of that type.
                                        switch (item.LastMessageReaction)
                                        {
                                            // None leaves both reaction properties at their
                                            // defaults, so no chip is shown, whatever the count
                                            // says.
                                            case (int)LastMessageReactionsByUser.None:
                                                break;
                                            // For Like, the Own image set is used when
                                            // LastReactionUserId equals the logged-in user's id,
                                            // and the Other set in every other case. Example: the
                                            // current user liked last and TotalReactionCount is 2,
                                            // so the chip shows OwnLeftLikeDoubleReactionText.
                                            case (int)LastMessageReactionsByUser.Like:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // Every inner switch in this method uses the same
                                                    // count mapping. A count of 0 shows nothing, 1 the
                                                    // single image and 2 the double image; every other
                                                    // value falls to default for the triple image. That
                                                    // default also catches negative counts, so -1 shows
                                                    // the triple image just as 3 or 12 do.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            // Each non-zero arm sets the image and the
                                                            // visibility flag together, so within this switch
                                                            // the flag is never turned on without an image
                                                            // having been chosen.
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftLikeReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftLikeDoubleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftLikeTripleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // Someone other than the logged-in user reacted
                                                    // last, so the Other Like images apply. A count of 1
                                                    // gives OtherLeftLikeReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftLikeReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftLikeDoubleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftLikeTripleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                // Each outer case ends in break after its inner
                                                // switch, so one model gets at most one reaction
                                                // type from this switch.
                                                break;
                                            // ThumbDown uses the same two tests as Like: the last
                                            // reactor picks Own or Other, and the count picks
                                            // single, double or triple.
                                            case (int)LastMessageReactionsByUser.ThumbDown:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // Example: the logged-in user gave the last
                                                    // thumb-down and the count is 1, so
                                                    // OwnLeftThumbDownReactionText is shown.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftThumbDownReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftThumbDownDoubleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftThumbDownTripleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // With another user as last reactor and a count of
                                                    // 2, the chip is
                                                    // OtherLeftThumbDownDoubleReactionText. A count of 5
                                                    // would give the triple image.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftThumbDownReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftThumbDownDoubleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftThumbDownTripleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // Heart writes into the same SecondOldNew reaction
                                            // pair. Every image in this own-message branch comes
                                            // from the Left resource set, while the other-user
                                            // branch further down uses the Right set.
                                            case (int)LastMessageReactionsByUser.Heart:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // A count of 4 is not 0, 1 or 2, so it reaches
                                                    // default and gives OwnLeftHeartTripleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftHeartReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftHeartDoubleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftHeartTripleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // Any LastReactionUserId other than the logged-in
                                                    // user's id, including 0, takes the Other heart
                                                    // images here.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftHeartReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftHeartDoubleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftHeartTripleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // QuestionMark uses the same LastReactionUserId test
                                            // and count mapping as the cases above.
                                            case (int)LastMessageReactionsByUser.QuestionMark:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // Example: the logged-in user reacted last with a
                                                    // question mark and there are two reactions in
                                                    // total, so OwnLeftQuestionMarkDoubleReactionText is
                                                    // chosen.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftQuestionMarkReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftQuestionMarkDoubleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftQuestionMarkTripleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // A count of 0 leaves the chip hidden, even though
                                                    // LastMessageReaction names a question mark, because
                                                    // case 0 sets nothing.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftQuestionMarkReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftQuestionMarkDoubleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftQuestionMarkTripleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // CryingFace is the last named reaction type handled,
                                            // and its arms mirror the ones above.
                                            case (int)LastMessageReactionsByUser.CryingFace:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // With the logged-in user as last reactor and a
                                                    // count of 3, default gives
                                                    // OwnLeftCryingFaceTripleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftCryingFaceReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftCryingFaceDoubleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftCryingFaceTripleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // Another user reacted last, so a count of 1 gives
                                                    // OtherLeftCryingFaceReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftCryingFaceReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftCryingFaceDoubleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftCryingFaceTripleReactionText;
                                                            messageModel.IsOwnMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // Reaction numbers outside the named values end here,
                                            // and the model gets no reaction chip.
                                            default:
                                                break;
                                        }


                                    }
                                    else
                                    {

                                        //Hide user name after sender of message
                                        messageModel.IsOwnMessageNewTime = false;
                                        // A change of sender takes this layout instead. The plain
                                        // own flag, its time flag, the Old flag and SecondOldNew
                                        // end up on, while New, NewTime, OldNew and SecondOld are
                                        // off. This applies whenever the previous entry's User
                                        // differs, for example right after another user's message.
                                        messageModel.IsOwnMessageTime = true;
                                        messageModel.IsOwnMessageNew = false;
                                        messageModel.IsOwnMessageOld = false;
                                        messageModel.IsOwnMessage = true;
                                        messageModel.IsOwnMessageOld = true;
                                        messageModel.IsOwnMessageOldNew = false;
                                        messageModel.IsOwnMessageSecondOld = false;
                                        messageModel.IsOwnMessageSecondOldNew = true;

                                        // In this layout the reaction chip goes into
                                        // IsOwnMessageOldReactionImage and IsOwnMessageOldReaction
                                        // rather than the SecondOldNew pair, matching the Old flag
                                        // turned on above.
                                        switch (item.LastMessageReaction)
                                        {
                                            case (int)LastMessageReactionsByUser.None:
                                                break;
                                            case (int)LastMessageReactionsByUser.Like:
                                                // For Like in this branch, Own or Other is decided
                                                // by item.IsLikerByUser instead of by comparing
                                                // LastReactionUserId, which every other reaction
                                                // case in this method uses. The count mapping is
                                                // unchanged.
                                                if (item.IsLikerByUser)
                                                {
                                                    // Example: IsLikerByUser is true and the count is 3,
                                                    // so default gives OwnLeftLikeTripleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftLikeReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftLikeDoubleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftLikeTripleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // IsLikerByUser false with a count of 2 gives
                                                    // OtherLeftLikeDoubleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftLikeReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftLikeDoubleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftLikeTripleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // ThumbDown and the cases after it return to the
                                            // LastReactionUserId test.
                                            case (int)LastMessageReactionsByUser.ThumbDown:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // A count of 1 with the logged-in user as last
                                                    // reactor gives OwnLeftThumbDownReactionText in the
                                                    // Old reaction pair.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftThumbDownReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftThumbDownDoubleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftThumbDownTripleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // With someone else as last reactor, a count of 0
                                                    // shows nothing and a count of 6 shows
                                                    // OtherLeftThumbDownTripleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftThumbDownReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftThumbDownDoubleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftThumbDownTripleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // Heart for an own message after a sender change uses
                                            // the same tests, the Old reaction pair and the Left
                                            // images.
                                            case (int)LastMessageReactionsByUser.Heart:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // Example: two reactions, the latest by the
                                                    // logged-in user, give
                                                    // OwnLeftHeartDoubleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftHeartReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftHeartDoubleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftHeartTripleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // Another user's latest heart with a single reaction
                                                    // gives OtherLeftHeartReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftHeartReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftHeartDoubleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftHeartTripleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // QuestionMark is again keyed on LastReactionUserId.
                                            case (int)LastMessageReactionsByUser.QuestionMark:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // A negative TotalReactionCount is not 0, 1 or 2, so
                                                    // it reaches default and shows
                                                    // OwnLeftQuestionMarkTripleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftQuestionMarkReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftQuestionMarkDoubleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftQuestionMarkTripleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // A count of 2 with another user as last reactor
                                                    // gives OtherLeftQuestionMarkDoubleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftQuestionMarkReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftQuestionMarkDoubleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftQuestionMarkTripleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // CryingFace mirrors the arms above for the Old
                                            // reaction pair.
                                            case (int)LastMessageReactionsByUser.CryingFace:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // Example: the logged-in user reacted last and the
                                                    // count is 1, giving OwnLeftCryingFaceReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftCryingFaceReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftCryingFaceDoubleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OwnLeftCryingFaceTripleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // With another user as last reactor, 3 or more
                                                    // reactions give
                                                    // OtherLeftCryingFaceTripleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftCryingFaceReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftCryingFaceDoubleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOwnMessageOldReactionImage = AppResource.OtherLeftCryingFaceTripleReactionText;
                                                            messageModel.IsOwnMessageOldReaction = true;
                                                            break;
                                                    }
                                                }
                                                break;
                                            // Unknown reaction numbers leave the Old reaction pair
                                            // at its defaults.
                                            default:
                                                break;
                                        }

                                    }
                                }

                            }
                            else
                            {
                                //For other user message

                                if (item.UserId != 0 && MessagesList.Count != 0)
                                {
                                    // Entries from other users land in this branch, and so do
                                    // system entries with UserId 0 that failed the own test, but
                                    // the UserId check above keeps UserId 0 entries out of these
                                    // layouts. A first entry into an empty list also gets no
                                    // other-user flags and keeps the model's defaults.
                                    var leftMessage = MessagesList.LastOrDefault();
                                    // This is the same display-name test as in the own branch: it
                                    // is ordinal and case-sensitive, and a null User on the
                                    // previous entry throws and ends the load in the catch.
                                    if (leftMessage.User.Equals(messageModel.User))
                                    {
                                        // GetOtherMessageData is handed the previous entry before
                                        // the new model's flags are set, in the same way as
                                        // GetOwnMessageData in the own branch.
                                        GetOtherMessageData(leftMessage);

                                        //Show user name after sender of message
                                        messageModel.IsOtherUserMessageOld = false;
                                        // A same-sender follow-up from another user turns on
                                        // SecondOldNew, NewTime and New and turns off Old,
                                        // SecondOld and the plain other-user flag. Its chip goes
                                        // into the OtherUserMessageSecondOldNew reaction pair.
                                        messageModel.IsOtherUserMessageSecondOld = false;
                                        messageModel.IsOtherUserMessageSecondOldNew = true;
                                        messageModel.IsOtherUserMessageNewTime = true;
                                        messageModel.IsOtherUserMessageNew = true;
                                        messageModel.IsOtherUserMessage = false;

                                        // Other users' chips come from the Right resource set.
                                        // Here Like is also decided by LastReactionUserId, unlike
                                        // the IsLikerByUser test in the own branch's sender-change
                                        // layout.
                                        switch (item.LastMessageReaction)
                                        {
                                            case (int)LastMessageReactionsByUser.None:
                                                break;
                                            case (int)LastMessageReactionsByUser.Like:
                                                // Example: the logged-in user liked another user's
                                                // message last and the count is 1, so
                                                // OwnRightLikeReactionText is used.
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightLikeReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightLikeDoubleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightLikeTripleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // Someone else liked last, so a count of 2 gives
                                                    // OtherRightLikeDoubleReactionText and 3 or more
                                                    // gives the triple image.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightLikeReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightLikeDoubleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightLikeTripleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // ThumbDown on another user's follow-up message uses
                                            // the same Own or Other test.
                                            case (int)LastMessageReactionsByUser.ThumbDown:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // With the logged-in user as last reactor, a count
                                                    // of 2 gives OwnRightThumbDownDoubleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightThumbDownReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightThumbDownDoubleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightThumbDownTripleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // Another user's thumb-down with 0 reactions counted
                                                    // sets nothing, so the chip stays hidden.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightThumbDownReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightThumbDownDoubleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightThumbDownTripleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // Heart keeps the same pattern for this layout.
                                            case (int)LastMessageReactionsByUser.Heart:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // Example: a count of 10 with the logged-in user
                                                    // last gives OwnRightHeartTripleReactionText through
                                                    // the default arm.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightHeartReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightHeartDoubleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightHeartTripleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // Another user as last reactor and a count of 1 give
                                                    // OtherRightHeartReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightHeartReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightHeartDoubleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightHeartTripleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // QuestionMark for this layout uses the same tests.
                                            case (int)LastMessageReactionsByUser.QuestionMark:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // The logged-in user reacted last and there are 2
                                                    // reactions in total, so
                                                    // OwnRightQuestionMarkDoubleReactionText is chosen.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightQuestionMarkReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightQuestionMarkDoubleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightQuestionMarkTripleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // Another user reacted last, and 4 reactions reach
                                                    // default and give
                                                    // OtherRightQuestionMarkTripleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightQuestionMarkReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightQuestionMarkDoubleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightQuestionMarkTripleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // CryingFace for this layout uses the same tests.
                                            case (int)LastMessageReactionsByUser.CryingFace:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // One reaction, the logged-in user's, gives
                                                    // OwnRightCryingFaceReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightCryingFaceReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightCryingFaceDoubleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightCryingFaceTripleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // Another user last with 2 reactions gives
                                                    // OtherRightCryingFaceDoubleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightCryingFaceReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightCryingFaceDoubleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightCryingFaceTripleReactionText;
                                                            messageModel.IsOtherUserMessageSecondOldNewReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // Unknown reaction numbers leave the SecondOldNew
                                            // reaction pair unset.
                                            default:
                                                break;
                                        }

                                    }
                                    else
                                    {
                                        //Hide user name after sender of message
                                        messageModel.IsOtherUserMessageNewTime = false;
                                        // After a change of sender, another user's message turns
                                        // on the plain other-user flag, its time flag, Old and
                                        // SecondOldNew, and turns off New, NewTime, OldNew and
                                        // SecondOld. This mirrors the own branch's sender-change
                                        // layout.
                                        messageModel.IsOtherUserMessageTime = true;
                                        messageModel.IsOtherUserMessageNew = false;
                                        messageModel.IsOtherUserMessageOld = false;
                                        messageModel.IsOtherUserMessage = true;
                                        messageModel.IsOtherUserMessageOld = true;
                                        messageModel.IsOtherUserMessageOldNew = false;
                                        messageModel.IsOtherUserMessageSecondOld = false;
                                        messageModel.IsOtherUserMessageSecondOldNew = true;

                                        // The chip for this layout goes into the
                                        // OtherUserMessageOld reaction pair with Right images, and
                                        // every case is keyed on LastReactionUserId.
                                        switch (item.LastMessageReaction)
                                        {
                                            case (int)LastMessageReactionsByUser.None:
                                                break;
                                            case (int)LastMessageReactionsByUser.Like:
                                                // Example: the logged-in user liked last and the
                                                // count is 2, so OwnRightLikeDoubleReactionText
                                                // fills the Old reaction pair.
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightLikeReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightLikeDoubleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightLikeTripleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // Another user liked last with 1 reaction in total,
                                                    // which gives OtherRightLikeReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightLikeReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightLikeDoubleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightLikeTripleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // ThumbDown after a sender change uses the same tests.
                                            case (int)LastMessageReactionsByUser.ThumbDown:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // A count of 3 with the logged-in user last gives
                                                    // OwnRightThumbDownTripleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightThumbDownReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightThumbDownDoubleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightThumbDownTripleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // Another user last and a count of 2 give
                                                    // OtherRightThumbDownDoubleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightThumbDownReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightThumbDownDoubleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightThumbDownTripleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // Heart after a sender change uses the same tests.
                                            case (int)LastMessageReactionsByUser.Heart:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // One reaction, the logged-in user's, gives
                                                    // OwnRightHeartReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightHeartReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightHeartDoubleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightHeartTripleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // Another user last with a count of -2 reaches
                                                    // default and gives
                                                    // OtherRightHeartTripleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightHeartReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightHeartDoubleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightHeartTripleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // QuestionMark after a sender change uses the same
                                            // tests.
                                            case (int)LastMessageReactionsByUser.QuestionMark:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // The logged-in user last with 1 reaction gives
                                                    // OwnRightQuestionMarkReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightQuestionMarkReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightQuestionMarkDoubleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightQuestionMarkTripleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // Another user last with 2 reactions gives
                                                    // OtherRightQuestionMarkDoubleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightQuestionMarkReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightQuestionMarkDoubleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightQuestionMarkTripleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // CryingFace after a sender change uses the same
                                            // tests.
                                            case (int)LastMessageReactionsByUser.CryingFace:
                                                if (item.LastReactionUserId == CommonUtils.UserDetails.UserId)
                                                {
                                                    // The logged-in user last with 5 reactions reaches
                                                    // default and gives
                                                    // OwnRightCryingFaceTripleReactionText.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightCryingFaceReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightCryingFaceDoubleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OwnRightCryingFaceTripleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                else
                                                {
                                                    // Another user last with 0 reactions sets nothing,
                                                    // and the chip stays hidden.
                                                    switch (item.TotalReactionCount)
                                                    {
                                                        case 0:
                                                            break;
                                                        case 1:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightCryingFaceReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        case 2:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightCryingFaceDoubleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                        default:
                                                            messageModel.IsOtherUserMessageOldReactionImage = AppResource.OtherRightCryingFaceTripleReactionText;
                                                            messageModel.IsOtherUserMessageOldReaction = true;
                                                            break;
                                                    }

                                                }
                                                break;
                                            // Unknown reaction numbers leave the
                                            // OtherUserMessageOld reaction pair unset.
                                            default:
                                                break;
                                        }
                                    }
                                }

                            }
                            // The text, time and append step comes after all layout choices. When
                            // RoomCount is above 1, entries whose text contains the
                            // YouTheFirstOneHere resource are dropped and never appended, even
                            // though their flags were worked out. With RoomCount 3 such an entry
                            // vanishes; with RoomCount 1 it is kept.
                            if (CommonUtils.RoomCount > 1)
                            {
                                // Contains is an ordinal, case-sensitive substring test. A null
                                // Message throws here and ends the load in the catch.
                                if (!item.Message.Contains(AppResource.YouTheFirstOneHereWeNotifyYouWhenOthersJoinText))
                                {
                                    // Message is set first; for join/left entries, the rewrite a
                                    // few lines down replaces it.
                                    messageModel.Message = item.Message;
                                    // User is set again from CreatedBy; it already holds this
                                    // value from the top of the loop.
                                    messageModel.User = item.CreatedBy;
                                    // MessageDate keeps the server's CreatedDate as received; only
                                    // MessageTime below is converted to local time.
                                    messageModel.MessageDate = item.CreatedDate;
                                    // InitialLetter is the first character of the display name. A
                                    // null or empty name leaves it at its default.
                                    if (!string.IsNullOrEmpty(messageModel.User))
                                    {
                                        messageModel.InitialLetter = messageModel.User.FirstOrDefault();
                                    }
                                    // MessageTime is worked out in local time. A message from the
                                    // same calendar day as now shows the time in the TText format.
                                    // One from the previous calendar day shows YesterdayText, a
                                    // space and the culture's short time pattern "t". Anything
                                    // older shows the abbreviated day name from "ddd", a space and
                                    // the MMddyyyyHHssText format. The today test compares
                                    // ToLongDateString strings, which match when the local dates
                                    // match. A message from two days ago takes the third form.
                                    messageModel.MessageTime = item.CreatedDate.ToLocalTime().ToLongDateString() == DateTime.UtcNow.ToLocalTime().ToLongDateString() ? item.CreatedDate.ToLocalTime().ToString(AppResource.TText) :
                                item.CreatedDate.ToLocalTime().Date == DateTime.UtcNow.ToLocalTime().AddDays(-1).Date ? AppResource.YesterdayText + " " + item.CreatedDate.ToLocalTime().ToString("t") : item.CreatedDate.ToLocalTime().ToString("ddd") + " " + item.CreatedDate.ToLocalTime().ToString(AppResource.MMddyyyyHHssText);
                                    // Only entries flagged as join/left above are rewritten. Every
                                    // occurrence of the logged-in user's name followed by
                                    // hasWithSpaceText becomes YouText followed by
                                    // haveWithSpaceText, using an ordinal Replace. A message that
                                    // lacks that exact phrase, or names another user, is kept
                                    // unchanged.
                                    if (messageModel.IsJoinLeftMessageVisible == true)
                                    {
                                        messageModel.Message = item.Message.Contains(CommonUtils.UserDetails.UserName + AppResource.hasWithSpaceText) ? item.Message.Replace(CommonUtils.UserDetails.UserName + AppResource.hasWithSpaceText, AppResource.YouText + AppResource.haveWithSpaceText) : item.Message;
                                    }
                                    // Only kept entries are appended, so the next item's
                                    // same-sender test compares with the last kept entry, never
                                    // with a dropped one.
                                    MessagesList.Add(messageModel);
                                }
                            }
                            else
                            {
                                    // With RoomCount 1 or less nothing is filtered out. The
                                    // join/left rewrite works as above, and other entries take the
                                    // server text unchanged.
                                    if (messageModel.IsJoinLeftMessageVisible == true)
                                    {
                                        messageModel.Message = item.Message.Contains(CommonUtils.UserDetails.UserName + AppResource.hasWithSpaceText) ? item.Message.Replace(CommonUtils.UserDetails.UserName + AppResource.hasWithSpaceText, AppResource.YouText + AppResource.haveWithSpaceText) : item.Message;
                                    }
                                    else
                                    {
                                        // Entries not flagged as join/left keep the server text
                                        // exactly as received.
                                        messageModel.Message = item.Message;
                                    }
                                // User and MessageDate are set from the same fields as in the
                                // filtered branch.
                                messageModel.User = item.CreatedBy;
                                messageModel.MessageDate = item.CreatedDate;
                                if (!string.IsNullOrEmpty(messageModel.User))
                                {
                                    // InitialLetter follows the same rule as above: the first
                                    // character of a non-empty name, and the default otherwise.
                                    messageModel.InitialLetter = messageModel.User.FirstOrDefault();
                                }
                                // The time uses the same three-way format as above, except that
                                // the yesterday form uses the TText format instead of "t" and the
                                // older form uses AppResource.dddText instead of the literal
                                // "ddd".
                                messageModel.MessageTime = item.CreatedDate.ToLocalTime().ToLongDateString() == DateTime.UtcNow.ToLocalTime().ToLongDateString() ? item.CreatedDate.ToLocalTime().ToString(AppResource.TText) :
                                item.CreatedDate.ToLocalTime().Date == DateTime.UtcNow.ToLocalTime().AddDays(-1).Date ? AppResource.YesterdayText + " " + item.CreatedDate.ToLocalTime().ToString(AppResource.TText) : item.CreatedDate.ToLocalTime().ToString(AppResource.dddText) + " " + item.CreatedDate.ToLocalTime().ToString(AppResource.MMddyyyyHHssText);
                                // Every history item in this branch is appended, so the list grows
                                // by exactly one entry per item.
                                MessagesList.Add(messageModel);
                            }
                        }
                    }
                    else
                    {
                        // With no history, IsNoOneJoinVisible picks between the first-join banner
                        // and the no-one-joined banner. Either way, MessagesList is replaced by a
                        // new collection holding that single banner, so anything it held before is
                        // gone.
                        if (CommonUtils.IsNoOneJoinVisible == false)
                        {
                            //First Join Response
                            MessageModel firstJoinMessage = new MessageModel();
                            // A new collection instance replaces the old one rather than clearing
                            // it.
                            MessagesList = new ObservableCollection<MessageModel>();
                            // The banner carries only flags, with no user, text or time. The own
                            // and other-user flags are turned off so that only the banner layout
                            // applies.
                            firstJoinMessage.IsFirtJoinMessageVisible = true;
                            firstJoinMessage.IsSystemMessage = true;
                            firstJoinMessage.IsSorryNoOneJoinVisible = false;
                            firstJoinMessage.IsLastOneMessageVisible = false;
                            firstJoinMessage.IsOwnMessage = false;
                            firstJoinMessage.IsOwnMessageNew = false;
                            firstJoinMessage.IsOtherUserMessage = false;
                            MessagesList.Add(firstJoinMessage);
                            // The user id "0" marks this as a system notice. Reloaded history
                            // entries with UserId 0 are the ones that can take the join/left
                            // layout above. ConfigureAwait(true) keeps the prompt setup after
                            // this await on the captured context. If the send throws, the prompt
                            // setup below is skipped, but the banner is already in the list.
                            await ServiceChat.Instance.SendMessageToGroup(CommonUtils.RoomId.ToString(), "0",
                                CommonUtils.UserDetails.UserName+ AppResource.HasJoinedText, "", DateTime.UtcNow, true).ConfigureAwait(true);
                        }
                        else
                        {
                            //No one join Response
                            MessageModel firstJoinMessage = new MessageModel();
                            // The no-one-joined banner replaces the list in the same way, with the
                            // sorry flag on and the first-join flag off.
                            MessagesList = new ObservableCollection<MessageModel>();
                            firstJoinMessage.IsFirtJoinMessageVisible = false;
                            firstJoinMessage.IsSystemMessage = true;
                            firstJoinMessage.IsSorryNoOneJoinVisible = true;
                            firstJoinMessage.IsLastOneMessageVisible = false;
                            firstJoinMessage.IsOwnMessage = false;
                            firstJoinMessage.IsOwnMessageNew = false;
                            firstJoinMessage.IsOtherUserMessage = false;
                            MessagesList.Add(firstJoinMessage);
                            // Resetting the shared flag makes the no-one banner a one-time event:
                            // the next empty-history call that finds it still false takes the
                            // first-join branch and sends a join notice.
                            CommonUtils.IsNoOneJoinVisible = false;
                            // IsTimerStarted is raised alongside; nothing in this method reads it.
                            CommonUtils.IsTimerStarted = true;
                        }
                        
                    }
                    // The prompt header goes on whatever entry is first, if there is one, whether
                    // that is a chat message or a banner.
                    MessageModel promptModel = MessagesList.FirstOrDefault();
                    // With an empty list there is no entry to carry the header, so the method
                    // returns early; the finally block still clears IsBusy.
                    if (promptModel == null)
                        return;
                    // The header is attached to MessagesList's first entry. Because the history
                    // loop only appends, that can be an entry left from an earlier call rather
                    // than one from this response.
                    promptModel.IsPromptVisible = true;
                    // A null PromptEpisodeName makes the Length checks on the next line throw,
                    // which ends the load in the catch with the header only partly set.
                    promptModel.PromptEpisodeName = PromptEpisodeName;
                    // The text is built as SeasonText, the season value, a space, Episodetext and
                    // the episode value, with no other separator. Season 2, episode 5 yields
                    // SeasonText + "2 " + Episodetext + "5".
                    promptModel.SeasonEpisodeText = AppResource.SeasonText + CommonUtils.SwipedPromptDeatils.Season + " " + AppResource.Episodetext + CommonUtils.SwipedPromptDeatils.Episode;
                    // Font size steps down as the name gets longer: up to 15 characters gives 24,
                    // 16 to 20 gives 22, 21 to 25 gives 20, 26 to 30 gives 18, and over 30 gives
                    // 16. An 18-character name gets 22, and a 40-character name gets 16.
                    promptModel.PromptEpisodeFontSize = promptModel.PromptEpisodeName.Length <= 15 ? 24 : promptModel.PromptEpisodeName.Length > 15 && promptModel.PromptEpisodeName.Length <= 20 ? 22 : (promptModel.PromptEpisodeName.Length > 20 && promptModel.PromptEpisodeName.Length <= 25) ? 20 : (promptModel.PromptEpisodeName.Length > 25 && promptModel.PromptEpisodeName.Length <= 30) ? 18 : 16;
                    // String == does not throw on null, so the two tests can sit in either order.
                    // When the name is null or equals BravenoText, the app image is shown instead
                    // of a user name.
                    if (CommonUtils.SwipedPromptDeatils.UserName == AppResource.BravenoText || CommonUtils.SwipedPromptDeatils.UserName == null)
                    {
                        // The app image replaces the user-name text. In both branches the two
                        // visibility flags are set opposite to each other.
                        promptModel.IsBravenoImageVisible = true;
                        promptModel.IsUserNameTextVisible = false;
                    }
                    else
                    {
                        // In this branch the prompt's user name is shown as text, and the app
                        // image is hidden.
                        promptModel.UserNameText = CommonUtils.SwipedPromptDeatils.UserName;
                        // InitialName is the first character of the prompt's user name as a
                        // string. An empty name gives the default char rather than throwing.
                        promptModel.InitialName = CommonUtils.SwipedPromptDeatils.UserName.FirstOrDefault().ToString();
                        promptModel.IsBravenoImageVisible = false;
                        promptModel.IsUserNameTextVisible = true;
                    }
                    // PromptType is copied from this view model's PromptImage onto the header
                    // entry.
                    promptModel.PromptType = PromptImage;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged under the method name and swallowed, so the returned
                // task completes normally and the caller cannot tell the load failed.
                LogManager.Savelog("GetMessageDetails", ex);
            }
            finally
            {
                // This runs on every exit: success, a non-200 status, the early return for an
                // empty list, or an exception.
                IsBusy = false;
            }
        }
        #endregion
    }
}

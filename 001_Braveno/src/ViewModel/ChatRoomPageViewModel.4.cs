/*
 * Sets layout flags and picks a reaction image resource on a MessageModel so a chat bubble can
 * show its latest reaction. GetOwnMessageData writes the IsOwnMessage properties using resources
 * whose names contain "Left", and GetOtherMessageData writes the matching IsOtherUserMessage
 * properties using resources containing "Right". Each method first resets six layout booleans to a
 * fixed pattern. It then switches on LastMessageReaction, compares LastReactionUserId with
 * CommonUtils.UserDetails.UserId to choose an "Own" or "Other" resource, and switches on
 * TotalReactionCount to choose a single, Double or Triple variant. Neither method clears the
 * reaction image or reaction flag, and exceptions inside either are logged under the method's name
 * instead of reaching the caller.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Braveno.AppLog;
using Braveno.Models;
using Braveno.Utility;
using Braveno.Helper;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    public partial class ChatRoomPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Gets the own message reaction type.
        /// </summary>
        public void GetOwnMessageData(MessageModel data)
        {
            // The flag reset also sits inside the try block. If data is null, the first assignment
            // throws and nothing changes. If CommonUtils.UserDetails is null, the throw comes only
            // at the id comparison, after the six flags below are already set, so the model is
            // left partly updated when the catch logs it.
            try
            {
                // These six assignments run on every call, before and regardless of any reaction.
                // The own-message layout therefore always ends with Time, NewTime and Old false,
                // OldNew and SecondOld true, and SecondOldNew false.
                data.IsOwnMessageTime = false;
                data.IsOwnMessageNewTime = false;
                data.IsOwnMessageOld = false;
                data.IsOwnMessageOldNew = true;
                // The reaction properties written below share the SecondOld prefix with the flag
                // switched on here. SecondOldNew stays off whatever reaction is found.
                data.IsOwnMessageSecondOld = true;
                data.IsOwnMessageSecondOldNew = false;

                // LastMessageReaction is an int compared against ReactionTypes values cast to int,
                // and only five values are handled. Any other number, including one with no enum
                // member, matches no case. The method then ends after the flag reset without
                // touching the reaction image or its visibility flag.
                switch (data.LastMessageReaction)
                {
                    // Every reaction case repeats one shape. The last reacting user chooses
                    // between the Own and Other resource family, and the total count chooses
                    // between the single, Double and Triple image.
                    case (int)ReactionTypes.OkIcon: //like
                        // Only the last reacting user is compared, not every reactor. With three
                        // reactions where the current user reacted last,
                        // OwnLeftLikeTripleReactionText is chosen even though the other two
                        // reactions came from other users.
                        if (data.LastReactionUserId == CommonUtils.UserDetails.UserId)
                        {
                            // This count mapping holds for every count switch in the file. A count
                            // of 1 gives the single resource and 2 gives the Double resource.
                            // Every other nonzero value, such as 3, 7 or a negative number, falls
                            // to default and gives the Triple resource.
                            switch (data.TotalReactionCount)
                            {
                                // A zero count assigns nothing. IsOwnMessageSecondOldReaction and
                                // its image keep whatever values an earlier call or the model
                                // itself held; they are not reset to false here.
                                case 0:
                                    break;
                                case 1:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftLikeReactionText;
                                    // In every nonzero case the image and the visibility flag are
                                    // set together. The flag is therefore never raised in a call
                                    // without an image also being chosen in that same call.
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                case 2:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftLikeDoubleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                // Negative counts land here as well, since only 0, 1 and 2 have
                                // their own cases; a count of -1 shows the Triple image.
                                default: // note more than 2 reactions.
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftLikeTripleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                            }
                        }
                        else
                        {
                            // Reached when the last reactor's id differs from the current user's
                            // id. The Other resources are then used with the same count mapping as
                            // the branch above.
                            switch (data.TotalReactionCount)
                            {
                                // As in the Own branch, zero leaves the earlier image and flag in
                                // place.
                                case 0:
                                    break;
                                case 1:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftLikeReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                case 2:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftLikeDoubleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                default: // note more than 2 reactions.
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftLikeTripleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                            }
                        }
                        // Each reaction case ends with break. C# does not allow a non-empty case
                        // to fall through into the next, so removing the break stops compilation
                        // rather than chaining cases.
                        break;
                    // Thumb-down handling mirrors the like case and only swaps in the ThumbDown
                    // resource names. A change to the count rules must be repeated in all five
                    // cases here and in the five in GetOtherMessageData.
                    case (int)ReactionTypes.ThumbDownIcon: //thumbdown
                        // This is the same last-reactor test as in the like case. Equal ids pick
                        // the OwnLeftThumbDown resources, and any other id picks
                        // OtherLeftThumbDown.
                        if (data.LastReactionUserId == CommonUtils.UserDetails.UserId)
                        {
                            switch (data.TotalReactionCount)
                            {
                                case 0:
                                    break;
                                case 1:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftThumbDownReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                case 2:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftThumbDownDoubleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                // For a count of 4 by the current user, this gives
                                // OwnLeftThumbDownTripleReactionText with the flag set true.
                                default: // note more than 2 reactions.
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftThumbDownTripleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                            }
                        }
                        else
                        {
                            // Other-reactor thumb-down branch. Counts 1 and 2 select their own
                            // resources, and larger or negative values select the Triple one.
                            switch (data.TotalReactionCount)
                            {
                                case 0:
                                    break;
                                case 1:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftThumbDownReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                case 2:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftThumbDownDoubleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                default: // note more than 2 reactions.
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftThumbDownTripleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                            }
                        }
                        break;
                    // Heart reactions follow the same pattern. With a count of 2 and another user
                    // as last reactor, the result is OtherLeftHeartDoubleReactionText with
                    // IsOwnMessageSecondOldReaction true.
                    case (int)ReactionTypes.LoveIcon: // heart
                        // Equal ids select the OwnLeftHeart family. The comparison runs each time
                        // this case is reached, so the current user's id is read from CommonUtils
                        // at call time.
                        if (data.LastReactionUserId == CommonUtils.UserDetails.UserId)
                        {
                            switch (data.TotalReactionCount)
                            {
                                case 0:
                                    break;
                                case 1:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftHeartReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                case 2:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftHeartDoubleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                default: // note more than 2 reactions.
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftHeartTripleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                            }
                        }
                        else
                        {
                            // Other-reactor heart branch, with the same zero, one, two and default
                            // handling as every other count switch.
                            switch (data.TotalReactionCount)
                            {
                                case 0:
                                    break;
                                case 1:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftHeartReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                case 2:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftHeartDoubleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                default: // note more than 2 reactions.
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftHeartTripleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                            }
                        }
                        break;
                    // Question-mark reactions use the same structure. For example, when the
                    // current user reacted last and the count is 1,
                    // OwnLeftQuestionMarkReactionText is chosen.
                    case (int)ReactionTypes.QuestionMarkIcon:// questionmark
                        if (data.LastReactionUserId == CommonUtils.UserDetails.UserId)
                        {
                            switch (data.TotalReactionCount)
                            {
                                case 0:
                                    break;
                                case 1:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftQuestionMarkReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                case 2:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftQuestionMarkDoubleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                default: // note more than 2 reactions.
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftQuestionMarkTripleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                            }
                        }
                        else
                        {
                            // Other-reactor question-mark branch; a count of 3 gives
                            // OtherLeftQuestionMarkTripleReactionText.
                            switch (data.TotalReactionCount)
                            {
                                case 0:
                                    break;
                                case 1:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftQuestionMarkReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                case 2:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftQuestionMarkDoubleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                default: // note more than 2 reactions.
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftQuestionMarkTripleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                            }
                        }
                        break;
                    // Crying face is the last handled value. Any reaction number not listed in
                    // these five cases leaves the reaction properties untouched.
                    case (int)ReactionTypes.CryingFaceIcon:// crying
                        if (data.LastReactionUserId == CommonUtils.UserDetails.UserId)
                        {
                            switch (data.TotalReactionCount)
                            {
                                case 0:
                                    break;
                                case 1:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftCryingFaceReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                case 2:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftCryingFaceDoubleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                default: // note more than 2 reactions.
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftCryingFaceTripleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                            }
                        }
                        else
                        {
                            // Other-reactor crying-face branch, choosing among the three
                            // OtherLeftCryingFace resources by count.
                            switch (data.TotalReactionCount)
                            {
                                case 0:
                                    break;
                                case 1:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftCryingFaceReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                case 2:
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftCryingFaceDoubleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                                default: // note more than 2 reactions.
                                    data.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftCryingFaceTripleReactionText;
                                    data.IsOwnMessageSecondOldReaction = true;
                                    break;
                            }
                        }
                        // Nothing runs after the switch. The method returns void and passes its
                        // result back only through the properties it set on data.
                        break;
                }
             }
            catch (Exception ex)
            {
                // The exception is logged under the tag "GetOwnMessageData" and is not rethrown.
                // The caller gets no sign that the update failed, and any assignments made before
                // the throw stay on the model.
                LogManager.Savelog("GetOwnMessageData", ex);
            }
        }

        /// <summary>
        /// Gets the other messaage reaction type.
        /// </summary>
        public void GetOtherMessageData(MessageModel data)
        {
            // This is the same try-and-log wrapper as in GetOwnMessageData. A null data or null
            // user details raises an exception that is logged and not rethrown.
            try
            {
                {
                    // Resets the other-user layout flags to the same pattern as the own-message
                    // reset: the first three false, OldNew and SecondOld true, SecondOldNew false.
                    // The IsOwnMessage flags on the same model are not touched, so calling both
                    // methods on one model leaves both sets configured.
                    data.IsOtherUserMessageTime = false;
                    data.IsOtherUserMessageNewTime = false;
                    data.IsOtherUserMessageOld = false;
                    data.IsOtherUserMessageOldNew = true;
                    data.IsOtherUserMessageSecondOld = true;
                    data.IsOtherUserMessageSecondOldNew = false;

                    // The dispatch matches GetOwnMessageData. An unlisted reaction value skips
                    // every reaction assignment, and only the flag reset above takes effect.
                    switch (data.LastMessageReaction)
                    {
                        // Like reactions here use the Right resource family. With a count of 1 and
                        // the current user as last reactor, the image becomes
                        // OwnRightLikeReactionText.
                        case (int)ReactionTypes.OkIcon: //like
                            // The Own or Other choice depends only on whether the current user
                            // reacted last. What differs from GetOwnMessageData is the use of
                            // Right resources and the IsOtherUserMessage properties.
                            if (data.LastReactionUserId == CommonUtils.UserDetails.UserId)
                            {
                                // Same count mapping as before: 1 gives the single image, 2 the
                                // Double image, and every other nonzero value the Triple image.
                                switch (data.TotalReactionCount)
                                {
                                    // A zero count leaves IsOtherUserMessageSecondOldReaction and
                                    // its image at their previous values.
                                    case 0:
                                        break;
                                    case 1:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightLikeReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    case 2:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightLikeDoubleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    default: // note more than 2 reactions.
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightLikeTripleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                }
                            }
                            else
                            {
                                // Reached when someone other than the current user reacted last,
                                // so the OtherRight resources are used.
                                switch (data.TotalReactionCount)
                                {
                                    case 0:
                                        break;
                                    case 1:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightLikeReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    case 2:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightLikeDoubleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    default: // note more than 2 reactions.
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightLikeTripleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                }
                            }
                            break;
                        // Thumb-down on another user's message; the Own and Other branches differ
                        // only in the resource names they assign.
                        case (int)ReactionTypes.ThumbDownIcon: //thumbdown
                            if (data.LastReactionUserId == CommonUtils.UserDetails.UserId)
                            {
                                switch (data.TotalReactionCount)
                                {
                                    case 0:
                                        break;
                                    case 1:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightThumbDownReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    case 2:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightThumbDownDoubleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    // Counts above 2, and negative counts, land here and give
                                    // OwnRightThumbDownTripleReactionText.
                                    default: // note more than 2 reactions.
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightThumbDownTripleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                }
                            }
                            else
                            {
                                switch (data.TotalReactionCount)
                                {
                                    case 0:
                                        break;
                                    case 1:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightThumbDownReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    case 2:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightThumbDownDoubleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    default: // note more than 2 reactions.
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightThumbDownTripleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                }
                            }
                            break;
                        // Heart reactions, with the same branching. If another user reacted last
                        // and the count is 5, OtherRightHeartTripleReactionText is assigned.
                        case (int)ReactionTypes.LoveIcon: // heart
                            if (data.LastReactionUserId == CommonUtils.UserDetails.UserId)
                            {
                                switch (data.TotalReactionCount)
                                {
                                    case 0:
                                        break;
                                    case 1:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightHeartReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    case 2:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightHeartDoubleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    default: // note more than 2 reactions.
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightHeartTripleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                }
                            }
                            else
                            {
                                switch (data.TotalReactionCount)
                                {
                                    case 0:
                                        break;
                                    case 1:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightHeartReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    case 2:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightHeartDoubleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    default: // note more than 2 reactions.
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightHeartTripleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                }
                            }
                            break;
                        // Question-mark reactions; the current user reacting last with a count of
                        // 2 gives OwnRightQuestionMarkDoubleReactionText.
                        case (int)ReactionTypes.QuestionMarkIcon:// questionmark
                            if (data.LastReactionUserId == CommonUtils.UserDetails.UserId)
                            {
                                switch (data.TotalReactionCount)
                                {
                                    case 0:
                                        break;
                                    case 1:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightQuestionMarkReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    case 2:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightQuestionMarkDoubleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    default: // note more than 2 reactions.
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightQuestionMarkTripleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                }
                            }
                            else
                            {
                                switch (data.TotalReactionCount)
                                {
                                    case 0:
                                        break;
                                    case 1:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightQuestionMarkReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    case 2:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightQuestionMarkDoubleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    default: // note more than 2 reactions.
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightQuestionMarkTripleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                }
                            }
                            break;
                        // Crying face is the final handled reaction. Any other value falls out of
                        // the switch with the reaction image unchanged.
                        case (int)ReactionTypes.CryingFaceIcon:// crying
                            if (data.LastReactionUserId == CommonUtils.UserDetails.UserId)
                            {
                                switch (data.TotalReactionCount)
                                {
                                    case 0:
                                        break;
                                    case 1:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightCryingFaceReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    case 2:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightCryingFaceDoubleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    default: // note more than 2 reactions.
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightCryingFaceTripleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                }
                            }
                            else
                            {
                                switch (data.TotalReactionCount)
                                {
                                    case 0:
                                        break;
                                    case 1:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightCryingFaceReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    case 2:
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightCryingFaceDoubleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                    default: // note more than 2 reactions.
                                        data.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightCryingFaceTripleReactionText;
                                        data.IsOtherUserMessageSecondOldReaction = true;
                                        break;
                                }
                            }
                            // After this break the method simply returns, and its effects are only
                            // the properties set on data.
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged under "GetOtherMessageData", which separates these failures from the
                // own-message method in the log. The exception is swallowed, and assignments made
                // before it remain on the model.
                LogManager.Savelog("GetOtherMessageData", ex);
            }
        }
    }
}

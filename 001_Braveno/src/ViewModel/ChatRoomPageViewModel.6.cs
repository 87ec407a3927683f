/*
 * Updates how one chat message shows its reactions when a reaction event arrives. The message is
 * found by id in MessagesList, and its reaction flags, reaction image text and the signed-in
 * user's own reaction value are rewritten in place. The reaction kind picks a case. Inside each
 * kind, comparing the last reacting user with CommonUtils.UserDetails.UserId picks the Own or
 * Other resource set, and the total count picks a single, double or triple image. A None reaction
 * hides every reaction slot instead. After the switch, the shared CommonUtils.IsRemoveReaction
 * flag, when set elsewhere, zeroes the user's reaction value and is cleared, so it affects one
 * call only.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using Braveno.Helper;
using Braveno.Models;
using Braveno.Utility;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Braveno.ViewModel
{
    public partial class ChatRoomPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Takes the id of the user who reacted last, the total number of reactions on the message,
        /// the target message id, and the reaction kind as an int that matches a
        /// LastMessageReactionsByUser member. It returns nothing and changes the matched
        /// MessagesList item in place, so callers see the result only through that item's
        /// properties and through IsRemoveReaction being cleared.
        /// </summary>
        private void AddReactionToMessage(int lastUserId, int totalCounter, int messageId, int lastReaction)
        {
            // Takes the first item whose MessageId matches. If two items ever shared an id, only
            // the earlier one in list order would be updated and the later one would keep its old
            // reaction state.
            var selectedMessage = (MessagesList.Where(x => x.MessageId == messageId)).FirstOrDefault();
            // When no message matches, the method returns before changing anything. The
            // IsRemoveReaction step at the end is skipped too, so a flag that is set stays set and
            // takes effect on the next call that does find its message.
            if (selectedMessage == null)
                return;
            // Stored before the switch, so the item records the kind even when the value matches
            // no case. For example, a number outside the enum sets only this property and then
            // reaches the IsRemoveReaction step.
            selectedMessage.LastMessageReaction = lastReaction;
            // Each case compares against a LastMessageReactionsByUser member cast to int. A value
            // with no case leaves every flag, image and UserLike untouched, apart from the
            // possible reset at the end.
            switch (lastReaction)
            {
                // None turns off all eight Reaction flags: the own and other-user forms of old,
                // old-new, second-old and second-old-new. The reaction slot is hidden whatever
                // layout the message has. The image text properties are not cleared and keep their
                // last values.
                case (int)LastMessageReactionsByUser.None:
                    selectedMessage.IsOtherUserMessageOldNewReaction = false;
                    selectedMessage.IsOtherUserMessageOldReaction = false;
                    selectedMessage.IsOtherUserMessageSecondOldNewReaction = false;
                    selectedMessage.IsOtherUserMessageSecondOldReaction = false;
                    selectedMessage.IsOwnMessageOldNewReaction = false;
                    selectedMessage.IsOwnMessageOldReaction = false;
                    selectedMessage.IsOwnMessageSecondOldNewReaction = false;
                    selectedMessage.IsOwnMessageSecondOldReaction = false;
                    // For None, UserLike is written for any reacting user. In the other kinds,
                    // only the branch where the signed-in user reacted last writes UserLike.
                    selectedMessage.UserLike = lastReaction;
                    break;
                // Like and the four kinds after it share one shape. Each layout flag is copied
                // into its matching Reaction flag, and then image text is picked from the count
                // and from who reacted. Only the resource names change from kind to kind.
                case (int)LastMessageReactionsByUser.Like:
                    // True when the signed-in user is the one who reacted last. This branch uses
                    // the Own resources and records the reaction as the user's own. Any other user
                    // id goes to the else branch.
                    if (lastUserId == CommonUtils.UserDetails.UserId)
                    {
                        // Each Reaction flag takes its value from the message's layout flag, so
                        // the reaction only appears in the slot the message uses. For example, if
                        // IsOwnMessageSecondOld is true and every other layout flag is false, only
                        // IsOwnMessageSecondOldReaction ends up true.
                        selectedMessage.IsOtherUserMessageOldNewReaction = selectedMessage.IsOtherUserMessageOldNew;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessageOld;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessage;
                        selectedMessage.IsOtherUserMessageSecondOldNewReaction = selectedMessage.IsOtherUserMessageSecondOldNew;
                        selectedMessage.IsOtherUserMessageSecondOldReaction = selectedMessage.IsOtherUserMessageSecondOld;
                        selectedMessage.IsOwnMessageOldNewReaction = selectedMessage.IsOwnMessageOldNew;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessageOld;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessage;
                        selectedMessage.IsOwnMessageSecondOldNewReaction = selectedMessage.IsOwnMessageSecondOldNew;
                        selectedMessage.IsOwnMessageSecondOldReaction = selectedMessage.IsOwnMessageSecondOld;
                        // Marks the message as reacted to by the signed-in user. This branch sets
                        // it true for every kind, and nothing in this method ever sets it back to
                        // false, not even the None case.
                        selectedMessage.IsLikerByUser = true;
                        // UserLike holds the signed-in user's reaction kind, here the Like value.
                        // The IsRemoveReaction step after the switch can still overwrite it with 0
                        // on this same call.
                        selectedMessage.UserLike = lastReaction;
                        // The count chooses how many icons the image text shows: 0 keeps the
                        // previous images, 1 gives Single, 2 gives Double, and any other value
                        // gives Triple.
                        switch (totalCounter)
                        {
                            // With a zero count no image text changes. The Reaction flags above
                            // are still refreshed, so whatever image was set before stays on the
                            // message.
                            case 0:
                                break;
                            // Left resources go to the three own-message image slots and Right
                            // resources to the three other-user slots. All six are written
                            // together, so the text is current in whichever slot the flags above
                            // turned on.
                            case 1:
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftLikeReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftLikeReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftLikeReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightLikeReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightLikeReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightLikeReactionText;
                                break;
                            // Exactly two reactions selects the Double resources for both the Left
                            // and Right slots.
                            case 2:
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftLikeDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftLikeDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftLikeDoubleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightLikeDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightLikeDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightLikeDoubleReactionText;
                                break;
                            // The default case covers every count other than 0, 1 and 2, so a
                            // count of 7 and a count of -1 both show the Triple image.
                            default:
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftLikeTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftLikeTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftLikeTripleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightLikeTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightLikeTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightLikeTripleReactionText;
                                break;
                        }

                    }
                    else
                    {
                        // Another user reacted last. The flags are copied the same way, but
                        // UserLike and IsLikerByUser are not touched, so the signed-in user's
                        // earlier reaction is kept when someone else reacts after them.
                        selectedMessage.IsOtherUserMessageOldNewReaction = selectedMessage.IsOtherUserMessageOldNew;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessageOld;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessage;
                        selectedMessage.IsOtherUserMessageSecondOldNewReaction = selectedMessage.IsOtherUserMessageSecondOldNew;
                        selectedMessage.IsOtherUserMessageSecondOldReaction = selectedMessage.IsOtherUserMessageSecondOld;
                        selectedMessage.IsOwnMessageOldNewReaction = selectedMessage.IsOwnMessageOldNew;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessageOld;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessage;
                        selectedMessage.IsOwnMessageSecondOldNewReaction = selectedMessage.IsOwnMessageSecondOldNew;
                        selectedMessage.IsOwnMessageSecondOldReaction = selectedMessage.IsOwnMessageSecondOld;
                        // Same count rule as above, but with the Other resources. For example,
                        // another user's like with a count of 2 writes
                        // OtherLeftLikeDoubleReactionText to the own-message slots and
                        // OtherRightLikeDoubleReactionText to the other-user slots.
                        switch (totalCounter)
                        {
                            // No image text changes when the count is zero, just as in the
                            // signed-in user's branch.
                            case 0:
                                break;
                            // A single other-user like: the Left text goes to the own-message
                            // slots and the Right text to the other-user slots.
                            case 1:
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftLikeReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftLikeReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftLikeReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightLikeReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightLikeReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightLikeReactionText;
                                break;
                            // Two reactions from the other-user side select the Double resources.
                            case 2:
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftLikeDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftLikeDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftLikeDoubleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightLikeDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightLikeDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightLikeDoubleReactionText;
                                break;
                            // Counts of 3 or more, and negative counts, all show the Triple image
                            // here.
                            default:
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftLikeTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftLikeTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftLikeTripleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightLikeTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightLikeTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightLikeTripleReactionText;
                                break;
                        }

                    }
                    break;
                // ThumbDown follows the Like layout. When the signed-in user reacted last, it also
                // sets IsLikerByUser and stores the ThumbDown value in UserLike.
                case (int)LastMessageReactionsByUser.ThumbDown:
                    // The same check of the reacting user against the signed-in user's id picks
                    // the Own or Other resources for this kind.
                    if (lastUserId == CommonUtils.UserDetails.UserId)
                    {
                        // This branch rewrites the Reaction flags from the layout flags before
                        // picking images, so the slot that is shown follows the message's layout.
                        selectedMessage.IsOtherUserMessageOldNewReaction = selectedMessage.IsOtherUserMessageOldNew;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessageOld;
                        selectedMessage.IsOtherUserMessageSecondOldNewReaction = selectedMessage.IsOtherUserMessageSecondOldNew;
                        selectedMessage.IsOtherUserMessageSecondOldReaction = selectedMessage.IsOtherUserMessageSecondOld;
                        selectedMessage.IsOwnMessageOldNewReaction = selectedMessage.IsOwnMessageOldNew;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessageOld;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessage;
                        selectedMessage.IsOwnMessageSecondOldNewReaction = selectedMessage.IsOwnMessageSecondOldNew;
                        selectedMessage.IsOwnMessageSecondOldReaction = selectedMessage.IsOwnMessageSecondOld;
                        // IsLikerByUser is set to true for a thumb-down as well, so this flag
                        // means the signed-in user reacted in any way, not only with a like.
                        selectedMessage.IsLikerByUser = true;
                        // Stores the ThumbDown value as the signed-in user's own reaction,
                        // replacing any earlier kind such as Like.
                        selectedMessage.UserLike = lastReaction;
                        // Worked case: the signed-in user gives a thumb-down with a count of 1.
                        // The own slots get OwnLeftThumbDownReactionText and the other-user slots
                        // get OwnRightThumbDownReactionText.
                        switch (totalCounter)
                        {
                            // A zero count keeps the earlier image text, so an image from a
                            // previous kind can stay visible.
                            case 0:
                                break;
                            // One reaction selects the single thumb-down text for all six written
                            // slots.
                            case 1:
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftThumbDownReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftThumbDownReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftThumbDownReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightThumbDownReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightThumbDownReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightThumbDownReactionText;
                                break;
                            // Two reactions select the Double thumb-down resources.
                            case 2:
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftThumbDownDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftThumbDownDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftThumbDownDoubleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightThumbDownDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightThumbDownDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightThumbDownDoubleReactionText;
                                break;
                            // The default case catches every count above 2 and every negative
                            // count.
                            default:
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftThumbDownTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftThumbDownTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftThumbDownTripleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightThumbDownTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightThumbDownTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightThumbDownTripleReactionText;
                                break;
                        }

                    }
                    else
                    {
                        // Another user gave a thumb-down. The flags are rewritten, but the
                        // signed-in user's UserLike and IsLikerByUser stay as they were.
                        selectedMessage.IsOtherUserMessageOldNewReaction = selectedMessage.IsOtherUserMessageOldNew;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessageOld;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessage;
                        selectedMessage.IsOtherUserMessageSecondOldNewReaction = selectedMessage.IsOtherUserMessageSecondOldNew;
                        selectedMessage.IsOtherUserMessageSecondOldReaction = selectedMessage.IsOtherUserMessageSecondOld;
                        selectedMessage.IsOwnMessageOldNewReaction = selectedMessage.IsOwnMessageOldNew;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessageOld;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessage;
                        selectedMessage.IsOwnMessageSecondOldNewReaction = selectedMessage.IsOwnMessageSecondOldNew;
                        selectedMessage.IsOwnMessageSecondOldReaction = selectedMessage.IsOwnMessageSecondOld;
                        // For example, another user's thumb-down with a count of 3 reaches the
                        // default case and writes the Other Triple thumb-down resources.
                        switch (totalCounter)
                        {
                            // With a zero count the image text is left as it was.
                            case 0:
                                break;
                            // The Other single thumb-down text goes to the Left and Right slots.
                            case 1:
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftThumbDownReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftThumbDownReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftThumbDownReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightThumbDownReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightThumbDownReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightThumbDownReactionText;
                                break;
                            // Two reactions select the Other Double thumb-down text.
                            case 2:
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftThumbDownDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftThumbDownDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftThumbDownDoubleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightThumbDownDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightThumbDownDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightThumbDownDoubleReactionText;
                                break;
                            // Counts of 3 or more, or below 0, select the Other Triple thumb-down
                            // text.
                            default:
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftThumbDownTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftThumbDownTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftThumbDownTripleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightThumbDownTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightThumbDownTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightThumbDownTripleReactionText;
                                break;
                        }
                    }

                    break;
                // Heart uses the same rules: the layout flags are mirrored, the reacting user
                // picks the Own or Other resources, and the count picks Single, Double or Triple.
                case (int)LastMessageReactionsByUser.Heart:
                    // When the signed-in user reacted last, the Own heart resources are used and
                    // the reaction is recorded on the message.
                    if (lastUserId == CommonUtils.UserDetails.UserId)
                    {
                        // The Reaction flags are refreshed even when the count is zero, so showing
                        // or hiding the slot never depends on the count.
                        selectedMessage.IsOtherUserMessageOldNewReaction = selectedMessage.IsOtherUserMessageOldNew;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessageOld;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessage;
                        selectedMessage.IsOtherUserMessageSecondOldNewReaction = selectedMessage.IsOtherUserMessageSecondOldNew;
                        selectedMessage.IsOtherUserMessageSecondOldReaction = selectedMessage.IsOtherUserMessageSecondOld;
                        selectedMessage.IsOwnMessageOldNewReaction = selectedMessage.IsOwnMessageOldNew;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessageOld;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessage;
                        selectedMessage.IsOwnMessageSecondOldNewReaction = selectedMessage.IsOwnMessageSecondOldNew;
                        selectedMessage.IsOwnMessageSecondOldReaction = selectedMessage.IsOwnMessageSecondOld;
                        // Marks the message as reacted to by the signed-in user. It stays true
                        // even if a later call brings a None reaction.
                        selectedMessage.IsLikerByUser = true;
                        // UserLike now holds the Heart value, unless the IsRemoveReaction step
                        // below resets it to 0.
                        selectedMessage.UserLike = lastReaction;
                        // Worked case: the signed-in user adds a heart with a count of 2. The
                        // Double resources OwnLeftHeartDoubleReactionText and
                        // OwnRightHeartDoubleReactionText are written.
                        switch (totalCounter)
                        {
                            // A zero count leaves the previous heart or other image text in place.
                            case 0:
                                break;
                            case 1:
                                // One reaction writes the single heart text to the own-message
                                // Left slots and the other-user Right slots.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftHeartReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftHeartReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftHeartReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightHeartReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightHeartReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightHeartReactionText;
                                break;
                            case 2:
                                // Two reactions select the Double heart text.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftHeartDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftHeartDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftHeartDoubleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightHeartDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightHeartDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightHeartDoubleReactionText;
                                break;
                            default:
                                // Any count other than 0, 1 or 2 selects the Triple heart text.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftHeartTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftHeartTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftHeartTripleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightHeartTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightHeartTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightHeartTripleReactionText;
                                break;
                        }

                    }
                    else
                    {
                        // Another user added a heart. Only the flags and images change, and the
                        // signed-in user's recorded reaction is left alone.
                        selectedMessage.IsOtherUserMessageOldNewReaction = selectedMessage.IsOtherUserMessageOldNew;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessageOld;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessage;
                        selectedMessage.IsOtherUserMessageSecondOldNewReaction = selectedMessage.IsOtherUserMessageSecondOldNew;
                        selectedMessage.IsOtherUserMessageSecondOldReaction = selectedMessage.IsOtherUserMessageSecondOld;
                        selectedMessage.IsOwnMessageOldNewReaction = selectedMessage.IsOwnMessageOldNew;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessageOld;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessage;
                        selectedMessage.IsOwnMessageSecondOldNewReaction = selectedMessage.IsOwnMessageSecondOldNew;
                        selectedMessage.IsOwnMessageSecondOldReaction = selectedMessage.IsOwnMessageSecondOld;
                        // For example, another user's heart with a count of 1 writes
                        // OtherLeftHeartReactionText and OtherRightHeartReactionText.
                        switch (totalCounter)
                        {
                            case 0:
                                break;
                            case 1:
                                // The single Other heart text is split between the Left and Right
                                // slots.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftHeartReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftHeartReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftHeartReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightHeartReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightHeartReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightHeartReactionText;
                                break;
                            case 2:
                                // Two reactions select the Other Double heart text.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftHeartDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftHeartDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftHeartDoubleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightHeartDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightHeartDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightHeartDoubleReactionText;
                                break;
                            default:
                                // Counts of 3 or more, and negative counts, select the Other
                                // Triple heart text.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftHeartTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftHeartTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftHeartTripleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightHeartTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightHeartTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightHeartTripleReactionText;
                                break;
                        }
                    }
                    break;
                // QuestionMark follows the same pattern: mirror the flags, choose the Own or Other
                // resources by reacting user, then choose the image by count.
                case (int)LastMessageReactionsByUser.QuestionMark:
                    // Only when the reacting user's id equals the signed-in user's id do UserLike
                    // and IsLikerByUser change for this kind.
                    if (lastUserId == CommonUtils.UserDetails.UserId)
                    {
                        // Copying every layout flag means a message that moves to a different
                        // layout slot on a later call has its reaction flags follow it.
                        selectedMessage.IsOtherUserMessageOldNewReaction = selectedMessage.IsOtherUserMessageOldNew;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessageOld;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessage;
                        selectedMessage.IsOtherUserMessageSecondOldNewReaction = selectedMessage.IsOtherUserMessageSecondOldNew;
                        selectedMessage.IsOtherUserMessageSecondOldReaction = selectedMessage.IsOtherUserMessageSecondOld;
                        selectedMessage.IsOwnMessageOldNewReaction = selectedMessage.IsOwnMessageOldNew;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessageOld;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessage;
                        selectedMessage.IsOwnMessageSecondOldNewReaction = selectedMessage.IsOwnMessageSecondOldNew;
                        selectedMessage.IsOwnMessageSecondOldReaction = selectedMessage.IsOwnMessageSecondOld;
                        // Sets IsLikerByUser to true for a question-mark reaction from the
                        // signed-in user.
                        selectedMessage.IsLikerByUser = true;
                        // Records the QuestionMark value as the signed-in user's reaction on this
                        // message.
                        selectedMessage.UserLike = lastReaction;
                        // Worked case: a count of 5 is not 0, 1 or 2, so the default case writes
                        // OwnLeftQuestionMarkTripleReactionText and
                        // OwnRightQuestionMarkTripleReactionText.
                        switch (totalCounter)
                        {
                            case 0:
                                break;
                            case 1:
                                // One reaction selects the single Own question-mark text.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftQuestionMarkReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftQuestionMarkReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftQuestionMarkReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightQuestionMarkReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightQuestionMarkReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightQuestionMarkReactionText;
                                break;
                            case 2:
                                // Two reactions select the Double Own question-mark text.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftQuestionMarkDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftQuestionMarkDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftQuestionMarkDoubleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightQuestionMarkDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightQuestionMarkDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightQuestionMarkDoubleReactionText;
                                break;
                            default:
                                // The default case covers all remaining counts, including negative
                                // ones.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftQuestionMarkTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftQuestionMarkTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftQuestionMarkTripleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightQuestionMarkTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightQuestionMarkTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightQuestionMarkTripleReactionText;
                                break;
                        }

                    }
                    else
                    {
                        // Another user's question mark: the flags are refreshed and the signed-in
                        // user's UserLike is kept.
                        selectedMessage.IsOtherUserMessageOldNewReaction = selectedMessage.IsOtherUserMessageOldNew;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessageOld;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessage;
                        selectedMessage.IsOtherUserMessageSecondOldNewReaction = selectedMessage.IsOtherUserMessageSecondOldNew;
                        selectedMessage.IsOtherUserMessageSecondOldReaction = selectedMessage.IsOtherUserMessageSecondOld;
                        selectedMessage.IsOwnMessageOldNewReaction = selectedMessage.IsOwnMessageOldNew;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessageOld;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessage;
                        selectedMessage.IsOwnMessageSecondOldNewReaction = selectedMessage.IsOwnMessageSecondOldNew;
                        selectedMessage.IsOwnMessageSecondOldReaction = selectedMessage.IsOwnMessageSecondOld;
                        // The Other question-mark resources are picked by the same count rule. A
                        // count of 0 keeps the existing text.
                        switch (totalCounter)
                        {
                            case 0:
                                break;
                            case 1:
                                // One reaction selects the single Other question-mark text.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftQuestionMarkReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftQuestionMarkReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftQuestionMarkReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightQuestionMarkReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightQuestionMarkReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightQuestionMarkReactionText;
                                break;
                            case 2:
                                // Two reactions select the Double Other question-mark text.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftQuestionMarkDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftQuestionMarkDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftQuestionMarkDoubleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightQuestionMarkDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightQuestionMarkDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightQuestionMarkDoubleReactionText;
                                break;
                            default:
                                // Three or more reactions, or a negative count, select the Triple
                                // Other question-mark text.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftQuestionMarkTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftQuestionMarkTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftQuestionMarkTripleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightQuestionMarkTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightQuestionMarkTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightQuestionMarkTripleReactionText;
                                break;
                        }
                    }

                    break;
                // CryingFace is the last kind handled. Any value that matches no case leaves every
                // flag and image unchanged.
                case (int)LastMessageReactionsByUser.CryingFace:
                    // The signed-in user's crying-face reaction uses the Own resources and updates
                    // UserLike and IsLikerByUser.
                    if (lastUserId == CommonUtils.UserDetails.UserId)
                    {
                        // The flags mirror the layout so that only the slot matching the message's
                        // current layout is turned on.
                        selectedMessage.IsOtherUserMessageOldNewReaction = selectedMessage.IsOtherUserMessageOldNew;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessageOld;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessage;
                        selectedMessage.IsOtherUserMessageSecondOldNewReaction = selectedMessage.IsOtherUserMessageSecondOldNew;
                        selectedMessage.IsOtherUserMessageSecondOldReaction = selectedMessage.IsOtherUserMessageSecondOld;
                        selectedMessage.IsOwnMessageOldNewReaction = selectedMessage.IsOwnMessageOldNew;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessageOld;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessage;
                        selectedMessage.IsOwnMessageSecondOldNewReaction = selectedMessage.IsOwnMessageSecondOldNew;
                        selectedMessage.IsOwnMessageSecondOldReaction = selectedMessage.IsOwnMessageSecondOld;
                        selectedMessage.IsOwnMessageSecondOldReaction = selectedMessage.IsOwnMessageSecondOld;
                        // Marks the message as reacted to by the signed-in user, in the same way
                        // as the other kinds.
                        selectedMessage.IsLikerByUser = true;
                        // Stores the CryingFace value as the user's reaction, which the
                        // IsRemoveReaction step can still reset.
                        selectedMessage.UserLike = lastReaction;
                        // Worked case: a count of 1 writes OwnLeftCryingFaceReactionText to the
                        // own slots and OwnRightCryingFaceReactionText to the other-user slots.
                        switch (totalCounter)
                        {
                            case 0:
                                break;
                            case 1:
                                // The single Own crying-face text fills all six written slots.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftCryingFaceReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftCryingFaceReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftCryingFaceReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightCryingFaceReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightCryingFaceReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightCryingFaceReactionText;
                                break;
                            case 2:
                                // Two reactions select the Double Own crying-face text.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftCryingFaceDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftCryingFaceDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftCryingFaceDoubleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightCryingFaceDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightCryingFaceDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightCryingFaceDoubleReactionText;
                                break;
                            default:
                                // Counts other than 0, 1 or 2 select the Triple Own crying-face
                                // text.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OwnLeftCryingFaceTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OwnLeftCryingFaceTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OwnLeftCryingFaceTripleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OwnRightCryingFaceTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OwnRightCryingFaceTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OwnRightCryingFaceTripleReactionText;
                                break;
                        }

                    }
                    else
                    {
                        // Another user's crying face updates the flags and images only.
                        selectedMessage.IsOtherUserMessageOldNewReaction = selectedMessage.IsOtherUserMessageOldNew;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessageOld;
                        selectedMessage.IsOtherUserMessageOldReaction = selectedMessage.IsOtherUserMessage;
                        selectedMessage.IsOtherUserMessageSecondOldNewReaction = selectedMessage.IsOtherUserMessageSecondOldNew;
                        selectedMessage.IsOtherUserMessageSecondOldReaction = selectedMessage.IsOtherUserMessageSecondOld;
                        selectedMessage.IsOwnMessageOldNewReaction = selectedMessage.IsOwnMessageOldNew;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessageOld;
                        selectedMessage.IsOwnMessageOldReaction = selectedMessage.IsOwnMessage;
                        selectedMessage.IsOwnMessageSecondOldNewReaction = selectedMessage.IsOwnMessageSecondOldNew;
                        selectedMessage.IsOwnMessageSecondOldReaction = selectedMessage.IsOwnMessageSecondOld;
                        // For example, a count of 2 from another user writes
                        // OtherLeftCryingFaceDoubleReactionText and
                        // OtherRightCryingFaceDoubleReactionText.
                        switch (totalCounter)
                        {
                            case 0:
                                break;
                            case 1:
                                // One reaction selects the single Other crying-face text.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftCryingFaceReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftCryingFaceReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftCryingFaceReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightCryingFaceReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightCryingFaceReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightCryingFaceReactionText;
                                break;
                            case 2:
                                // Two reactions select the Double Other crying-face text.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftCryingFaceDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftCryingFaceDoubleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftCryingFaceDoubleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightCryingFaceDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightCryingFaceDoubleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightCryingFaceDoubleReactionText;
                                break;
                            default:
                                // Any remaining count selects the Triple Other crying-face text.
                                selectedMessage.IsOwnMessageOldReactionImage = AppResource.OtherLeftCryingFaceTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldReactionImage = AppResource.OtherLeftCryingFaceTripleReactionText;
                                selectedMessage.IsOwnMessageSecondOldNewReactionImage = AppResource.OtherLeftCryingFaceTripleReactionText;
                                selectedMessage.IsOtherUserMessageOldReactionImage = AppResource.OtherRightCryingFaceTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldReactionImage = AppResource.OtherRightCryingFaceTripleReactionText;
                                selectedMessage.IsOtherUserMessageSecondOldNewReactionImage = AppResource.OtherRightCryingFaceTripleReactionText;
                                break;
                        }
                    }

                    break;

            }
            // Runs after the switch so it overrides any UserLike written above. For example, the
            // signed-in user's heart with a count of 1 sets the heart images and stores the Heart
            // value, and then this step resets UserLike to 0 while the flags and images stay.
            if (CommonUtils.IsRemoveReaction)
            {
                // Setting 0 clears the user's recorded reaction. IsLikerByUser, the Reaction flags
                // and the image text all keep the values the switch gave them.
                selectedMessage.UserLike = 0;
                // Clearing the shared flag here limits the removal to this one call. A later
                // update for any message keeps its UserLike unless something sets the flag again.
                CommonUtils.IsRemoveReaction = false;
            }
        }
    }
}

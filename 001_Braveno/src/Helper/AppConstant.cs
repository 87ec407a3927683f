/*
 * Groups enums of fixed integer codes for friend status, result status, notification kinds,
 * reactions and chat warnings. An int cast to one of these types keeps its value even when no
 * member names it, so unknown codes pass through unnoticed without a check.
 */
namespace Braveno.Helper
{
    public static class AppConstant
    {
        /// <summary>
        /// AlreadyFriend shares the value 200 with ApiResponseStatusCode.Success.
        /// </summary>
        public enum FriendStatus
        {
            InvitationSend = 101,
            ConnectionBlocked = 102,
            LimitExceeded = 103,
            AlreadyFriend = 200
        }

        public enum ApiResponseStatusCode
        {
            Success = 200
        }

        public enum NotificationType
        {
            NewMessageLiveChatRoom = 1,
            NewMessageInLiveChatRoom = 2,
            NewCommentOnPersonResponse = 3,
            FollowedYou = 4,
            YouHaveBeenInivited = 5,
            NewCommentOnOwnPersonResponse = 6,
            ChangedTheResponseAndHitNewCommentToOtherUsers = 7,
            JoinUserJoinedMessage = 8
        }
    }

    public enum ReactionTypes
    {
        OkIcon = 1,
        ThumbDownIcon = 2,
        LoveIcon = 3,
        QuestionMarkIcon = 4,
        CryingFaceIcon = 5
    }

    public enum ChatWarningEnum
    {
        ChatRoomFull = 2,
        AlreadyInGroup = 6
    }
}

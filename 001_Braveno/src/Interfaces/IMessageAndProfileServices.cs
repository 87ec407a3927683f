/*
 * Declares the asynchronous API calls for messaging, friends and profile data. These cover chat
 * summaries, buddy and friend lists, unread counts, genre data, prompts and comments, invitations,
 * reports, room details and account actions. Each call returns a task of either a response model
 * or a bool.
 */
using Braveno.APIServices.APIModel;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using System.Threading.Tasks;

namespace Braveno.Interfaces
{
    public interface IMessageAndProfileServices
    {
        Task<GetPostChatSummeryResponse> GetPostChatSummaryData();
        Task<LeavePostChatSummeryResponse> GetPostChatSummaryAfterLeaveGroup();
        Task<GetSortedBuddyListResponse> GetSortedBuddyList();
        Task<GetWatchingListResponse> GetFriendsWatchingList();
        Task<GetUnreadMessageCountResponse> GetTotalUnreadMessageCount();
        Task<GetGenreGraphResponse> GetGenrePercentage(int userId);
        Task<ScreenNameCheckResponse> UpdateReadMessage(int roomID, int userID);
        Task<ScreenNameCheckResponse> AddUserPrompt(AddUserPromptsRequestModel addUserPromptRequest);
        Task<GetSeasonEpisodeDetailsResponse> GetShowDetailsByShowIdAndSeason(int showId, string seasonId);
        Task<GetAllCommentsResponse> GetAllPromptComment(int promptId);
        Task<GetAllFriendListResponse> GetAllFriendList(int userId);
        Task<AddUserWatchingResponse> AddFriendInOtherUser(AddFriendRequest addFriendRequest);
        /// <summary>
        /// FriendPageViewModel requests pages starting at 1 and skips ids it already holds, so
        /// overlapping pages never produce duplicate rows.
        /// </summary>
        Task<GetAllFriendListResponse> GetFriends(int userId, int pageNumber);
        /// <summary>
        /// FriendPageViewModel calls this only with non-blank search text, and pages through the
        /// results the same way as GetFriends.
        /// </summary>
        Task<GetAllFriendListResponse> GetSearchedUser(int userId, int pageNumber, string searchedText);
        Task<bool> CheckToxicityThroughNightFall(string payloadText);
        Task<AddUserWatchingResponse> DeleteAccountOfUser(int userId);
        Task<GetPromptDetialsResponse> GetCommentPageDetails(int promptId);
        /// <summary>
        /// The chat summary screen copies Data.UserCount from this result into
        /// CommonUtils.RoomCount without checking it for null first.
        /// </summary>
        Task<PromptDetailsResponseModel> GetChatPageDetails(int roomId);
        Task<bool> SaveUserDeviceId();
        Task<InviteUserFriendsResponseModel> InviteFriendList(InviteUserFriendsRequestModel inviteUserFriendsRequestModel);
        Task<InviteFriendStatusResponseModel> SendInviteFriendStatus(int userId, int roomId, int promptId, int showId, int episode, int season);
        Task<ScreenNameCheckResponse> RemoveFriends(int requestId, int receivedId);
        Task<GetUserDetailsInChatRoomResponse> GetRoomDetailsToEnterInLiveChat(int userId, string roomId);
        Task<bool> CheckFriendOrNot(int firstUserId, int secondUserId);
        Task<AddUserWatchingResponse> ReportUser(ReportUserRequestModel reportUserRequest);
        Task<AddUserWatchingResponse> ReportChat(ReportChatRequestModel reportChatRequestModel);
        Task<ScreenNameCheckResponse> UserDeleteToken();
        Task<bool> GetNightfallStatusPrevent();
    }
}

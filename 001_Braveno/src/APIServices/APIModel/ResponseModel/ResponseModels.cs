/*
 * Declares data models for results, each made of properties with no logic. Most pair an int
 * StatusCode with a payload in Data or in a named list. CommonResponseModel lives in the outer
 * APIModel namespace, and SignupResponse nests it. LoginResponse keeps StatusCode and Message
 * flat. ShowDetailsModel is shared by four list types. No property has an initializer, so every
 * nested object or list is null until something assigns it, and callers reading two or three
 * levels deep must check each step.
 */
using System;
using System.Collections.Generic;
using Braveno.Models;

namespace Braveno.APIServices.APIModel
{
    /// <summary>
    /// Declared in Braveno.APIServices.APIModel, not in the ResponseModel namespace below, so code
    /// using both needs both namespaces imported.
    /// </summary>
    public class CommonResponseModel
    {
        public int StatusCode { get; set; }
        public string Message { get; set; }
    }
}

namespace Braveno.APIServices.APIModel.ResponseModel
{
    public class AllCountryResponseModel
    {
        public int StatusCode { get; set; }
        public List<AllCountryNameModel> Data { get; set; }
    }

    public class SignupResponse
    {
        /// <summary>
        /// The sign-up status and message sit one level down in this object, beside Token, rather
        /// than on SignupResponse itself.
        /// </summary>
        public CommonResponseModel CommonResponseModel { get; set; }
        public string Token { get; set; }
    }

    /// <summary>
    /// Unlike SignupResponse, keeps StatusCode and Message at the top level, so the two results are
    /// checked in different places.
    /// </summary>
    public class LoginResponse
    {
        public int StatusCode { get; set; }
        public string Message { get; set; }
        public string Token { get; set; }
        public string Otp { get; set; }
        public UserLoginData UserLoginData { get; set; }
    }

    public class UserLoginData
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string Gender { get; set; }
        public string Generation { get; set; }
        public string Horoscope { get; set; }
        public string Location { get; set; }
        public string Region { get; set; }
        public string DateOfBirth { get; set; }
    }

    /// <summary>
    /// Names the id UserId where UserLoginData uses Id. It also holds MobileNo and PhoneNumber as
    /// two separate fields.
    /// </summary>
    public class UserData
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string MobileNo { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public string Gender { get; set; }
        public string Generation { get; set; }
        public string Horoscope { get; set; }
        public string Location { get; set; }
        public string Region { get; set; }
        public string DateOfBirth { get; set; }
    }

    public class UserProfileResponse
    {
        public int StatusCode { get; set; }
        public UserProfileDetails UserDetails { get; set; }
    }

    /// <summary>
    /// Age is an int beside the DateOfBirth string; nothing here derives one from the other, so
    /// each holds only what was assigned.
    /// </summary>
    public class UserProfileDetails
    {
        public string UserName { get; set; }
        public int Age { get; set; }
        public string Gender { get; set; }
        public string Horoscope { get; set; }
        public string Location { get; set; }
        public string Country { get; set; }
        public string DateOfBirth { get; set; }
    }

    public class GetWatchingListResponse
    {
        public int StatusCode { get; set; }
        public List<ShowDetailsModel> Data { get; set; }
    }

    /// <summary>
    /// Shared by GetWatchingListResponse, GetTrendigListResponse, FeaturedShowListResponse and
    /// BravenoStuffPicksShowListResponse, so a change here changes all four.
    /// </summary>
    public class ShowDetailsModel
    {
        public int ShowId { get; set; }
        public string Show { get; set; }
        public string PosterPath { get; set; }
        public string Platform { get; set; }
        public string ShowType { get; set; }
        public int Tvdbid { get; set; }
        public int TotalSeason { get; set; }
        public int PromptCount { get; set; }
    }

    public class GetAllWatchingResponse
    {
        public int StatusCode { get; set; }
        public List<ShowData> ShowDataList { get; set; }
    }

    /// <summary>
    /// Names the show key Id where ShowDetailsModel names it ShowId, so the two types don't map
    /// onto each other by name.
    /// </summary>
    public class ShowData
    {
        public int Id { get; set; }
        public string Show { get; set; }
        public string Platform { get; set; }
        public string ShowType { get; set; }
    }

    public class AddUserWatchingResponse
    {
        public int StatusCode { get; set; }
        public string Message { get; set; }
    }

    public class ScreenNameCheckResponse
    {
        public int StatusCode { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Data is a single bool rather than a payload object. CheckPhoneResponse follows the same
        /// pattern but has no Message.
        /// </summary>
        public bool Data { get; set; }
    }

    public class CheckPhoneResponse
    {
        public int StatusCode { get; set; }
        public bool Data { get; set; }
    }

    public class CreateRoomResponseModel
    {
        public int StatusCode { get; set; }
        public string Message { get; set; }
        public int RoomID { get; set; }
        public int RoomCount { get; set; }
    }

    public class GetPromptDetailResponse
    {
        public int StatusCode { get; set; }
        public List<PromptDetailData> PromptData { get; set; }
    }

    /// <summary>
    /// A wide flat record: counts, the IsSwipe, IsGeneric and IsSponsored flags, and optional
    /// display strings sit side by side. Any string that is not set stays null.
    /// </summary>
    public class PromptDetailData
    {
        public int PromptId { get; set; }
        public string Prompt { get; set; }
        public string PromptType { get; set; }
        public string UserName { get; set; }
        public string Author { get; set; }
        public string Nameofshow { get; set; }
        public string PosterPath { get; set; }
        public int Season { get; set; }
        public int Episode { get; set; }
        public string EpisodeName { get; set; }
        public int LikeCount { get; set; }
        public int CommentCount { get; set; }
        public int PromptLike { get; set; }
        public int UserCount { get; set; }
        public int RoomId { get; set; }
        public int TimeInMinute { get; set; }
        public bool IsSwipe { get; set; }
        public bool IsGeneric { get; set; }
        public bool IsSponsored { get; set; }
        public string Logo { get; set; }
        public string Picture { get; set; }
        public string OverView { get; set; }
        public string HyperlinkText { get; set; }
        public string PromptHyperlink { get; set; }
    }

    /// <summary>
    /// Close in name to PromptDetailsResponseModel but wraps CommentPageDetails, which names the
    /// show NameOfShow. The other wraps ChatPageDetails, which names it Show.
    /// </summary>
    public class GetPromptDetialsResponse
    {
        public int StatusCode { get; set; }
        public CommentPageDetails Data { get; set; }
    }

    public class CommentPageDetails
    {
        public int Id { get; set; }
        public string Prompt { get; set; }
        public string PromptType { get; set; }
        public string UserName { get; set; }
        public string NameOfShow { get; set; }
        public string PosterPath { get; set; }
        public int ShowId { get; set; }
        public int Season { get; set; }
        public int Episode { get; set; }
    }

    public class PromptDetailsResponseModel
    {
        public int StatusCode { get; set; }
        public ChatPageDetails Data { get; set; }
    }

    public class ChatPageDetails
    {
        public int Id { get; set; }
        public string Prompt { get; set; }
        public string PromptType { get; set; }
        public string UserName { get; set; }
        public string Show { get; set; }
        public string PosterPath { get; set; }
        public int ShowId { get; set; }
        public int Season { get; set; }
        public int Episode { get; set; }
        public string EpisodeName { get; set; }
        /// <summary>
        /// Season and Episode sit beside PromptSeason and PromptEpisode as two separate pairs;
        /// nothing here ties one pair to the other. ChatRoomDetails has the same layout.
        /// </summary>
        public int PromptSeason { get; set; }
        public int PromptEpisode { get; set; }
        public int UserCount { get; set; }
    }

    public class GetUserDetailsInChatRoomResponse
    {
        public int StatusCode { get; set; }
        public int FriendStatus { get; set; }
        public ChatRoomDetails Data { get; set; }
    }

    /// <summary>
    /// Uses PromptId and Nameofshow where ChatPageDetails uses Id and Show for what sits in the
    /// same position.
    /// </summary>
    public class ChatRoomDetails
    {
        public int PromptId { get; set; }
        public string Prompt { get; set; }
        public string Nameofshow { get; set; }
        public string PosterPath { get; set; }
        public int ShowId { get; set; }
        public int Season { get; set; }
        public int Episode { get; set; }
        public string EpisodeName { get; set; }
        public int PromptSeason { get; set; }
        public int PromptEpisode { get; set; }
    }

    public class GetGroupChattingResponse
    {
        public int StatusCode { get; set; }
        public List<UserChattingData> UserChattingData { get; set; }
    }

    public class UserChattingData
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string CreatedBy { get; set; }
        /// <summary>
        /// A DateTime here, while CommentData.CreatedTime is a string, so the two timestamps need
        /// different handling when shown.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public string Message { get; set; }
        public bool IsLikerByUser { get; set; }
        public int UserLike { get; set; }
        public int LastMessageReaction { get; set; }
        public int LastReactionUserId { get; set; }
        public int TotalReactionCount { get; set; }
    }

    public class GetAllCommentsResponse
    {
        public int StatusCode { get; set; }
        public List<CommentData> CommentData { get; set; }
    }

    public class CommentData
    {
        public int Id { get; set; }
        public int CommentID { get; set; }
        public string Comment { get; set; }
        public string UserName { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedTime { get; set; }
        public int LikeCount { get; set; }
        public int TotalLikecount { get; set; }
    }

    public class GetAllFriendListResponse
    {
        public int StatusCode { get; set; }
        public List<AddFriendData> AddFriend { get; set; }
    }

    public class GetGenreGraphResponse
    {
        public int StatusCode { get; set; }
        public List<GenreData> Data { get; set; }
    }

    public class GenreData
    {
        public string Genre { get; set; }
        /// <summary>
        /// A double, so it can hold fractions; nothing here checks a range or that the values add
        /// up to any total.
        /// </summary>
        public double GenrePercentage { get; set; }
    }

    public class GetSeasonEpisodeDetailsResponse
    {
        public int StatusCode { get; set; }
        public SeasonEpisodeData Data { get; set; }
    }

    public class SeasonEpisodeData
    {
        /// <summary>
        /// Reached as Data.GetAllDeatils.Show.TotalSeason from GetSeasonEpisodeDetailsResponse;
        /// each step is a separate object that is null until assigned.
        /// </summary>
        public SeasonEpisodeDetails GetAllDeatils { get; set; }
    }

    public class SeasonEpisodeDetails
    {
        public ShowSeasonData Show { get; set; }
        public List<EpisodeDTO> EpisodeDTO { get; set; }
    }

    public class ShowSeasonData
    {
        public int TotalSeason { get; set; }
        public int TotalEpisode { get; set; }
    }

    public class EpisodeDTO
    {
        /// <summary>
        /// A string here, while every other property named Season in this file is an int.
        /// </summary>
        public string Season { get; set; }
        public string EpisodeName { get; set; }
    }

    public class LeavePostChatSummeryResponse
    {
        public int StatusCode { get; set; }
        /// <summary>
        /// The summary sits two levels down: TotalMessageCount is under PostCount, and the people
        /// are in UserList, both inside LeavePostChatSummeryData.
        /// </summary>
        public LeavePostChatSummeryData LeavePostChatSummeryData { get; set; }
    }

    public class LeavePostChatSummeryData
    {
        public PostCount PostCount { get; set; }
        public List<PostChatUser> UserList { get; set; }
    }

    public class PostCount
    {
        public int TotalMessageCount { get; set; }
    }

    public class PostChatUser
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public int Age { get; set; }
        public string Gender { get; set; }
        public string Horoscope { get; set; }
        public string Location { get; set; }
    }

    public class InviteUserFriendsResponseModel
    {
        public int StatusCode { get; set; }
        public int FriendStatus { get; set; }
    }

    public class InviteFriendStatusResponseModel
    {
        public int StatusCode { get; set; }
        public List<InviteFriendStatusData> Data { get; set; }
    }

    public class InviteFriendStatusData
    {
        public int ReceivedUserId { get; set; }
        public string ReceivedUserName { get; set; }
        public int InviteStatus { get; set; }
    }

    public class GetUnreadMessageCountResponse
    {
        public int StatusCode { get; set; }
    }

    public class GetSortedBuddyListResponse
    {
        public int StatusCode { get; set; }
        public List<GetSortedBuddyListData> Data { get; set; }
    }

    public class GetSortedBuddyListData
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string Nickname { get; set; }
        public string StartWith { get; set; }
        public string SeasonEpisode { get; set; }
        public int ShowId { get; set; }
        public string ShowName { get; set; }
        public string PosterPath { get; set; }
    }

    public class GetPostChatSummeryResponse
    {
        public int StatusCode { get; set; }
        public List<GetPostChatSummaryModel> Data { get; set; }
    }

    public class HowMuchWatchedResponseModel
    {
        public int StatusCode { get; set; }
    }

    public class GetTrendigListResponse
    {
        public int StatusCode { get; set; }
        public List<ShowDetailsModel> Data { get; set; }
    }

    public class FeaturedShowListResponse
    {
        public int StatusCode { get; set; }
        public List<ShowDetailsModel> Data { get; set; }
    }

    public class BravenoStuffPicksShowListResponse
    {
        public int StatusCode { get; set; }
        public List<ShowDetailsModel> Data { get; set; }
    }

    public class SetFriendNickNameResponse
    {
        public int StatusCode { get; set; }
    }

    public class GetNightfallStatusResponse
    {
        /// <summary>
        /// Has no StatusCode, unlike most types here; the whole answer is the IsPreventing flag,
        /// false by default.
        /// </summary>
        public bool IsPreventing { get; set; }
    }

    public class NightFallResponse
    {
        /// <summary>
        /// A list of lists of untyped objects, so each element has to be cast or inspected after it
        /// is read.
        /// </summary>
        public List<List<object>> Findings { get; set; }
    }
}

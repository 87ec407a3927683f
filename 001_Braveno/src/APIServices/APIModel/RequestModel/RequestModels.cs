/*
 * Declares data models for outgoing requests, each made only of auto-properties with no logic.
 * What they carry is whatever the caller assigned: unset strings are null, and unset numbers and
 * flags are zero or false. The outer request types implement IBaseDisposable; UserWatchingList,
 * ListInviteUserFriend, NightFallRequest, Policy and Event do not. WatchingListRequest and
 * InviteUserFriendsRequestModel each wrap a list of item objects, and NightFallRequest nests a
 * Policy.
 */
using System;
using System.Collections.Generic;
using Braveno.Models;

namespace Braveno.APIServices.APIModel.RequestModel
{
    /// <summary>
    /// BirthDate is a string, so its format is whatever the caller writes. IsResendOTP,
    /// PhoneNumberConfirmed and IsActive all default to false when left unset.
    /// </summary>
    public class SignupRequest : IBaseDisposable
    {
        public string PhoneNumber { get; set; }
        public string Location { get; set; }
        public string Country { get; set; }
        public string Horoscope { get; set; }
        public string Generation { get; set; }
        public string Region { get; set; }
        public string FederalRegion { get; set; }
        public string BirthDate { get; set; }
        public string Email { get; set; }
        public string Gender { get; set; }
        public string UserName { get; set; }
        public string DeviceId { get; set; }
        public string DevicePlatform { get; set; }
        public string SecurityToken { get; set; }
        public bool IsResendOTP { get; set; }
        public bool PhoneNumberConfirmed { get; set; }
        public bool IsActive { get; set; }
        public int UserId { get; set; }
    }

    /// <summary>
    /// Names the phone and mail MobileNo and EmailId, where SignupRequest uses PhoneNumber and
    /// Email, so code filling one from the other must map the names.
    /// </summary>
    public class UserLoginRequest : IBaseDisposable
    {
        public string MobileNo { get; set; }
        public string DeviceId { get; set; }
        public string EmailId { get; set; }
        public string DevicePlatform { get; set; }
        public string SecurityToken { get; set; }
    }

    public class UploadProfileRequest : IBaseDisposable
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string Generation { get; set; }
        public string Region { get; set; }
        public string Country { get; set; }
        public string Horoscope { get; set; }
        public string Email { get; set; }
        public string BirthDate { get; set; }
        public string Gender { get; set; }
        public string Location { get; set; }
    }

    public class WatchingListRequest : IBaseDisposable
    {
        /// <summary>
        /// Starts as an empty list, so entries can be added without a null check; it is null only
        /// if a caller assigns null.
        /// </summary>
        public List<UserWatchingList> UserWatchingList { get; set; } = new List<UserWatchingList>();
    }

    public class UserWatchingList
    {
        public int UserId { get; set; }
        public int ShowId { get; set; }
        public string ShowName { get; set; }
        public bool IsActive { get; set; }
    }

    public class CheckPhoneNumberRequest : IBaseDisposable
    {
        public string MobileNo { get; set; }
    }

    public class AddHowMuchWatchedRequest : IBaseDisposable
    {
        public int UserId { get; set; }
        public int ShowId { get; set; }
        public int Season { get; set; }
        public int Episode { get; set; }
        public string EpisodeName { get; set; }
    }

    public class AddShowInProfileRequestModel : IBaseDisposable
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string ShowName { get; set; }
    }

    public class RightSwipeCreateChattingRoomRequest : IBaseDisposable
    {
        public string Author { get; set; }
        public int UserId { get; set; }
        public int PromptId { get; set; }
        public int Season { get; set; }
        public int Episode { get; set; }
        public int ShowId { get; set; }
        public int RoomSize { get; set; }
        public bool IsSendNotification { get; set; }
        public bool Status { get; set; }
    }

    public class AddUserPromptsRequestModel : IBaseDisposable
    {
        public string UserName { get; set; }
        public string NameOfShow { get; set; }
        public string Prompt { get; set; }
        public string PromptType { get; set; }
        public string EpisodeName { get; set; }
        public int ShowId { get; set; }
        public int Season { get; set; }
        public int Episode { get; set; }
        /// <summary>
        /// Left unset, this keeps DateTime's default, DateTime.MinValue.
        /// </summary>
        public DateTime TimeStamp { get; set; }
    }

    public class AddFriendRequest : IBaseDisposable
    {
        public int RequestUserId { get; set; }
        public string RequestUserName { get; set; }
        public int ReceivedUserId { get; set; }
        public string ReceivedUserName { get; set; }
    }

    public class ReportUserRequestModel : IBaseDisposable
    {
        public int ReportBy { get; set; }
        public int ReportedUserId { get; set; }
    }

    public class ReportChatRequestModel : IBaseDisposable
    {
        public int MessageId { get; set; }
        public int UserId { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Nullable flags: an unset one stays null rather than false, so null, true and false are
        /// three distinct states.
        /// </summary>
        public bool? MessageReport { get; set; }
        public int RoomId { get; set; }
        public bool? RoomReport { get; set; }
    }

    public class InviteUserFriendsRequestModel : IBaseDisposable
    {
        /// <summary>
        /// Has no initializer, unlike WatchingListRequest's list, so it stays null until assigned
        /// and must be set before items are added.
        /// </summary>
        public List<ListInviteUserFriend> ListInviteUserFriendData { get; set; }
    }

    public class ListInviteUserFriend
    {
        public int SenderUserId { get; set; }
        public int ReciverUserId { get; set; }
        public int RoomId { get; set; }
        public int PromptId { get; set; }
        public int ShowId { get; set; }
        public int Season { get; set; }
        public int Episode { get; set; }
        /// <summary>
        /// An int here, while UserWatchingList.IsActive is a bool.
        /// </summary>
        public int IsActive { get; set; }
    }

    public class SetNickNameRequest : IBaseDisposable
    {
        public string Nickname { get; set; }
        public int ReceivedtUserId { get; set; }
        public int RequestUserId { get; set; }
    }

    public class SaveDeviceIdRequest : IBaseDisposable
    {
        public int UserId { get; set; }
        public string DeviceId { get; set; }
        public string Token { get; set; }
    }

    /// <summary>
    /// Carries the strings to scan in Payload and, one level down in Policy, a list of detection
    /// rule ids. Both lists are null until assigned.
    /// </summary>
    public class NightFallRequest
    {
        public List<string> Payload { get; set; }
        public Policy Policy { get; set; }
    }

    public class Policy
    {
        public List<string> DetectionRuleUUIDs { get; set; }
    }

    public class Event
    {
        public string AppVersion { get; set; }
        public string DeviceId { get; set; }
        public string UserId { get; set; }
    }
}

/*
 * Holds the string pieces that request URLs are built from by plain concatenation. Route constants
 * are relative paths under api/. Most end in a first query name and '=' so the caller appends a
 * value straight after. Each Param constant starts with '&' so further name-value pairs can be
 * chained on. Routes without '?' and the two Param constants that already carry a value take
 * nothing appended.
 */
namespace Braveno.APIServices.APIServiceGenric
{
    public static class APIHelper
    {
        public const string SecurityToken = "BravenoSecurityToken";
        public const string NightFallAPIKey = "braveno-toxicity-detection-rule";

        /// <summary>
        /// Routes with no query part, like this one, take no appended value; adding a '&amp;'
        /// parameter to them would leave the query without its opening '?'.
        /// </summary>
        public const string APIEndPointAllCountryListURL = "api/User/GetAllCountryList";
        public const string APIEndPointSignUpURL = "api/User/SignUp";
        public const string APIEndPointLoginURL = "api/User/Login";
        /// <summary>
        /// Ends in 'userId=', so the id goes directly after it: 42 gives
        /// 'api/User/GetProfileData?userId=42'. Nothing here escapes the appended text.
        /// </summary>
        public const string APIEndGetProfileDataURL = "api/User/GetProfileData?userId=";
        public const string APIEndUpdateUserProfileURL = "api/User/UpdateUserProfile";
        public const string APIEndPointUploadWatchingListURL = "api/Show/UploadWatchingList";
        /// <summary>
        /// Pagination routes end in 'item=' and are continued with Param constants such as
        /// PageParam; the constants fix only the names, while the values and their order come from
        /// the caller.
        /// </summary>
        public const string APIEndGetAllSmallerDataListPaginationURL = "api/Show/GetAllShowsPagination?item=";
        public const string APIEndGetAllBantrableShowsPaginationURL = "api/Show/GetAllBantrableShowsPagination?item=";
        public const string APIEndPointIsUserValidURL = "api/User/IsUserValid?screenName=";
        public const string APIEndPointIsPhoneNumberValidURL = "api/User/IsPhoneNumberValid";
        public const string APIEndGetShowWatchingListByUserIdURL = "api/Show/GetShowWatchingListByUserId?userId=";
        public const string APIEndPointGetUserWatchingListURL = "api/Show/GetUserWatchingList?userId=";
        public const string APIEndPointGetFeaturedShowListURL = "api/Show/GetFeaturedShowList";
        public const string APIEndPointGetBravenoStaffPicksShowListURL = "api/Show/GetBravenoStaffPicksShowList";
        public const string APIEndGetTrendingListURL = "api/Show/GetTrendingList";
        /// <summary>
        /// Worked case: this route, then 12, then UserIdParam, then 7 gives
        /// 'api/Show/GetHowMuchWatched?showId=12&amp;userId=7'. The route must come first because
        /// it alone holds the '?'.
        /// </summary>
        public const string APIEndPointHowMuchWatchedByShowIdAndUserIdURL = "api/Show/GetHowMuchWatched?showId=";
        public const string APIEndAddHowMuchWatchedURL = "api/Show/AddHowMuchWatched";
        public const string APIEndGetAllPromptDataURL = "api/Prompt/GetAllPromptData?showName=";
        public const string APIEndRightSwipeCreateChattingRoomURL = "api/Chat/RightSwipeCreateChattingRoom";
        public const string APIEndGetGroupChattingDetailsURL = "api/Chat/GetGroupChattingDetails?roomId=";
        public const string APIEndPointActiveDeactiveURL = "api/User/ActiveDeactive?userId=";
        public const string APIEndPointExitRoomURL = "api/Chat/ExitRoom?userId=";
        public const string APIEndPointAddShowToProfileURL = "api/Show/AddShowToProfile";
        public const string APIEndPointGetUserExistOrNotInRoomURL = "api/Chat/GetUserExistOrNotInRoom?userId=";

        public const string APIEndPointGetPostChatSummeryURL = "api/Chat/GetPostChatSummary?userId=";
        public const string APIEndPointGetPostChatSummaryAfterLeaveGroupURL = "api/Chat/GetPostChatSummaryAfterLeaveGroup?roomId=";
        public const string APIEndPointGetAllBuddyURL = "api/Friend/GetAllBuddy?userId=";
        public const string APIEndPointGetFriendWatchingListURL = "api/Friend/GetFriendWatchingList?userId=";
        public const string APIEndPointCountUnReadMessagesByUserIdURL = "api/Chat/CountUnReadMessages?userId=";
        public const string APIEndPointGetGenrePercentageURL = "api/User/GetGenrePercentage?userId=";
        public const string APIEndPointUpdateReadMessagesURL = "api/Chat/UpdateReadMessages?roomId=";
        public const string APIEndPointUserAddPromptURL = "api/Prompt/UserAddPrompt";
        public const string APIEndPointGetShowDetailsByShowIdAndSeasonURL = "api/Show/GetShowDetailsByShowIdAndSeason?showId=";
        public const string APIEndPointGetAllPromptCommentURL = "api/Prompt/GetAllPromptComment?promptId=";
        public const string APIEndPointGetAllFriendListURL = "api/Friend/GetAllFriendList?userId=";
        public const string APIEndPointAddFriendURL = "api/Friend/AddFriend";
        public const string APIEndPointGetriendsListURL = "api/Friend/GetFriendsList?userId=";
        /// <summary>
        /// Search text appended after SearchKeyParam goes in raw, so a key containing '&amp;', '='
        /// or spaces would split the query unless it is escaped before concatenation.
        /// </summary>
        public const string APIEndPointGetSearchedListURL = "api/Friend/GetSearchedList?userId=";
        public const string APIEndPointDeleteAccountURL = "api/User/DeleteAccount?userId=";
        public const string APIEndPointGetPromptDetailsURL = "api/Prompt/GetPromptDetails?promptId=";
        public const string APIEndPointGetChatDetailsURL = "api/Chat/GetChatDetails?roomId=";
        public const string APIEndPointSaveUserDeviceIdURL = "api/User/SaveUserDeviceId";
        public const string APIEndPointMultipleInviteFriendURL = "api/Friend/MultipleInviteFriend";
        public const string APIEndPointSendInviteFriendStatusURL = "api/Friend/SendInviteFriendStatus?userId=";
        public const string APIEndPointRemoveFriendURL = "api/Friend/RemoveFriend?requestId=";
        public const string APIEndPointGetUserDetailsInChatRoomURL = "api/Chat/GetUserDetailsInChatRoom?userId=";
        /// <summary>
        /// The second id follows through SecondFriendParam: firstUserId value first, then
        /// '&amp;secondUserId=' and its value.
        /// </summary>
        public const string APIEndPointCheckFriendOrNotURL = "api/Friend/CheckFriendOrNot?firstUserId=";
        public const string APIEndPointReportUserURL = "api/User/ReportUser";
        public const string APIEndPointReportChatURL = "api/Chat/ReportChat";
        public const string APIEndPointUserDeleteTokenURL = "api/User/UserDeleteToken?userId=";
        public const string APIEndPointGetStatusPreventURL = "api/User/GetNightfallStatusPrevent";

        public const string APIEndPointSetNicknameForFriendURL = "api/Friend/SetNicknameForFriend";

        /// <summary>
        /// Each Param constant opens with '&amp;', so it is only valid after a route that already
        /// holds '?name=value'. Its value follows the '=' with no separator.
        /// </summary>
        public const string UserIdParam = "&userId=";
        public const string UserNameParam = "&userName=";
        public const string SearchKeyParam = "&searchKey=";
        public const string SeasonParam = "&season=";
        public const string EpisodeParam = "&episode=";
        public const string ShowtypeParam = "&showType=";
        /// <summary>
        /// This and FlagValueParam already include their value, so only another '&amp;' parameter
        /// may follow them.
        /// </summary>
        public const string ShowTypeKeepBantrableParam = "&showType=KeepBantrable";
        public const string FlagValueParam = "&flag=true";
        public const string PromptIdParam = "&promptId=";
        public const string GroupIdParam = "&groupId=";
        public const string RoomIdParam = "&roomId=";
        public const string PageParam = "&page=";
        public const string SeasonIdParam = "&seasonId=";
        public const string ReceivedIdParam = "&receivedId=";
        public const string SecondFriendParam = "&secondUserId=";
        public const string ShowIdParam = "&showId=";
    }
}

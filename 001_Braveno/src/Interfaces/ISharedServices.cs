/*
 * Declares the asynchronous API calls shared across screens. These cover the country list, signup
 * and login, profile upload and fetch, show catalogues and watching lists, featured, picked and
 * trending shows, and watch progress. They also cover prompt details and creating, reading,
 * checking and leaving chat rooms. The validity and existence checks return a plain bool, and the
 * rest return response models.
 */
using Braveno.APIServices.APIModel;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using System.Threading.Tasks;

namespace Braveno.Interfaces
{
    public interface ISharedServices
    {
        Task<AllCountryResponseModel> GetAllCountryListData();
        Task<SignupResponse> UserSignUp(SignupRequest signupRequest);
        Task<LoginResponse> UserLogin(UserLoginRequest loginRequest);
        Task<UserProfileResponse> GetUserProfileData(int userId);
        Task<CommonResponseModel> UploadProfileDetails(UploadProfileRequest uploadProfileRequest);
        Task<AddUserWatchingResponse> UploadWatchingList(WatchingListRequest watchingListRequest);
        Task<GetAllWatchingResponse> GetAllWatchingShows(int item, string searchKey);
        Task<GetAllWatchingResponse> GetAllBantrableShows(int item, string searchKey);
        Task<bool> IsScreenNameValid(string screenName);
        Task<bool> IsPhoneNumberValid(CheckPhoneNumberRequest checkPhoneNumberRequest);
        Task<GetAllWatchingResponse> GetShowWatchingListByUserId(string UserId);
        Task<GetWatchingListResponse> GetWatchingList(int showType, int userId);
        Task<FeaturedShowListResponse> GetFeaturedShowList();
        Task<BravenoStuffPicksShowListResponse> GetBravenoStuffPicksShow();
        Task<GetTrendigListResponse> GetTrendingShowList();
        Task<HowMuchWatchedResponseModel> GetHowMuchWatchedDataByShowIdAndUserId(int showId, int userId);
        Task<ScreenNameCheckResponse> AddHowMuchUserWatched(AddHowMuchWatchedRequest addHowMuchWatchedRequest);
        Task<GetPromptDetailResponse> GetPromptDetails(string showName, int seasonNumber, int episodeNumber);
        Task<CreateRoomResponseModel> RightSwipeCreateChattingRoom(RightSwipeCreateChattingRoomRequest createChattingRoomRequest);
        Task<GetGroupChattingResponse> GetGroupChattingDetails(int roomId);
        Task<ScreenNameCheckResponse> ActiveDeactiveUser();
        /// <summary>
        /// ChatSummaryViewModel passes its RoomId as groupId and reloads its summary only when the
        /// result's StatusCode is 200.
        /// </summary>
        Task<ScreenNameCheckResponse> ExitRoom(int promptId, int groupId);
        Task<AddUserWatchingResponse> UserAddShowInProfile(AddShowInProfileRequestModel addShowInProfileRequestModel);
        Task<bool> IsChatRoomExist(string roomId, int userID);
    }
}

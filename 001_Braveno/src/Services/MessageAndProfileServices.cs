/*
 * Wraps the app's REST calls for chat summaries, friends, prompts and comments, reports, device
 * registration and text screening, each as one async method that builds a URL or JSON body, sends
 * it through APIServiceUtil and maps the reply onto a response model with Json.NET. Callers reach
 * a single lazily created instance through MessageAndProfileServiceUtil. The class keeps no
 * per-call state of its own: input comes from parameters and from static CommonUtils values such
 * as the stored token, UserDetails.UserId, RoomId and FCMToken. Most methods take the same path:
 * read the token, compose the URL, await the request, read the body, deserialize it, and accept
 * the object only when both the HTTP status and the body's own StatusCode are OK. An exception
 * inside that path is logged through LogManager, and the caller gets a freshly constructed default
 * object or false instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Braveno.APIServices.APIModel;
using System.Net.Http;
using Braveno.APIServices.APIServiceGenric;
using Braveno.APIServices.APIModel.ResponseModel;
using Newtonsoft.Json;
using Braveno.Helper;
using Braveno.AppLog;
using Braveno.Utility;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.Interfaces;

namespace Braveno.Services
{
    /// <summary>
    /// Implements IMessageAndProfileServices. The constructor is private, so the only instance is
    /// the one handed out by MessageAndProfileServiceUtil, and every caller shares it.
    /// </summary>
    public class MessageAndProfileServices : IMessageAndProfileServices
    {

        /// <summary>
        /// The base address of the api.
        /// </summary>
        private const string ApiBaseUrl = "https://api.tvchat.example/";

        /// <summary>
        /// static message and profile services object
        /// </summary>
        private static IMessageAndProfileServices messageAndProfileServiceUtil;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageAndProfileServices"/>.
        /// </summary>
        private MessageAndProfileServices()
        {
        }

        /// <summary>
        /// Gets the message and profile service util.
        /// </summary>
        /// <value>
        /// The message and profile service util.
        /// </value>
        public static IMessageAndProfileServices MessageAndProfileServiceUtil
        {
            get
            {
                // Lazy creation: the first read builds the instance and each later read returns
                // that same object. Because the class holds no instance fields, sharing it carries
                // no per-user data between callers.
                if (messageAndProfileServiceUtil == null)
                {
                    messageAndProfileServiceUtil = new MessageAndProfileServices();
                }
                return messageAndProfileServiceUtil;
            }
        }

        /// <summary>
        /// Gets the post chat summary data.
        /// </summary>
        /// <returns></returns>
        public async Task<GetPostChatSummeryResponse> GetPostChatSummaryData()
        {
            // Default result for every failure path: a non-success HTTP status, an empty body, a
            // null deserialization, a non-200 envelope or an exception. Callers therefore get an
            // empty response object rather than null. It is replaced only by a reply that passed
            // every check below.
            GetPostChatSummeryResponse getPostChatSummeryResponse = new GetPostChatSummeryResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // The URL is the endpoint followed directly by the signed-in user's id, e.g.
                // UserId 42 gives ApiBaseUrl + endpoint + "42". CommonUtils.UserDetails must be
                // set before calling; if it is null, the access throws, and the catch returns the
                // default response.
                string getPostChatSummeryServiceURL = ApiBaseUrl + APIHelper.APIEndPointGetPostChatSummeryURL + CommonUtils.UserDetails.UserId.ToString();

                /*
                 * get response
                 */
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getPostChatSummeryServiceURL, apiToken).ConfigureAwait(true);
                // HTTP-level gate: a non-2xx reply skips reading and parsing entirely and leaves
                // the default response in place.
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    // A null or empty body is treated the same as a failed call, since there is
                    // nothing to deserialize.
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        GetPostChatSummeryResponse obj = JsonConvert.DeserializeObject<GetPostChatSummeryResponse>(serverResponseData);
                        // DeserializeObject returns null for a body that is the JSON literal null,
                        // which this test filters out. Malformed JSON throws instead and ends in
                        // the catch block.
                        if (obj != null)
                        {

                            // The body carries its own status code, separate from the HTTP status.
                            // Only an envelope StatusCode equal to 200 is accepted, so a 2xx HTTP
                            // reply whose body reports 400 still returns the default object.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                getPostChatSummeryResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // The exception is logged under the method's name and swallowed. The method then
                // completes normally and hands back the default response.
                LogManager.Savelog("GetPostChatSummaryData", ex);
            }
            return getPostChatSummeryResponse;
        }

        /// <summary>
        /// Gets the post chat summary after leave group.
        /// </summary>
        /// <returns></returns>
        public async Task<LeavePostChatSummeryResponse> GetPostChatSummaryAfterLeaveGroup()
        {

            // Follows the same fallback rule as GetPostChatSummaryData: an empty
            // LeavePostChatSummeryResponse stands for every kind of failure.
            LeavePostChatSummeryResponse leavePostChatSummeryResponse = new LeavePostChatSummeryResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // Keyed by CommonUtils.RoomId rather than a user id, so the current room must
                // already be stored in CommonUtils when this is called. RoomId 7 appends "7" to
                // the endpoint.
                string getPostChatSummeryAfterLeaveGroupURL = ApiBaseUrl + APIHelper.APIEndPointGetPostChatSummaryAfterLeaveGroupURL + CommonUtils.RoomId.ToString();

                /*
                 * get response
                 */
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getPostChatSummeryAfterLeaveGroupURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        LeavePostChatSummeryResponse obj = JsonConvert.DeserializeObject<LeavePostChatSummeryResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // A reply whose envelope status is not 200 is dropped silently here.
                            // Unlike AddUserPrompt and the report methods, no alert is shown to
                            // the user.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                leavePostChatSummeryResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("GetPostChatSummaryAfterLeaveGroup", ex);
            }
            return leavePostChatSummeryResponse;
        }

        /// <summary>
        /// Gets the sorted buddy list.
        /// </summary>
        /// <returns></returns>
        public async Task<GetSortedBuddyListResponse> GetSortedBuddyList()
        {

            // Stays as an empty GetSortedBuddyListResponse unless the request, body and envelope
            // checks all succeed.
            GetSortedBuddyListResponse getSortedBuddyListResponse = new GetSortedBuddyListResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // A fixed query fragment, APIHelper.ShowTypeKeepBantrableParam, follows the user
                // id. For example, UserId 42 gives endpoint + "42" + that parameter text, so the
                // id always comes directly before the fragment.
                string getSortedBuddyListServiceURL = ApiBaseUrl + APIHelper.APIEndPointGetAllBuddyURL + CommonUtils.UserDetails.UserId.ToString() + APIHelper.ShowTypeKeepBantrableParam;

                /*
                 * get response
                 */
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getSortedBuddyListServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        GetSortedBuddyListResponse obj = JsonConvert.DeserializeObject<GetSortedBuddyListResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // Only a body-level 200 replaces the default, so an empty buddy list
                            // and a failed call both come back as a default-constructed response.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                getSortedBuddyListResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("GetSortedBuddyList", ex);
            }
            return getSortedBuddyListResponse;
        }

        /// <summary>
        /// Gets the friends watching list.
        /// </summary>
        /// <returns></returns>
        public async Task<GetWatchingListResponse> GetFriendsWatchingList()
        {

            // The local names reuse the buddy-list wording, but this request targets the
            // friend-watching endpoint, and the result type is GetWatchingListResponse.
            GetWatchingListResponse getSortedBuddyListResponse = new GetWatchingListResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // Same shape as GetSortedBuddyList, the signed-in user id followed by
                // ShowTypeKeepBantrableParam, only with the friend-watching endpoint in front.
                string getSortedBuddyListServiceURL = ApiBaseUrl + APIHelper.APIEndPointGetFriendWatchingListURL + CommonUtils.UserDetails.UserId.ToString() + APIHelper.ShowTypeKeepBantrableParam;

                /*
                 * get response
                 */
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getSortedBuddyListServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        GetWatchingListResponse obj = JsonConvert.DeserializeObject<GetWatchingListResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // The deserialized GetWatchingListResponse is returned only when its
                            // StatusCode equals 200. Otherwise the empty instance created above is
                            // returned.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                getSortedBuddyListResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("GetSortedBuddyList", ex);
            }
            return getSortedBuddyListResponse;
        }

        /// <summary>
        /// Gets the total unread message count.
        /// </summary>
        /// <returns></returns>
        public async Task<GetUnreadMessageCountResponse> GetTotalUnreadMessageCount()
        {

            // The count is whatever the accepted reply carries. On any failure the caller receives
            // a default GetUnreadMessageCountResponse whose fields hold their initial values.
            GetUnreadMessageCountResponse getUnreadMessageCountResponse = new GetUnreadMessageCountResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // Unread count for the signed-in user only; the id comes from
                // CommonUtils.UserDetails, never from a parameter.
                string getTotalUnreadMessageCountServiceURL = ApiBaseUrl + APIHelper.APIEndPointCountUnReadMessagesByUserIdURL + CommonUtils.UserDetails.UserId.ToString();

                /*
                 * get response
                 */
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getTotalUnreadMessageCountServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        GetUnreadMessageCountResponse obj = JsonConvert.DeserializeObject<GetUnreadMessageCountResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // A reply that parses but reports a non-200 envelope is discarded,
                            // even when it contains count data.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                getUnreadMessageCountResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("GetTotalUnreadMessageCount", ex);
            }
            return getUnreadMessageCountResponse;
        }

        /// <summary>
        /// Gets the genre percentage.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns></returns>
        public async Task<GetGenreGraphResponse> GetGenrePercentage(int userId)
        {

            // Default GetGenreGraphResponse returned on any failure.
            GetGenreGraphResponse getGenreGraphResponse = new GetGenreGraphResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // Uses the userId argument rather than the signed-in user, so any user's genre
                // breakdown can be requested. Nothing here checks the value, so 0 or a negative id
                // is sent as written, e.g. userId 0 gives endpoint + "0".
                string getGenrePercentageServiceURL = ApiBaseUrl + APIHelper.APIEndPointGetGenrePercentageURL + userId.ToString();

                /*
                 * get response
                 */
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getGenrePercentageServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        GetGenreGraphResponse obj = JsonConvert.DeserializeObject<GetGenreGraphResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // The graph data is passed on only when the envelope status is 200.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                getGenreGraphResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("GetGenrePercentage", ex);
            }
            return getGenreGraphResponse;
        }

        /// <summary>
        /// Updates the read message.
        /// </summary>
        /// <param name="roomID">The room identifier.</param>
        /// <param name="userID">The user identifier.</param>
        /// <returns></returns>
        public async Task<ScreenNameCheckResponse> UpdateReadMessage(int roomID, int userID)
        {

            // The reply is parsed as ScreenNameCheckResponse, which serves here as a general
            // status envelope rather than anything specific to read receipts.
            ScreenNameCheckResponse screenNameCheckResponse = new ScreenNameCheckResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // The room id goes in the path and the user id follows APIHelper.UserIdParam, e.g.
                // roomID 7 and userID 42 give endpoint + "7" + UserIdParam + "42". The update is
                // carried out through a GET request.
                string updateReadMessageServiceURL = ApiBaseUrl + APIHelper.APIEndPointUpdateReadMessagesURL + roomID.ToString() + APIHelper.UserIdParam + userID.ToString();

                /*
                 * get response
                 */
                HttpResponseMessage response = await APIServiceUtil.GetRequest(updateReadMessageServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        ScreenNameCheckResponse obj = JsonConvert.DeserializeObject<ScreenNameCheckResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // A non-200 envelope leaves the default response, so the caller cannot
                            // tell a rejected update from a network failure by the object alone.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                screenNameCheckResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("UpdateReadMessage", ex);
            }
            return screenNameCheckResponse;
        }

        /// <summary>
        /// Adds the user prompt.
        /// </summary>
        /// <param name="addUserPromptRequest">The add user prompt request.</param>
        /// <returns></returns>
        public async Task<ScreenNameCheckResponse> AddUserPrompt(AddUserPromptsRequestModel addUserPromptRequest)
        {

            // Returned as-is when the request is null, when the call fails, or when the server
            // rejects the prompt.
            ScreenNameCheckResponse screenNameCheckResponse = new ScreenNameCheckResponse();
            try
            {
                // A null request skips the network call entirely and returns the default response
                // without logging anything.
                if (addUserPromptRequest != null)
                {
                    // Copies the caller's fields into a new model, so only the listed properties
                    // are sent and the caller's object is not changed. The model is disposed when
                    // the block ends, after its JSON string has already been produced.
                    using (AddUserPromptsRequestModel addUserPromptRequestModel = new AddUserPromptsRequestModel())
                    {

                        addUserPromptRequestModel.Episode = addUserPromptRequest.Episode;
                        addUserPromptRequestModel.Season = addUserPromptRequest.Season;
                        addUserPromptRequestModel.NameOfShow = addUserPromptRequest.NameOfShow;
                        addUserPromptRequestModel.Prompt = addUserPromptRequest.Prompt;
                        addUserPromptRequestModel.PromptType = addUserPromptRequest.PromptType;
                        addUserPromptRequestModel.UserName = addUserPromptRequest.UserName;
                        addUserPromptRequestModel.ShowId = addUserPromptRequest.ShowId;
                        // The timestamp is always set to the current UTC time at send, whatever
                        // TimeStamp the caller's model held.
                        addUserPromptRequestModel.TimeStamp = DateTime.UtcNow;

                        // The serialized string, not the model, is what PostRequest receives. This
                        // is why disposing the model at the end of the using block does not affect
                        // the request.
                        string data = JsonConvert.SerializeObject(addUserPromptRequestModel);

                        string addUserPromptServiceURL = ApiBaseUrl + APIHelper.APIEndPointUserAddPromptURL;
                        var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                        /*
                         * get response
                         */
                        HttpResponseMessage response = await APIServiceUtil.PostRequest(addUserPromptServiceURL, data, apiToken).ConfigureAwait(true);
                        // Same HTTP, body and null gates as the GET methods, applied to the POST
                        // reply.
                        if (response.IsSuccessStatusCode)
                        {

                            // read response
                            var serverResponseData = response.Content.ReadAsStringAsync().Result;
                            if (!string.IsNullOrEmpty(serverResponseData))
                            {

                                // deserialize the response to get json data
                                ScreenNameCheckResponse obj = JsonConvert.DeserializeObject<ScreenNameCheckResponse>(serverResponseData);
                                if (obj != null)
                                {

                                    // A 200 envelope returns the server's object. Any other status
                                    // falls through to the alert below, and the default response
                                    // is still returned.
                                    if (obj.StatusCode == ((int)HttpStatusCode.OK))
                                    {

                                        screenNameCheckResponse = obj;
                                    }
                                    else
                                    {

                                        // Shows the server's Message to the user through
                                        // CommonUtils.DisplayAlert. The GET methods in this class
                                        // stay silent on a non-200 envelope; this method,
                                        // AddFriendInOtherUser, ReportUser and ReportChat alert.
                                        CommonUtils.DisplayAlert(obj.Message);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("AddUserPrompt", ex);
            }
            return screenNameCheckResponse;
        }

        /// <summary>
        /// Gets the show details by show identifier and season.
        /// </summary>
        /// <param name="showId">The show identifier.</param>
        /// <param name="seasonId">The season identifier.</param>
        /// <returns></returns>
        public async Task<GetSeasonEpisodeDetailsResponse> GetShowDetailsByShowIdAndSeason(int showId, string seasonId)
        {

            // Default GetSeasonEpisodeDetailsResponse returned whenever the lookup fails.
            GetSeasonEpisodeDetailsResponse getSeasonEpisodeDetailsResponse = new GetSeasonEpisodeDetailsResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // showId is an int, but seasonId is a string appended as given after
                // APIHelper.SeasonIdParam. For example, showId 12 and seasonId "3" give endpoint +
                // "12" + SeasonIdParam + "3".
                string getShowDetailsByShowIdAndSeasonURL = ApiBaseUrl + APIHelper.APIEndPointGetShowDetailsByShowIdAndSeasonURL + showId.ToString() + APIHelper.SeasonIdParam + seasonId;

                /*
                 * get response
                 */
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getShowDetailsByShowIdAndSeasonURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        GetSeasonEpisodeDetailsResponse obj = JsonConvert.DeserializeObject<GetSeasonEpisodeDetailsResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // Season and episode details are passed on only with a 200 envelope.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                getSeasonEpisodeDetailsResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("GetShowDetailsByShowIdAndSeason", ex);
            }
            return getSeasonEpisodeDetailsResponse;
        }

        /// <summary>
        /// Gets the prompt comment list.
        /// </summary>
        /// <param name="promptId">The prompt identifier.</param>
        /// <returns></returns>
        public async Task<GetAllCommentsResponse> GetAllPromptComment(int promptId)
        {

            // Default GetAllCommentsResponse returned on any failure.
            GetAllCommentsResponse getAllCommentsResponse = new GetAllCommentsResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // Combines the prompt id from the argument with the signed-in user's id from
                // CommonUtils. For example, promptId 9 and UserId 42 give endpoint + "9" +
                // UserIdParam + "42", so UserDetails must be set first.
                string getAllPromptCommentURL = ApiBaseUrl + APIHelper.APIEndPointGetAllPromptCommentURL + promptId.ToString() + APIHelper.UserIdParam + CommonUtils.UserDetails.UserId.ToString();

                /*
                 * get response
                 */
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getAllPromptCommentURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        GetAllCommentsResponse obj = JsonConvert.DeserializeObject<GetAllCommentsResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // Comments are returned only with a 200 envelope; otherwise the empty
                            // response stands.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                getAllCommentsResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("GetAllPromptComment", ex);
            }
            return getAllCommentsResponse;
        }

        /// <summary>
        /// Gets all friend list.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns></returns>
        public async Task<GetAllFriendListResponse> GetAllFriendList(int userId)
        {

            // Shares the GetAllFriendListResponse type with GetFriends and GetSearchedUser, so all
            // three produce the same shape of result.
            GetAllFriendListResponse getAllFriendListResponse = new GetAllFriendListResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // Unpaged friend list for the userId argument, e.g. 42 gives endpoint + "42".
                string getAllFriendListServiceURL = ApiBaseUrl + APIHelper.APIEndPointGetAllFriendListURL + userId.ToString();
                // ConfigureAwait(true) resumes on the captured context, as a plain await would, so
                // the code after the request runs in the caller's context.
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getAllFriendListServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        GetAllFriendListResponse obj = JsonConvert.DeserializeObject<GetAllFriendListResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // The whole friend list is accepted or rejected based on the envelope
                            // status alone.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                getAllFriendListResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("GetAllFriendList", ex);
            }
            return getAllFriendListResponse;
        }

        /// <summary>
        /// Adds the friend in other user.
        /// </summary>
        /// <param name="addFriendRequest">The add friend request.</param>
        /// <returns></returns>
        public async Task<AddUserWatchingResponse> AddFriendInOtherUser(AddFriendRequest addFriendRequest)
        {

            // Default returned for a null request, a failed call or a rejected request.
            AddUserWatchingResponse addUserWatchingResponse = new AddUserWatchingResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);
                // The token is read before the null check, so a null request still reads
                // preferences but makes no network call and logs nothing.
                if (addFriendRequest != null)
                {
                    // Only the two user ids and the two user names are copied into the new model
                    // that is serialized and posted. The caller's instance is not sent.
                    using (AddFriendRequest addFriend = new AddFriendRequest())
                    {

                        addFriend.RequestUserId = addFriendRequest.RequestUserId;
                        addFriend.ReceivedUserName = addFriendRequest.ReceivedUserName;
                        addFriend.ReceivedUserId = addFriendRequest.ReceivedUserId;
                        addFriend.RequestUserName = addFriendRequest.RequestUserName;
                        string data = JsonConvert.SerializeObject(addFriend);

                        string addFriendRequestUserServiceURL = ApiBaseUrl + APIHelper.APIEndPointAddFriendURL;

                        /*
                         * get response
                         */
                        HttpResponseMessage response = await APIServiceUtil.PostRequest(addFriendRequestUserServiceURL, data, apiToken).ConfigureAwait(true);
                        if (response.IsSuccessStatusCode)
                        {

                            // read response
                            var serverResponseData = response.Content.ReadAsStringAsync().Result;
                            if (!string.IsNullOrEmpty(serverResponseData))
                            {

                                // deserialize the response to get json data
                                AddUserWatchingResponse obj = JsonConvert.DeserializeObject<AddUserWatchingResponse>(serverResponseData);
                                if (obj != null)
                                {

                                    // A 200 envelope returns the server object. Anything else
                                    // alerts the server's Message and keeps the default response.
                                    if (obj.StatusCode == ((int)HttpStatusCode.OK))
                                    {

                                        addUserWatchingResponse = obj;
                                    }
                                    else
                                    {

                                        CommonUtils.DisplayAlert(obj.Message);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("AddFriendInOtherUser", ex);
            }
            return addUserWatchingResponse;
        }

        /// <summary>
        /// Gets all friend list.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <returns></returns>
        public async Task<GetAllFriendListResponse> GetFriends(int userId,int pageNumber)
        {

            // Paged counterpart of GetAllFriendList, returning the same response type.
            GetAllFriendListResponse getAllFriendListResponse = new GetAllFriendListResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // pageNumber follows APIHelper.PageParam, e.g. userId 42 and pageNumber 2 give
                // endpoint + "42" + PageParam + "2". Neither the page base nor the page size is
                // set in this class.
                string getFriendsListServiceURL = ApiBaseUrl + APIHelper.APIEndPointGetriendsListURL + userId.ToString() + APIHelper.PageParam+pageNumber.ToString();
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getFriendsListServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        GetAllFriendListResponse obj = JsonConvert.DeserializeObject<GetAllFriendListResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // A page that fails any check comes back as an empty response, which
                            // looks the same as a failed request.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                getAllFriendListResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("GetFriends", ex);
            }
            return getAllFriendListResponse;
        }

        /// <summary>
        /// Gets the searched user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="searchedText">The searched text.</param>
        /// <returns></returns>
        public async Task<GetAllFriendListResponse> GetSearchedUser(int userId, int pageNumber, string searchedText)
        {

            // Search results reuse GetAllFriendListResponse, so they share the friend list's
            // shape.
            GetAllFriendListResponse getAllFriendListResponse = new GetAllFriendListResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // Joins user id, page and search text in that order, e.g. userId 42, page 1 and
                // text "ann" give endpoint + "42" + PageParam + "1" + SearchKeyParam + "ann". An
                // empty search text still sends the key with nothing after it.
                string getSearchedListServiceURL = ApiBaseUrl + APIHelper.APIEndPointGetSearchedListURL + userId.ToString() + APIHelper.PageParam + pageNumber.ToString() + APIHelper.SearchKeyParam + searchedText;
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getSearchedListServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        GetAllFriendListResponse obj = JsonConvert.DeserializeObject<GetAllFriendListResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // Search hits are passed on only with a 200 envelope.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                getAllFriendListResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("GetSearchedUser", ex);
            }
            return getAllFriendListResponse;
        }

        /// <summary>
        /// Checks the toxicity through night fall.
        /// </summary>
        /// <param name="payloadText">The payload text.</param>
        /// <returns></returns>
        public async Task<bool> CheckToxicityThroughNightFall(string payloadText)
        {
            // Starts false, so a network error, an empty body or any exception reports the text as
            // not flagged.
            bool responseData = false;
            try
            {

                // The request holds exactly one payload entry, the text to check, and exactly one
                // detection-rule entry.
                List<string> payload = new List<string>();
                List<string> detectionRuleUUIDs = new List<string>();

                NightFallRequest nightFallRequest = new NightFallRequest();

                payload.Add(payloadText);
                // The rule entry is APIHelper.NightFallAPIKey, placed in the DetectionRuleUUIDs
                // list that the Policy object carries.
                detectionRuleUUIDs.Add(APIHelper.NightFallAPIKey);

                nightFallRequest.Payload = payload;
                // Policy wraps the rule list. Both lists are filled before they are attached to
                // the request object.
                nightFallRequest.Policy = new Policy { DetectionRuleUUIDs = detectionRuleUUIDs };

                // The whole request object is serialized into a single JSON body for the POST.
                string data = JsonConvert.SerializeObject(nightFallRequest);


                /*
                 * get response
                 */
                HttpResponseMessage response = await APIServiceUtil.NightFallPostRequest(data).ConfigureAwait(true);
                // NightFallPostRequest receives only the body. This method reads no app token from
                // preferences and does not use ApiBaseUrl.
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    // An empty reply leaves the result false.
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        NightFallResponse obj = JsonConvert.DeserializeObject<NightFallResponse>(serverResponseData);
                        // Findings is a collection of collections. The outer Count test skips the
                        // loop when nothing came back. If Findings is null, the Count access
                        // throws and the catch returns false.
                        if (obj != null && obj.Findings.Count > 0)
                        {

                            // Any inner collection with at least one element flags the text. For
                            // example, Findings [[], [f1]] yields true and [[], []] yields false.
                            // The loop keeps running after a match, but nothing in it can set the
                            // result back to false.
                            foreach (var findingData in obj.Findings)
                            {

                                if(findingData.Count>0)
                                {

                                    responseData = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // Screening errors are logged here, and the method returns false.
                LogManager.Savelog("CheckToxicityThroughNightFall", ex);
            }
            return responseData;
        }


        /// <summary>
        /// Deletes the account of user.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns></returns>
        public async Task<AddUserWatchingResponse> DeleteAccountOfUser(int userId)
        {
            // AddUserWatchingResponse serves as the status envelope for the deletion reply.
            AddUserWatchingResponse addUserWatchingResponse = new AddUserWatchingResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // Deletion is requested with a GET on the endpoint plus the userId argument, e.g.
                // 42 gives endpoint + "42". Nothing here changes CommonUtils or stored
                // preferences.
                string deleteAccountServiceURL = ApiBaseUrl + APIHelper.APIEndPointDeleteAccountURL + userId.ToString();
                HttpResponseMessage response = await APIServiceUtil.GetRequest(deleteAccountServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        AddUserWatchingResponse obj = JsonConvert.DeserializeObject<AddUserWatchingResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // The caller sees the server object only on a 200 envelope. A default
                            // response means the deletion was not confirmed.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                addUserWatchingResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("DeleteAccountOfUser", ex);
            }
            return addUserWatchingResponse;

        }

        /// <summary>
        /// Gets the comment page details.
        /// </summary>
        /// <param name="promptId">The prompt identifier.</param>
        /// <returns></returns>
        public async Task<GetPromptDetialsResponse> GetCommentPageDetails(int promptId)
        {

            // Default GetPromptDetialsResponse returned on any failure.
            GetPromptDetialsResponse promptDetailsResponse = new GetPromptDetialsResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // promptId goes straight after the prompt-details endpoint, e.g. 9 gives endpoint
                // + "9".
                string getCommentPageDetailsServiceURL = ApiBaseUrl + APIHelper.APIEndPointGetPromptDetailsURL + promptId.ToString();

                /*
                 * get response
                 */
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getCommentPageDetailsServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        GetPromptDetialsResponse obj = JsonConvert.DeserializeObject<GetPromptDetialsResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // Prompt details are passed on only with a 200 envelope.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                promptDetailsResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("GetCommentPageDetails", ex);
            }
            return promptDetailsResponse;
        }

        /// <summary>
        /// Gets the chat page details.
        /// </summary>
        /// <param name="roomId">The room identifier.</param>
        /// <returns></returns>
        public async Task<PromptDetailsResponseModel> GetChatPageDetails(int roomId)
        {

            // Default PromptDetailsResponseModel returned on any failure.
            PromptDetailsResponseModel promptDetailsResponse = new PromptDetailsResponseModel();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // roomId comes from the argument here, whereas GetPostChatSummaryAfterLeaveGroup
                // reads CommonUtils.RoomId. For example, 7 gives endpoint + "7".
                string getChatPageDetailsServiceURL = ApiBaseUrl + APIHelper.APIEndPointGetChatDetailsURL + roomId.ToString();

                /*
                 * get response
                 */
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getChatPageDetailsServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        PromptDetailsResponseModel obj = JsonConvert.DeserializeObject<PromptDetailsResponseModel>(serverResponseData);
                        if (obj != null)
                        {

                            // Chat page details are accepted only when the envelope status is 200.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                promptDetailsResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("GetChatPageDetails", ex);
            }
            return promptDetailsResponse;
        }

        /// <summary>
        /// Saves the user device identifier.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> SaveUserDeviceId()
        {

            // Reports only success or failure. The server's reply object is parsed but not handed
            // back.
            bool saveUserDeviceIdResponse = false;
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // The body carries the stored API token, CommonUtils.FCMToken as DeviceId, and the
                // signed-in user's id. UserDetails must therefore be set before registration.
                using (SaveDeviceIdRequest deviceId = new SaveDeviceIdRequest())
                {

                    // The same token is placed in the body and also passed to PostRequest with the
                    // request.
                    deviceId.Token = apiToken;
                    deviceId.DeviceId = CommonUtils.FCMToken;
                    deviceId.UserId = CommonUtils.UserDetails.UserId;
                    // The model is serialized inside the using block, before it is disposed.
                    string data = JsonConvert.SerializeObject(deviceId);

                    string saveUserDeviceIdServiceURL = ApiBaseUrl + APIHelper.APIEndPointSaveUserDeviceIdURL;

                    /*
                     * get response
                     */
                    HttpResponseMessage response = await APIServiceUtil.PostRequest(saveUserDeviceIdServiceURL, data, apiToken).ConfigureAwait(true);
                    if (response.IsSuccessStatusCode)
                    {

                        // read response
                        var serverResponseData = response.Content.ReadAsStringAsync().Result;
                        if (!string.IsNullOrEmpty(serverResponseData))
                        {

                            // deserialize the response to get json data
                            AddUserWatchingResponse obj = JsonConvert.DeserializeObject<AddUserWatchingResponse>(serverResponseData);
                            if (obj != null)
                            {

                                // The reply is parsed as AddUserWatchingResponse only to read
                                // StatusCode. A value of 200 is the only way the method returns
                                // true.
                                if (obj.StatusCode == ((int)HttpStatusCode.OK))
                                {

                                    saveUserDeviceIdResponse = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("SaveUserDeviceId", ex);
            }
            return saveUserDeviceIdResponse;
        }

        /// <summary>
        /// Sends the multiple friend invitations with data.
        /// </summary>
        /// <param name="inviteUserFriendsRequestModel">The invite user friends request model.</param>
        /// <returns></returns>
        public async Task<InviteUserFriendsResponseModel> InviteFriendList(InviteUserFriendsRequestModel inviteUserFriendsRequestModel)
        {

            // Default InviteUserFriendsResponseModel returned on any failure.
            InviteUserFriendsResponseModel inviteUserFriendsResponseModel = new InviteUserFriendsResponseModel();
            try
            {
                // A null model returns the default response with no request and no log entry.
                if (inviteUserFriendsRequestModel != null)
                {

                    // get the api token
                    var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                    using (InviteUserFriendsRequestModel inviteUserRequestModel = new InviteUserFriendsRequestModel())
                    {

                        // Only ListInviteUserFriendData is taken from the caller's model. The
                        // whole list goes out in a single POST, not one request per friend.
                        inviteUserRequestModel.ListInviteUserFriendData = inviteUserFriendsRequestModel.ListInviteUserFriendData;

                        string data = JsonConvert.SerializeObject(inviteUserRequestModel);

                        string inviteFriendListServiceURL = ApiBaseUrl + APIHelper.APIEndPointMultipleInviteFriendURL;

                        /*
                         * get response
                         */
                        HttpResponseMessage response = await APIServiceUtil.PostRequest(inviteFriendListServiceURL, data, apiToken).ConfigureAwait(true);
                        if (response.IsSuccessStatusCode)
                        {

                            // read response
                            var serverResponseData = response.Content.ReadAsStringAsync().Result;
                            if (!string.IsNullOrEmpty(serverResponseData))
                            {

                                // deserialize the response to get json data
                                InviteUserFriendsResponseModel obj = JsonConvert.DeserializeObject<InviteUserFriendsResponseModel>(serverResponseData);
                                if (obj != null)
                                {

                                    // The invite result is accepted only with a 200 envelope. A
                                    // rejected batch does not alert, unlike AddFriendInOtherUser.
                                    if (obj.StatusCode == ((int)HttpStatusCode.OK))
                                    {

                                        inviteUserFriendsResponseModel = obj;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("InviteFriendList", ex);
            }
            return inviteUserFriendsResponseModel;
        }
        
        /// <summary>
        /// Sends the invite friend status.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="roomId">The room identifier.</param>
        /// <param name="promptId">The prompt identifier.</param>
        /// <param name="showId">The show identifier.</param>
        /// <param name="episode">The episode.</param>
        /// <param name="season">The season.</param>
        /// <returns></returns>
        public async Task<InviteFriendStatusResponseModel> SendInviteFriendStatus(int userId, int roomId, int promptId, int showId, int episode, int season)
        {

            // Default InviteFriendStatusResponseModel returned on any failure.
            InviteFriendStatusResponseModel inviteFriendStatusResponseModel = new InviteFriendStatusResponseModel();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // Six integers go into one URL in a fixed order: userId in the path, then
                // RoomIdParam, PromptIdParam, ShowIdParam, EpisodeParam and SeasonParam, each
                // followed by its value. For example, 42, 7, 9, 12, 3 and 1 give endpoint + "42" +
                // RoomIdParam + "7" + PromptIdParam + "9" + ShowIdParam + "12" + EpisodeParam +
                // "3" + SeasonParam + "1".
                string sendInviteFriendStatusServiceURL = ApiBaseUrl + APIHelper.APIEndPointSendInviteFriendStatusURL + userId.ToString() + APIHelper.RoomIdParam + roomId.ToString() + APIHelper.PromptIdParam + promptId.ToString() + APIHelper.ShowIdParam + showId.ToString() + APIHelper.EpisodeParam + episode.ToString() + APIHelper.SeasonParam + season.ToString();
                HttpResponseMessage response = await APIServiceUtil.GetRequest(sendInviteFriendStatusServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        InviteFriendStatusResponseModel obj = JsonConvert.DeserializeObject<InviteFriendStatusResponseModel>(serverResponseData);
                        if (obj != null)
                        {

                            // The status object is returned only with a 200 envelope.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                inviteFriendStatusResponseModel = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("SendInviteFriendStatus", ex);
            }
            return inviteFriendStatusResponseModel;

        }

        /// <summary>
        /// Removes the friends.
        /// </summary>
        /// <param name="requestId">The request identifier.</param>
        /// <param name="receivedId">The received identifier.</param>
        /// <returns></returns>
        public async Task<ScreenNameCheckResponse> RemoveFriends(int requestId, int receivedId)
        {

            // The local name echoes the friend list, but the result is a ScreenNameCheckResponse
            // status envelope.
            ScreenNameCheckResponse getAllFriendListResponse = new ScreenNameCheckResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // requestId fills the path and receivedId follows APIHelper.ReceivedIdParam, e.g.
                // 42 and 51 give endpoint + "42" + ReceivedIdParam + "51". The removal is sent as
                // a GET.
                string removeFriendsServiceURL = ApiBaseUrl + APIHelper.APIEndPointRemoveFriendURL + requestId.ToString() + APIHelper.ReceivedIdParam + receivedId.ToString();
                HttpResponseMessage response = await APIServiceUtil.GetRequest(removeFriendsServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        ScreenNameCheckResponse obj = JsonConvert.DeserializeObject<ScreenNameCheckResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // A non-200 envelope leaves the default response, and no alert is
                            // shown.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                getAllFriendListResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("RemoveFriends", ex);
            }
            return getAllFriendListResponse;
        }

        /// <summary>
        /// Gets the room details to enter in live chat.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="roomId">The room identifier.</param>
        /// <returns></returns>
        public async Task<GetUserDetailsInChatRoomResponse> GetRoomDetailsToEnterInLiveChat(int userId, string roomId)
        {

            // Default GetUserDetailsInChatRoomResponse returned on any failure.
            GetUserDetailsInChatRoomResponse getUserDetailsInChatRoomResponse = new GetUserDetailsInChatRoomResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // roomId is a string in this method and is appended after RoomIdParam as given.
                // For example, userId 42 and roomId "7" give endpoint + "42" + RoomIdParam + "7".
                string getUserDetailsInChatRoomServiceURL = ApiBaseUrl + APIHelper.APIEndPointGetUserDetailsInChatRoomURL + userId.ToString() + APIHelper.RoomIdParam + roomId;
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getUserDetailsInChatRoomServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        GetUserDetailsInChatRoomResponse obj = JsonConvert.DeserializeObject<GetUserDetailsInChatRoomResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // The room details are passed on only with a 200 envelope.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                getUserDetailsInChatRoomResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("RemoveFriends", ex);
            }
            return getUserDetailsInChatRoomResponse;
        }

        /// <summary>
        /// Checks the friend or not.
        /// </summary>
        /// <param name="firstUserId">The first user identifier.</param>
        /// <param name="secondUserId">The second user identifier.</param>
        /// <returns></returns>
        public async Task<bool> CheckFriendOrNot(int firstUserId, int secondUserId)
        {

            // False covers every case other than a reply whose Data equals true, including network
            // errors and empty bodies.
            bool result = false;
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // Checks the pair in the order given, e.g. 42 and 51 give endpoint + "42" +
                // SecondFriendParam + "51". Whether the server treats the pair symmetrically is
                // not decided here.
                string getCheckFriendOrNotServiceURL = ApiBaseUrl + APIHelper.APIEndPointCheckFriendOrNotURL + firstUserId.ToString() + APIHelper.SecondFriendParam + secondUserId.ToString();
                HttpResponseMessage response = await APIServiceUtil.GetRequest(getCheckFriendOrNotServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        ScreenNameCheckResponse obj = JsonConvert.DeserializeObject<ScreenNameCheckResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // Only the Data field decides the result, and the envelope StatusCode
                            // is not consulted. A reply with Data equal to true counts as friends
                            // whatever its status value.
                            if (obj.Data.Equals(true))
                            {

                                result = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // Returns false explicitly on any exception.
                result = false;
                LogManager.Savelog("CheckFriendOrNot", ex);
            }
            return result;

        }

        /// <summary>
        /// Adds the user report.
        /// </summary>
        /// <param name="reportUserRequest">The report user request.</param>
        /// <returns></returns>
        public async Task<AddUserWatchingResponse> ReportUser(ReportUserRequestModel reportUserRequest)
        {

            // Default returned for a null request, a failed call or a rejected report.
            AddUserWatchingResponse addUserWatchingResponse = new AddUserWatchingResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);
                // The token is read before the null check. A null report makes no request and logs
                // nothing.
                if (reportUserRequest != null)
                {
                    // Only ReportBy and ReportedUserId are copied into the new model, which is
                    // serialized and posted.
                    using (ReportUserRequestModel reportUser = new ReportUserRequestModel())
                    {

                        reportUser.ReportBy = reportUserRequest.ReportBy;
                        reportUser.ReportedUserId = reportUserRequest.ReportedUserId;
                        string data = JsonConvert.SerializeObject(reportUser);

                        string reportUserServiceURL = ApiBaseUrl + APIHelper.APIEndPointReportUserURL;

                        /*
                         * get response
                         */
                        HttpResponseMessage response = await APIServiceUtil.PostRequest(reportUserServiceURL, data, apiToken).ConfigureAwait(true);
                        if (response.IsSuccessStatusCode)
                        {

                            // read response
                            var serverResponseData = response.Content.ReadAsStringAsync().Result;
                            if (!string.IsNullOrEmpty(serverResponseData))
                            {

                                // deserialize the response to get json data
                                AddUserWatchingResponse obj = JsonConvert.DeserializeObject<AddUserWatchingResponse>(serverResponseData);
                                if (obj != null)
                                {

                                    // A 200 envelope returns the server object. Otherwise the
                                    // server's Message is shown through DisplayAlert.
                                    if (obj.StatusCode == ((int)HttpStatusCode.OK))
                                    {

                                        addUserWatchingResponse = obj;
                                    }
                                    else
                                    {

                                        CommonUtils.DisplayAlert(obj.Message);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("ReportUser", ex);
            }
            return addUserWatchingResponse;
        }

        /// <summary>
        /// Adds the chat report.
        /// </summary>
        /// <param name="reportChatRequestModel">The report chat request model.</param>
        /// <returns></returns>
        public async Task<AddUserWatchingResponse> ReportChat(ReportChatRequestModel reportChatRequestModel)
        {

            // Default returned for a null request, a failed call or a rejected report.
            AddUserWatchingResponse addUserWatchingResponse = new AddUserWatchingResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);
                if (reportChatRequestModel != null)
                {
                    // Six fields are copied: the message id, the user id, the message text, the
                    // MessageReport and RoomReport values, and the room id. Nothing else from the
                    // caller's model is sent.
                    using (ReportChatRequestModel reportChat = new ReportChatRequestModel())
                    {

                        reportChat.MessageId = reportChatRequestModel.MessageId;
                        reportChat.UserId = reportChatRequestModel.UserId;
                        reportChat.Message = reportChatRequestModel.Message;
                        reportChat.MessageReport = reportChatRequestModel.MessageReport;
                        reportChat.RoomId = reportChatRequestModel.RoomId;
                        reportChat.RoomReport = reportChatRequestModel.RoomReport;

                        string data = JsonConvert.SerializeObject(reportChat);

                        string reportUserServiceURL = ApiBaseUrl + APIHelper.APIEndPointReportChatURL;

                        /*
                         * get response
                         */
                        HttpResponseMessage response = await APIServiceUtil.PostRequest(reportUserServiceURL, data, apiToken).ConfigureAwait(true);
                        if (response.IsSuccessStatusCode)
                        {

                            // read response
                            var serverResponseData = response.Content.ReadAsStringAsync().Result;
                            if (!string.IsNullOrEmpty(serverResponseData))
                            {

                                // deserialize the response to get json data
                                AddUserWatchingResponse obj = JsonConvert.DeserializeObject<AddUserWatchingResponse>(serverResponseData);
                                if (obj != null)
                                {

                                    // A 200 envelope returns the server object. Any other status
                                    // shows the server's Message and keeps the default.
                                    if (obj.StatusCode == ((int)HttpStatusCode.OK))
                                    {

                                        addUserWatchingResponse = obj;
                                    }
                                    else
                                    {

                                        CommonUtils.DisplayAlert(obj.Message);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("ReportUser", ex);
            }
            return addUserWatchingResponse;
        }

        /// <summary>
        /// Deletes the token of perticular user in db.
        /// </summary>
        /// <returns></returns>
        public async Task<ScreenNameCheckResponse> UserDeleteToken()
        {

            // The local name echoes the friend list, but the result is a ScreenNameCheckResponse
            // status envelope.
            ScreenNameCheckResponse getAllFriendListResponse = new ScreenNameCheckResponse();
            try
            {
                // get the api token
                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);

                // Always targets the signed-in user from CommonUtils.UserDetails. The stored token
                // is still sent with this request as its credential.
                string userDeleteTokenServiceURL = ApiBaseUrl + APIHelper.APIEndPointUserDeleteTokenURL + CommonUtils.UserDetails.UserId.ToString();

                /*
                 * get response
                 */
                HttpResponseMessage response = await APIServiceUtil.GetRequest(userDeleteTokenServiceURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        ScreenNameCheckResponse obj = JsonConvert.DeserializeObject<ScreenNameCheckResponse>(serverResponseData);
                        if (obj != null)
                        {

                            // The server object is passed on only with a 200 envelope.
                            if (obj.StatusCode == ((int)HttpStatusCode.OK))
                            {

                                getAllFriendListResponse = obj;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("UserDeleteToken", ex);
            }
            return getAllFriendListResponse;
        }

        /// <summary>
        /// Reads the server's IsPreventing flag. Any failure returns false, so a caller cannot tell
        /// an unreachable server from a flag that is off.
        /// </summary>
        public async Task<bool> GetNightfallStatusPrevent()
        {

            bool getNightfallStatusResponse = false;
            try
            {

                var apiToken = CommonUtils.GetPrefrences(AppResource.TokenText, null);
                // The endpoint takes no parameters. The stored token is the only caller-specific
                // value sent.
                string getNightfallURL = ApiBaseUrl + APIHelper.APIEndPointGetStatusPreventURL;

                HttpResponseMessage response = await APIServiceUtil.GetRequest(getNightfallURL, apiToken).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {

                    // read response
                    var serverResponseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(serverResponseData))
                    {

                        // deserialize the response to get json data
                        GetNightfallStatusResponse obj = JsonConvert.DeserializeObject<GetNightfallStatusResponse>(serverResponseData);
                        // There is no StatusCode check here: the flag is taken from any non-null
                        // reply.
                        if (obj != null)
                        {

                            // Assigning only when the flag is true gives the same result as
                            // copying IsPreventing directly, since the variable already starts
                            // false.
                            if(obj.IsPreventing)
                            {

                                getNightfallStatusResponse = obj.IsPreventing;  
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                LogManager.Savelog("GetNightfallStatusPrevent", ex);
            }
            return getNightfallStatusResponse;
        }
    }
}

/*
 * Wraps the app's REST calls for countries, sign-up and login, profiles, watching lists, shows,
 * prompts and chat rooms behind one lazily created ISharedServices instance. Each method builds a
 * URL from the fixed host plus an APIHelper endpoint and its parameters. It sends a GET or POST
 * through APIServiceUtil, usually with the token stored in preferences, and deserializes the JSON
 * body with Newtonsoft.Json. A deserialized model replaces the method's default-constructed return
 * value only when the HTTP status is a success, the body is non-empty and the model passes its
 * check, which is usually a StatusCode of 200. Exceptions are logged through LogManager.Savelog
 * and swallowed, so callers get the fallback value instead of an exception.
 */
#region NameSpace

using Braveno.APIServices.APIModel;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Braveno.APIServices.APIServiceGenric;
using Newtonsoft.Json;
using Braveno.Interfaces;
using Braveno.Utility;
using System.Net;
using Xamarin.Essentials;
using System.Net.Http;
using System.Linq;
using Braveno.Helper;

#endregion
namespace Braveno.Services
{
    /// <summary>
    /// SharedServices class
    /// </summary>
    public class SharedServices : ISharedServices
    {
        #region Static Variable
        /// <summary>
        /// Holds the one instance handed out by ServiceUtil. It stays null until the first access
        /// and is then reused for the rest of the process.
        /// </summary>
        static ISharedServices serviceUtil;
        #endregion
        /// <summary>
        /// Constructor of SharedServices
        /// </summary>
        private SharedServices()
        {
        }

        #region Public Methods

        /// <summary>
        /// get instance for serviceUtil
        /// </summary>
        public static ISharedServices ServiceUtil
        {
            get
            {
                // Lazy creation: the first read builds the instance and every later read returns
                // that same object. Because the constructor is private, this getter is the only
                // way other code obtains a SharedServices.
                if (serviceUtil == null)
                {
                    serviceUtil = new SharedServices();
                }
                return serviceUtil;
            }
        }
        /// <summary>
        /// GetAllCountryListData
        /// </summary>
        /// <returns></returns>
        public async Task<AllCountryResponseModel> GetAllCountryListData()
        {
            // Starts with an empty model so that a failed or rejected call still returns a
            // non-null object. Since nothing is thrown to the caller, a failure can only be
            // recognised from the returned object's contents.
            AllCountryResponseModel allCountryResponse = new AllCountryResponseModel();
            try
            {
                // The token stored in preferences under AppResource.TokenText is passed to
                // GetRequest; how it is attached to the HTTP request is decided inside
                // APIServiceUtil.
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                string url = "https://api.showchat.example/" + APIHelper.APIEndPointAllCountryListURL;
                // ConfigureAwait(true) resumes on the captured synchronization context, so the
                // rest of the method runs on the caller's context, for example the UI thread when
                // a page calls it.
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    // The body is read by blocking on Result after the response has arrived. It is
                    // parsed only when non-empty, so an empty success response leaves the default
                    // model in place.
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<AllCountryResponseModel>(responseData);
                        if (responseModel != null)
                        {
                            // The model is adopted only when the StatusCode inside the JSON is
                            // 200. An HTTP success whose body reports another status therefore
                            // still yields the empty default.
                            if (responseModel != null && responseModel.StatusCode == 200)
                            {
                                allCountryResponse = responseModel;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the request, the blocking read or the JSON parse is logged
                // under the method name and swallowed, and the default built at the start is
                // returned.
                Braveno.AppLog.LogManager.Savelog("GetAllCountryListData", ex);
            }
            return allCountryResponse;
        }
        /// <summary>
        /// UserSignUp
        /// </summary>
        /// <param name="signupRequest"></param>
        /// <returns></returns>
        public async Task<SignupResponse> UserSignUp(SignupRequest signupRequest)
        {
            // Same fallback pattern: a null request skips the call entirely and returns this empty
            // SignupResponse, as does a failed or rejected sign-up.
            SignupResponse signupResponse = new SignupResponse();
            try
            {
                if (signupRequest != null)
                {
                    // A new request object is filled field by field and serialized instead of the
                    // caller's instance. The using block disposes it once the call and all
                    // response handling inside it have finished.
                    using (SignupRequest signupRequestModel = new SignupRequest())
                    {
                        signupRequestModel.PhoneNumber = signupRequest.PhoneNumber;
                        signupRequestModel.Location = signupRequest.Location;
                        signupRequestModel.Country = signupRequest.Country;
                        signupRequestModel.Horoscope = signupRequest.Horoscope;
                        signupRequestModel.Generation = signupRequest.Generation;
                        signupRequestModel.Region = signupRequest.Region;
                        signupRequestModel.FederalRegion = signupRequest.FederalRegion;
                        // The security token is APIHelper.SecurityToken followed by the last four
                        // characters of the phone number; for example "0123456789" contributes
                        // "6789". A number shorter than four characters makes Substring throw
                        // ArgumentOutOfRangeException, and a null number throws
                        // NullReferenceException. Either way the catch logs it and the empty
                        // response is returned.
                        signupRequestModel.SecurityToken = APIHelper.SecurityToken + signupRequest.PhoneNumber.Substring(signupRequest.PhoneNumber.Length - 4, 4);
                        if (!string.IsNullOrEmpty(signupRequest.BirthDate))
                        {
                            // Dashes in the birth date become slashes, so "12-05-1990" is sent as
                            // "12/05/1990". A null or empty date leaves BirthDate at whatever the
                            // new model holds by default.
                            signupRequestModel.BirthDate = signupRequest.BirthDate.Contains("-") ? signupRequest.BirthDate.Replace("-", "/") : signupRequest.BirthDate;
                        }
                        signupRequestModel.IsResendOTP = signupRequest.IsResendOTP;
                        signupRequestModel.PhoneNumberConfirmed = signupRequest.PhoneNumberConfirmed;
                        signupRequestModel.UserName = signupRequest.UserName;
                        signupRequestModel.UserId = signupRequest.UserId;
                        signupRequestModel.Gender = signupRequest.Gender;
                        signupRequestModel.Email = signupRequest.Email;
                        signupRequestModel.IsActive = signupRequest.IsActive;
                        signupRequestModel.DeviceId = signupRequest.DeviceId;
                        signupRequestModel.DevicePlatform = signupRequest.DevicePlatform;

                        // The serialized JSON carries exactly the fields copied above.
                        string jsonContent = JsonConvert.SerializeObject(signupRequestModel);
                        string url = "https://api.showchat.example/" + APIHelper.APIEndPointSignUpURL;
                        // Sign-up is posted with an empty token rather than the stored one.
                        var response = await APIServiceUtil.PostRequest(url, jsonContent, string.Empty).ConfigureAwait(true);
                        if (response.IsSuccessStatusCode)
                        {
                            var responseData = response.Content.ReadAsStringAsync().Result;
                            if (!string.IsNullOrEmpty(responseData))
                            {
                                var responseModel = JsonConvert.DeserializeObject<SignupResponse>(responseData);
                                // Success is read from the nested CommonResponseModel.StatusCode,
                                // not from a top-level StatusCode as in most other responses here.
                                if (responseModel != null && responseModel.CommonResponseModel.StatusCode == 200)
                                {
                                    signupResponse = responseModel;
                                }
                                else
                                {
                                    // On rejection the server's message is shown. If the body
                                    // deserialized to null, the default response's
                                    // CommonResponseModel supplies the message instead. If that
                                    // property is null, the resulting exception is caught and
                                    // logged and no alert appears.
                                    CommonUtils.DisplayAlert((responseModel ?? signupResponse).CommonResponseModel.Message);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("UserSignUp", ex);

            }
            // Either the server's accepted response or the empty default; callers must inspect its
            // contents to tell which.
            return signupResponse;
        }

        /// <summary>
        /// UserLogin
        /// </summary>
        /// <param name="loginRequest"></param>
        /// <returns></returns>
        public async Task<LoginResponse> UserLogin(UserLoginRequest loginRequest)
        {
            // Same fallback shape as UserSignUp: an empty LoginResponse is returned for a null
            // request, a failed call or a rejected login.
            LoginResponse loginResponse = new LoginResponse();
            try
            {
                if (loginRequest != null)
                {
                    using (UserLoginRequest loginRequestModel = new UserLoginRequest())
                    {
                        loginRequestModel.MobileNo = loginRequest.MobileNo;
                        // A missing DeviceId is sent as an empty string, so the JSON carries ""
                        // for it rather than null.
                        loginRequestModel.DeviceId = loginRequest.DeviceId != null ? loginRequest.DeviceId : string.Empty;
                        loginRequestModel.EmailId = loginRequest.EmailId;
                        loginRequestModel.DevicePlatform = loginRequest.DevicePlatform;
                        // Built the same way as in UserSignUp: APIHelper.SecurityToken plus the
                        // last four characters of MobileNo. A null or too-short number throws, the
                        // exception is logged, and the empty response is returned.
                        loginRequestModel.SecurityToken = APIHelper.SecurityToken + loginRequest.MobileNo.Substring(loginRequest.MobileNo.Length - 4, 4);
                        string jsonContent = JsonConvert.SerializeObject(loginRequestModel);
                        string url = "https://api.showchat.example/" + APIHelper.APIEndPointLoginURL;
                        // Like sign-up, login is posted with an empty token, not the one in
                        // preferences.
                        var response = await APIServiceUtil.PostRequest(url, jsonContent, string.Empty).ConfigureAwait(true);
                        if (response.IsSuccessStatusCode)
                        {
                            var responseData = response.Content.ReadAsStringAsync().Result;
                            if (!string.IsNullOrEmpty(responseData))
                            {
                                var responseModel = JsonConvert.DeserializeObject<LoginResponse>(responseData);
                                // Login success is judged by the top-level StatusCode of the
                                // deserialized body.
                                if (responseModel != null && responseModel.StatusCode == 200)
                                {
                                    loginResponse = responseModel;
                                }
                                else
                                {
                                    // Any non-200 or null login result shows one fixed resource
                                    // message instead of the server's text, so the alert is the
                                    // same whatever the server reports.
                                    CommonUtils.DisplayAlert(AppResource.PleaseEnterValidNumberOrSignUpIfYouDontHaveText);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("UserLogin", ex);

            }
            // The caller receives the server's model only after a 200 body status; otherwise it
            // receives the empty default.
            return loginResponse;
        }
        /// <summary>
        /// GetUserProfileData
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<UserProfileResponse> GetUserProfileData(int userId)
        {
            // Returns an empty profile unless the profile endpoint answers with a body StatusCode
            // of 200.
            UserProfileResponse userProfileResponse = new UserProfileResponse();
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                // The user id is appended directly after the endpoint, so values such as 0 or
                // negatives are sent unchanged; for example userId 42 adds "42".
                string url = "https://api.showchat.example/" + APIHelper.APIEndGetProfileDataURL + userId.ToString();
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<UserProfileResponse>(responseData);
                        if (responseModel != null && responseModel.StatusCode == 200)
                        {
                            userProfileResponse = responseModel;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("GetUserProfileData", ex);
            }
            // The fallback model is returned after a non-success status, an empty body, a non-200
            // body status or an exception.
            return userProfileResponse;
        }
        /// <summary>
        /// UploadProfileDetails
        /// </summary>
        /// <param name="uploadProfileRequest"></param>
        /// <returns></returns>
        public async Task<CommonResponseModel> UploadProfileDetails(UploadProfileRequest uploadProfileRequest)
        {
            // An empty CommonResponseModel is returned for a null request, a non-success HTTP
            // status, an empty body or an exception.
            CommonResponseModel commonResponseModel = new CommonResponseModel();
            try
            {
                // The token is read before the null check, so it is read even when no request is
                // sent.
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                if (uploadProfileRequest != null)
                {

                    using (UploadProfileRequest profileRequestModel = new UploadProfileRequest())
                    {
                        profileRequestModel.UserId = uploadProfileRequest.UserId;
                        profileRequestModel.UserName = uploadProfileRequest.UserName;
                        profileRequestModel.Generation = uploadProfileRequest.Generation;
                        profileRequestModel.Region = uploadProfileRequest.Region;
                        // Country comes from CommonUtils.SelectedCountry rather than from the
                        // request, so any Country the caller set on the request is not sent.
                        profileRequestModel.Country = CommonUtils.SelectedCountry;
                        profileRequestModel.Horoscope = uploadProfileRequest.Horoscope;
                        profileRequestModel.Email = uploadProfileRequest.Email;
                        if (!string.IsNullOrEmpty(uploadProfileRequest.BirthDate))
                        {
                            // Uses the same dash-to-slash conversion of the birth date as
                            // UserSignUp.
                            profileRequestModel.BirthDate = uploadProfileRequest.BirthDate.Contains("-") ? uploadProfileRequest.BirthDate.Replace("-", "/") : uploadProfileRequest.BirthDate;
                        }
                        profileRequestModel.Gender = uploadProfileRequest.Gender;
                        profileRequestModel.Location = uploadProfileRequest.Location;
                        string jsonContent = JsonConvert.SerializeObject(profileRequestModel);
                        string url = "https://api.showchat.example/" + APIHelper.APIEndUpdateUserProfileURL;
                        // Unlike sign-up and login, the profile update is posted with the stored
                        // token.
                        var response = await APIServiceUtil.PostRequest(url, jsonContent, token).ConfigureAwait(true);
                        if (response.IsSuccessStatusCode)
                        {
                            var responseData = response.Content.ReadAsStringAsync().Result;
                            if (!string.IsNullOrEmpty(responseData))
                            {
                                var responseModel = JsonConvert.DeserializeObject<CommonResponseModel>(responseData);
                                // Any non-null body is returned whatever its StatusCode, so
                                // callers must check StatusCode and Message themselves to learn
                                // whether the update was accepted.
                                if (responseModel != null)
                                {
                                    commonResponseModel = responseModel;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("UploadProfileDetails", ex);

            }
            // Either the server's response, accepted or not, or the empty default.
            return commonResponseModel;
        }
        /// <summary>
        /// UploadWatchingList
        /// </summary>
        /// <param name="watchingListRequest"></param>
        /// <returns></returns>
        public async Task<AddUserWatchingResponse> UploadWatchingList(WatchingListRequest watchingListRequest)
        {
            // The AddUserWatchingResponse stays empty for a null request, a failed call, an empty
            // body or a rejection.
            AddUserWatchingResponse addUserWatchingResponse = new AddUserWatchingResponse();
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                if (watchingListRequest != null)
                {
                    using (WatchingListRequest watchingRequestModel = new WatchingListRequest())
                    {
                        // UserWatchingList is the only field carried over into the new request.
                        watchingRequestModel.UserWatchingList = watchingListRequest.UserWatchingList;
                        string jsonContent = JsonConvert.SerializeObject(watchingRequestModel);
                        string url = "https://api.showchat.example/" + APIHelper.APIEndPointUploadWatchingListURL;
                        // Posted with the stored token.
                        var response = await APIServiceUtil.PostRequest(url, jsonContent, token).ConfigureAwait(true);
                        if (response.IsSuccessStatusCode)
                        {
                            var responseData = response.Content.ReadAsStringAsync().Result;
                            if (!string.IsNullOrEmpty(responseData))
                            {
                                var responseModel = JsonConvert.DeserializeObject<AddUserWatchingResponse>(responseData);
                                if (responseModel != null && responseModel.StatusCode == 200)
                                {
                                    addUserWatchingResponse = responseModel;
                                }
                                else
                                {
                                    // On rejection the server's Message is shown. When the body
                                    // deserialized to null, reading Message throws, and the catch
                                    // logs the exception without showing an alert.
                                    CommonUtils.DisplayAlert(responseModel.Message);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("UploadWatchingList", ex);

            }
            // Holds the accepted response only when the body StatusCode was 200.
            return addUserWatchingResponse;
        }
        /// <summary>
        /// GetAllWatchingShows
        /// </summary>
        /// <param name="item"></param>
        /// <param name="searchKey"></param>
        /// <returns></returns>
        public async Task<GetAllWatchingResponse> GetAllWatchingShows(int item, string searchKey)
        {
            // Returns the empty response unless the pagination endpoint answers with a body
            // StatusCode of 200.
            GetAllWatchingResponse getAllWatchingResponse = new GetAllWatchingResponse();
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                // The URL is assigned on the next statement; this initial value is never sent.
                string url = string.Empty;
                // item is placed straight after the pagination endpoint, and searchKey follows
                // SearchKeyParam URL-encoded. A null searchKey adds nothing after the parameter name.
                url = "https://api.showchat.example/" + APIHelper.APIEndGetAllSmallerDataListPaginationURL + item.ToString() + APIHelper.SearchKeyParam + WebUtility.UrlEncode(searchKey);
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<GetAllWatchingResponse>(responseData);
                        if (responseModel != null && responseModel.StatusCode == 200)
                        {
                            getAllWatchingResponse = responseModel;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("GetAllWatchingShows", ex);

            }
            // The default is returned on any failure, so an empty page and a failed request both
            // come back without data.
            return getAllWatchingResponse;
        }
        /// <summary>
        /// GetAllBantrableShows
        /// </summary>
        /// <param name="item"></param>
        /// <param name="searchKey"></param>
        /// <returns></returns>
        public async Task<GetAllWatchingResponse> GetAllBantrableShows(int item, string searchKey)
        {
            // Mirrors GetAllWatchingShows, including the fallback to an empty response unless the
            // body StatusCode is 200.
            GetAllWatchingResponse getAllWatchingResponse = new GetAllWatchingResponse();
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                string url = string.Empty;
                // Same URL layout as GetAllWatchingShows, pointed at the bantrable-shows
                // pagination endpoint: the page value comes right after the endpoint, and the
                // URL-encoded search key follows SearchKeyParam.
                url = "https://api.showchat.example/" + APIHelper.APIEndGetAllBantrableShowsPaginationURL + item.ToString() + APIHelper.SearchKeyParam + WebUtility.UrlEncode(searchKey);
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<GetAllWatchingResponse>(responseData);
                        if (responseModel != null && responseModel.StatusCode == 200)
                        {
                            getAllWatchingResponse = responseModel;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("GetAllBantrableShows", ex);

            }
            // The empty default is returned after any failure or non-200 body status.
            return getAllWatchingResponse;
        }
        /// <summary>
        /// IsScreenNameValid
        /// </summary>
        /// <param name="screenName"></param>
        /// <returns></returns>
        public async Task<bool> IsScreenNameValid(string screenName)
        {
            // Defaults to false, so any failure reads to the caller as an invalid screen name.
            bool isScreenNameValid = false;
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                // The screen name is appended as given, without URL encoding, directly after the
                // endpoint.
                string url = "https://api.showchat.example/" + APIHelper.APIEndPointIsUserValidURL + screenName;
                // A GET carrying the stored token; no body is sent.
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<ScreenNameCheckResponse>(responseData);
                        if (responseModel != null)
                        {
                            // Only a Data value equal to true marks the name valid; any other
                            // value leaves the result false.
                            if (responseModel.Data.Equals(true))
                            {
                                isScreenNameValid = true;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Resets to false on failure, so a network error and an unavailable name look the
                // same to the caller.
                isScreenNameValid = false;
                Braveno.AppLog.LogManager.Savelog("IsScreenNameValid", ex);
            }
            return isScreenNameValid;
        }
        /// <summary>
        /// IsPhoneNumberValid
        /// </summary>
        /// <param name="checkPhoneNumberRequest"></param>
        /// <returns></returns>
        public async Task<bool> IsPhoneNumberValid(CheckPhoneNumberRequest checkPhoneNumberRequest)
        {
            // Defaults to false; a null request returns false without any call.
            bool isPhoneNumberValid = false;
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                if (checkPhoneNumberRequest != null)
                {
                    using (CheckPhoneNumberRequest checkPhoneNumberModel = new CheckPhoneNumberRequest())
                    {
                        // Only the mobile number is sent in the check request.
                        checkPhoneNumberModel.MobileNo = checkPhoneNumberRequest.MobileNo;
                        string jsonContent = JsonConvert.SerializeObject(checkPhoneNumberModel);
                        string url = "https://api.showchat.example/" + APIHelper.APIEndPointIsPhoneNumberValidURL;
                        // Posted with the stored token.
                        var response = await APIServiceUtil.PostRequest(url, jsonContent, token).ConfigureAwait(true);
                        if (response.IsSuccessStatusCode)
                        {
                            var responseData = response.Content.ReadAsStringAsync().Result;
                            if (!string.IsNullOrEmpty(responseData))
                            {
                                var responseModel = JsonConvert.DeserializeObject<CheckPhoneResponse>(responseData);
                                // Valid only when Data is true. A non-success HTTP status, an
                                // empty body or a null model all leave the result false.
                                if (responseModel != null && responseModel.Data == true)
                                {
                                    isPhoneNumberValid = true;
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception resets the result to false before it is logged.
                isPhoneNumberValid = false;
                Braveno.AppLog.LogManager.Savelog("IsScreenNameValid", ex);
            }
            return isPhoneNumberValid;
        }
        /// <summary>
        /// GetShowWatchingListByUserId
        /// </summary>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public async Task<GetAllWatchingResponse> GetShowWatchingListByUserId(string UserId)
        {
            // Same fallback as the other list reads: the result stays empty unless the body
            // StatusCode is 200.
            GetAllWatchingResponse getAllWatchingResponse = new GetAllWatchingResponse();
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                // UserId is a string here and is appended after the endpoint as given, without
                // encoding.
                string url = "https://api.showchat.example/" + APIHelper.APIEndGetShowWatchingListByUserIdURL + UserId;
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<GetAllWatchingResponse>(responseData);
                        if (responseModel != null && responseModel.StatusCode == 200)
                        {
                            getAllWatchingResponse = responseModel;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("GetAllWatchingShows", ex);

            }
            return getAllWatchingResponse;
        }
        /// <summary>
        /// GetWatchingList
        /// </summary>
        /// <param name="showType"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<GetWatchingListResponse> GetWatchingList(int showType, int userId)
        {
            // Empty unless the body StatusCode is 200.
            GetWatchingListResponse getWatchingListResponse = new GetWatchingListResponse();
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                // The user id follows the endpoint and the show type follows ShowtypeParam; for
                // example userId 7 and showType 2 give the endpoint, then "7", then ShowtypeParam,
                // then "2".
                string url = "https://api.showchat.example/" + APIHelper.APIEndPointGetUserWatchingListURL + userId.ToString() + APIHelper.ShowtypeParam + showType.ToString();
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<GetWatchingListResponse>(responseData);
                        if (responseModel != null && responseModel.StatusCode == 200)
                        {
                            getWatchingListResponse = responseModel;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("GetWatchingList", ex);

            }
            // The empty default is returned on any failure.
            return getWatchingListResponse;
        }
        /// <summary>
        /// GetFeaturedShowList
        /// </summary>
        /// <returns></returns>
        public async Task<FeaturedShowListResponse> GetFeaturedShowList()
        {
            // The featured list stays empty unless the body StatusCode is 200; the request carries
            // no parameters beyond the token.
            FeaturedShowListResponse featuredShowListResponse = new FeaturedShowListResponse();
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                string url = "https://api.showchat.example/" + APIHelper.APIEndPointGetFeaturedShowListURL;
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<FeaturedShowListResponse>(responseData);
                        if (responseModel != null && responseModel.StatusCode == 200)
                        {
                            featuredShowListResponse = responseModel;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("GetFeaturedShowList", ex);
            }


            // The empty default is returned after any failure.
            return featuredShowListResponse;
        }
        /// <summary>
        /// GetBravenoStuffPicksShow
        /// </summary>
        /// <returns></returns>
        public async Task<BravenoStuffPicksShowListResponse> GetBravenoStuffPicksShow()
        {
            // The staff picks list uses the same pattern: the default model survives any failure
            // or non-200 body status.
            BravenoStuffPicksShowListResponse bravenoStuffPicksShowListResponse = new BravenoStuffPicksShowListResponse();

            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                string url = "https://api.showchat.example/" + APIHelper.APIEndPointGetBravenoStaffPicksShowListURL;
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<BravenoStuffPicksShowListResponse>(responseData);
                        if (responseModel != null && responseModel.StatusCode == 200)
                        {
                            bravenoStuffPicksShowListResponse = responseModel;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("GetBravenoStuffPicksShow", ex);

            }


            // Only a 200 body status replaces the empty default.
            return bravenoStuffPicksShowListResponse;
        }
        /// <summary>
        /// GetTrendingShowList
        /// </summary>
        /// <returns></returns>
        public async Task<GetTrendigListResponse> GetTrendingShowList()
        {


            // The trending list likewise replaces the default only when the body StatusCode is
            // 200.
            GetTrendigListResponse getTrendigListResponse = new GetTrendigListResponse();
            try
            {

                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                string url = "https://api.showchat.example/" + APIHelper.APIEndGetTrendingListURL;
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<GetTrendigListResponse>(responseData);
                        if (responseModel != null && responseModel.StatusCode == 200)
                        {
                            getTrendigListResponse = responseModel;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("GetTrendingShowList", ex);
            }
            // The empty default is returned after any failure.
            return getTrendigListResponse;
        }
        /// <summary>
        /// GetHowMuchWatchedDataByShowIdAndUserId
        /// </summary>
        /// <param name="showId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public async Task<HowMuchWatchedResponseModel> GetHowMuchWatchedDataByShowIdAndUserId(int showId, int userId)
        {
            // Falls back to an empty model unless the body StatusCode is 200.
            HowMuchWatchedResponseModel howMuchWatchedResponse = new HowMuchWatchedResponseModel();
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                // The show id follows the endpoint and the user id follows UserIdParam; for
                // example showId 12 and userId 7 give the endpoint, then "12", then UserIdParam,
                // then "7".
                string url = "https://api.showchat.example/" + APIHelper.APIEndPointHowMuchWatchedByShowIdAndUserIdURL + showId.ToString() + APIHelper.UserIdParam + userId.ToString();
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<HowMuchWatchedResponseModel>(responseData);
                        if (responseModel != null && responseModel.StatusCode == 200)
                        {
                            howMuchWatchedResponse = responseModel;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("GetHowMuchWatchedDataByShowIdAndUserId", ex);
            }
            return howMuchWatchedResponse;
        }
        /// <summary>
        /// AddHowMuchUserWatched
        /// </summary>
        /// <param name="addHowMuchWatchedRequest"></param>
        /// <returns></returns>
        public async Task<ScreenNameCheckResponse> AddHowMuchUserWatched(AddHowMuchWatchedRequest addHowMuchWatchedRequest)
        {
            // The result type is ScreenNameCheckResponse. It stays empty for a null request, a
            // failed call, an empty body or a rejection.
            ScreenNameCheckResponse commonResponseModel = new ScreenNameCheckResponse();
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                if (addHowMuchWatchedRequest != null)
                {

                    using (AddHowMuchWatchedRequest addHowMuchWatchedModel = new AddHowMuchWatchedRequest())
                    {
                        // UserId is taken from CommonUtils.UserDetails rather than from the
                        // request, so that value must be set before calling. If it is null, the
                        // exception is caught and the empty response returned.
                        addHowMuchWatchedModel.UserId = CommonUtils.UserDetails.UserId;
                        addHowMuchWatchedModel.ShowId = addHowMuchWatchedRequest.ShowId;
                        addHowMuchWatchedModel.Episode = addHowMuchWatchedRequest.Episode;
                        addHowMuchWatchedModel.Season = addHowMuchWatchedRequest.Season;
                        addHowMuchWatchedModel.EpisodeName = addHowMuchWatchedRequest.EpisodeName;
                        string jsonContent = JsonConvert.SerializeObject(addHowMuchWatchedModel);
                        string url = "https://api.showchat.example/" + APIHelper.APIEndAddHowMuchWatchedURL;
                        // Posted with the stored token.
                        var response = await APIServiceUtil.PostRequest(url, jsonContent, token).ConfigureAwait(true);
                        if (response.IsSuccessStatusCode)
                        {
                            var responseData = response.Content.ReadAsStringAsync().Result;
                            if (!string.IsNullOrEmpty(responseData))
                            {
                                var responseModel = JsonConvert.DeserializeObject<ScreenNameCheckResponse>(responseData);
                                if (responseModel != null && responseModel.StatusCode == 200)
                                {
                                    commonResponseModel = responseModel;
                                }
                                else
                                {
                                    // On rejection the server's Message is shown. A null
                                    // deserialized body throws here, and the exception is logged
                                    // instead of alerted.
                                    CommonUtils.DisplayAlert(responseModel.Message);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("UploadWatchingList", ex);

            }
            return commonResponseModel;
        }
        /// <summary>
        /// GetPromptDetails
        /// </summary>
        /// <param name="showName"></param>
        /// <param name="seasonNumber"></param>
        /// <param name="episodeNumber"></param>
        /// <returns></returns>
        public async Task<GetPromptDetailResponse> GetPromptDetails(string showName, int seasonNumber, int episodeNumber)
        {
            // Returns an empty response unless the body StatusCode is 200.
            GetPromptDetailResponse getPromptDetailResponse = new GetPromptDetailResponse();
            try
            {
                // The URL built next also reads CommonUtils.UserDetails.UserId. A null UserDetails
                // therefore throws while the URL is built, and the empty response is returned.
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                // The show name is URL-encoded before it is appended, so characters such as
                // spaces or ampersands stay within its value. The season, episode and current
                // user id follow through the APIHelper query parameters.
                string url = "https://api.showchat.example/" + APIHelper.APIEndGetAllPromptDataURL + WebUtility.UrlEncode(showName) + APIHelper.SeasonParam + seasonNumber.ToString() + APIHelper.EpisodeParam + episodeNumber.ToString() + APIHelper.UserIdParam + CommonUtils.UserDetails.UserId.ToString();
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<GetPromptDetailResponse>(responseData);
                        if (responseModel != null && responseModel.StatusCode == 200)
                        {
                            getPromptDetailResponse = responseModel;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("GetPromptDetails", ex);

            }

            // The default is returned after any failure.
            return getPromptDetailResponse;
        }

        /// <summary>
        /// RightSwipeCreateChattingRoom
        /// </summary>
        /// <param name="createChattingRoomRequest"></param>
        /// <returns></returns>
        public async Task<CreateRoomResponseModel> RightSwipeCreateChattingRoom(RightSwipeCreateChattingRoomRequest createChattingRoomRequest)
        {
            // An empty response is returned when there is no internet access, the request is null,
            // or the call fails or is rejected.
            CreateRoomResponseModel createRoomResponseModel = new CreateRoomResponseModel();
            try
            {
                // The connectivity check runs first. Without NetworkAccess.Internet, no request is
                // built or sent and nothing is logged or shown.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                    if (createChattingRoomRequest != null)
                    {
                        using (RightSwipeCreateChattingRoomRequest createChattingRoomModel = new RightSwipeCreateChattingRoomRequest())
                        {
                            createChattingRoomModel.Author = createChattingRoomRequest.Author;
                            createChattingRoomModel.UserId = createChattingRoomRequest.UserId;
                            createChattingRoomModel.PromptId = createChattingRoomRequest.PromptId;
                            createChattingRoomModel.Episode = createChattingRoomRequest.Episode;
                            createChattingRoomModel.Season = createChattingRoomRequest.Season;
                            createChattingRoomModel.ShowId = createChattingRoomRequest.ShowId;
                            // Room size and status are set to 5 and true here, whatever the caller
                            // put in the request.
                            createChattingRoomModel.RoomSize = 5;
                            createChattingRoomModel.Status = true;
                            createChattingRoomModel.IsSendNotification = createChattingRoomRequest.IsSendNotification;
                            string jsonContent = JsonConvert.SerializeObject(createChattingRoomModel);
                            string url = "https://api.showchat.example/" + APIHelper.APIEndRightSwipeCreateChattingRoomURL;
                            // Posted with the stored token.
                            var response = await APIServiceUtil.PostRequest(url, jsonContent, token).ConfigureAwait(true);
                            if (response.IsSuccessStatusCode)
                            {
                                var responseData = response.Content.ReadAsStringAsync().Result;
                                if (!string.IsNullOrEmpty(responseData))
                                {
                                    var responseModel = JsonConvert.DeserializeObject<CreateRoomResponseModel>(responseData);
                                    if (responseModel != null && responseModel.StatusCode == 200)
                                    {
                                        createRoomResponseModel = responseModel;
                                    }
                                    else
                                    {
                                        // On rejection the server's Message is shown. A null body
                                        // throws here, and the exception is logged instead.
                                        CommonUtils.DisplayAlert(responseModel.Message);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("UploadWatchingList", ex);

            }
            return createRoomResponseModel;
        }
        /// <summary>
        /// GetGroupChattingDetails
        /// </summary>
        /// <param name="roomId"></param>
        /// <returns></returns>
        public async Task<GetGroupChattingResponse> GetGroupChattingDetails(int roomId)
        {
            // Empty unless the body StatusCode is 200.
            GetGroupChattingResponse getGroupChattingResponse = new GetGroupChattingResponse();
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                // The room id follows the endpoint and the current user's id follows UserIdParam;
                // for example room 40 and user 7 give the endpoint, then "40", then UserIdParam,
                // then "7".
                string url = "https://api.showchat.example/" + APIHelper.APIEndGetGroupChattingDetailsURL + roomId.ToString() + APIHelper.UserIdParam + CommonUtils.UserDetails.UserId.ToString();
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<GetGroupChattingResponse>(responseData);
                        if (responseModel != null && responseModel.StatusCode == 200)
                        {
                            getGroupChattingResponse = responseModel;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("GetGroupChattingDetails", ex);

            }
            return getGroupChattingResponse;
        }
        /// <summary>
        /// ActiveDeactiveUser
        /// </summary>
        /// <returns></returns>
        public async Task<ScreenNameCheckResponse> ActiveDeactiveUser()
        {
            // Acts on the current user from CommonUtils.UserDetails. The default model is returned
            // unless the body StatusCode is 200.
            ScreenNameCheckResponse commonResponseModel = new ScreenNameCheckResponse();
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                // FlagValueParam is appended with nothing after it, so whatever flag it carries
                // comes entirely from that constant.
                string url = "https://api.showchat.example/" + APIHelper.APIEndPointActiveDeactiveURL + CommonUtils.UserDetails.UserId.ToString() + APIHelper.FlagValueParam;
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<ScreenNameCheckResponse>(responseData);
                        if (responseModel != null && responseModel.StatusCode == 200)
                        {
                            commonResponseModel = responseModel;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("ActiveDeactiveUser", ex);

            }
            return commonResponseModel;
        }
        /// <summary>
        /// ExitRoom
        /// </summary>
        /// <param name="promptId"></param>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public async Task<ScreenNameCheckResponse> ExitRoom(int promptId, int groupId)
        {
            // Unlike the other methods, this one returns null when an exception occurs. A
            // non-success status or a rejected body still yields the empty model.
            ScreenNameCheckResponse commonResponseModel = new ScreenNameCheckResponse();
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                // Parameters are joined in a fixed order: the user id, PromptIdParam and the
                // prompt id, FlagValueParam, GroupIdParam and the group id, then UserNameParam and
                // the user name. The user name is appended without URL encoding.
                string url = "https://api.showchat.example/" + APIHelper.APIEndPointExitRoomURL + CommonUtils.UserDetails.UserId.ToString() + APIHelper.PromptIdParam + promptId.ToString() + APIHelper.FlagValueParam + APIHelper.GroupIdParam + groupId.ToString() + APIHelper.UserNameParam + CommonUtils.UserDetails.UserName;
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        var responseModel = JsonConvert.DeserializeObject<ScreenNameCheckResponse>(responseData);
                        if (responseModel != null && responseModel.StatusCode == 200)
                        {
                            commonResponseModel = responseModel;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Setting null lets callers tell an exception apart from a rejected call, so
                // callers must check for null before reading the result.
                commonResponseModel = null;
                Braveno.AppLog.LogManager.Savelog("ExitRoom", ex);

            }
            return commonResponseModel;
        }
        /// <summary>
        /// UserAddShowInProfile
        /// </summary>
        /// <param name="addShowInProfileRequestModel"></param>
        /// <returns></returns>
        public async Task<AddUserWatchingResponse> UserAddShowInProfile(AddShowInProfileRequestModel addShowInProfileRequestModel)
        {
            // Any non-null deserialized body is returned whatever its StatusCode. The default
            // remains only for a null request, a failed call or an empty body.
            AddUserWatchingResponse addUserWatchingResponse = new AddUserWatchingResponse();
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                if (addShowInProfileRequestModel != null)
                {

                    using (AddShowInProfileRequestModel addShowRequestModel = new AddShowInProfileRequestModel())
                    {
                        addShowRequestModel.UserId = addShowInProfileRequestModel.UserId;
                        addShowRequestModel.UserName = addShowInProfileRequestModel.UserName;
                        addShowRequestModel.ShowName = addShowInProfileRequestModel.ShowName;
                        string jsonContent = JsonConvert.SerializeObject(addShowInProfileRequestModel);
                        string url = "https://api.showchat.example/" + APIHelper.APIEndPointAddShowToProfileURL;
                        // Posted with the stored token.
                        var response = await APIServiceUtil.PostRequest(url, jsonContent, token).ConfigureAwait(true);
                        if (response.IsSuccessStatusCode)
                        {
                            var responseData = response.Content.ReadAsStringAsync().Result;
                            if (!string.IsNullOrEmpty(responseData))
                            {
                                var responseModel = JsonConvert.DeserializeObject<AddUserWatchingResponse>(responseData);
                                if (responseModel != null)
                                {
                                    addUserWatchingResponse = responseModel;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Braveno.AppLog.LogManager.Savelog("addUserWatchingResponse", ex);

            }
            return addUserWatchingResponse;
        }
        /// <summary>
        /// IsChatRoomExist
        /// </summary>
        /// <param name="roomId"></param>
        /// <param name="userID"></param>
        /// <returns></returns>
        public async Task<bool> IsChatRoomExist(string roomId, int userID)
        {
            // Defaults to false, and any exception resets it to false.
            bool isChatRoomExist = false;
            try
            {
                string token = CommonUtils.GetPrefrences(AppResource.TokenText);
                // The user id follows the endpoint, and the room id, a string, follows RoomIdParam
                // without encoding.
                string url = "https://api.showchat.example/" + APIHelper.APIEndPointGetUserExistOrNotInRoomURL + userID.ToString() + APIHelper.RoomIdParam + roomId;
                var response = await APIServiceUtil.GetRequest(url, token).ConfigureAwait(true);
                if (response.IsSuccessStatusCode)
                {
                    var responseData = response.Content.ReadAsStringAsync().Result;
                    if (!string.IsNullOrEmpty(responseData))
                    {
                        // The response is read as CheckPhoneResponse, and only its boolean Data is
                        // used.
                        var responseModel = JsonConvert.DeserializeObject<CheckPhoneResponse>(responseData);
                        if (responseModel != null)
                        {
                            // Data being true means the user was found in the room. False, an
                            // empty body or any failure returns false.
                            if (responseModel.Data)
                            {
                                isChatRoomExist = true;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                isChatRoomExist = false;
                Braveno.AppLog.LogManager.Savelog("IsChatRoomExist", ex);
            }
            return isChatRoomExist;
        }
        #endregion
    }
}

/*
 * Sends a nickname that the current user sets for a friend to the backend and hands back the
 * server's reply. Callers reach the class only through FriendsServiceUtil, which creates a single
 * instance on first read. SetNickNameForFriend copies the request into a fresh model, serializes
 * it to JSON and posts it with the token saved in preferences. It keeps the parsed reply only when
 * the HTTP call succeeds and the body's own StatusCode is 200. Otherwise, including after a logged
 * exception, it returns an empty response.
 */
using Braveno.APIServices.APIModel;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.APIServices.APIServiceGenric;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Interfaces;
using Braveno.Services.AmplitudeServices;
using Braveno.Utility;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Braveno.Services
{
    public class FriendsDetailsServices : IFriendsDetailsServices
    {
        /// <summary>
        /// Backing field for the shared instance; it stays null until FriendsServiceUtil is first
        /// read.
        /// </summary>
        private static IFriendsDetailsServices friendsServiceUtil;

        public static IFriendsDetailsServices FriendsServiceUtil
        {
            get
            {
                if (friendsServiceUtil == null)
                {
                    friendsServiceUtil = new FriendsDetailsServices();
                }

                return friendsServiceUtil;
            }
        }

        /// <summary>
        /// Private, so every instance comes from FriendsServiceUtil.
        /// </summary>
        private FriendsDetailsServices()
        {
        }

        /// <summary>
        /// Never returns null: a null request, failed HTTP call, empty body, unparsable reply or
        /// non-200 StatusCode all give the default-constructed response.
        /// </summary>
        public async Task<SetFriendNickNameResponse> SetNickNameForFriend(SetNickNameRequest setNickNameRequest)
        {
            SetFriendNickNameResponse setFriendNickNameResponse = new SetFriendNickNameResponse();
            try
            {
                if (setNickNameRequest != null)
                {
                    // Only Nickname and the two user ids are copied into the posted model, which
                    // is disposed when the block ends.
                    using (SetNickNameRequest setNickNameRequestModel = new SetNickNameRequest())
                    {
                        // Null when nothing is stored under the token key; it is passed on to
                        // PostRequest unchanged.
                        string token = CommonUtils.GetPrefrences(AppResource.TokenText, null);
                        setNickNameRequestModel.Nickname = setNickNameRequest.Nickname;
                        setNickNameRequestModel.ReceivedtUserId = setNickNameRequest.ReceivedtUserId;
                        setNickNameRequestModel.RequestUserId = setNickNameRequest.RequestUserId;

                        string serializedRequestModel = JsonConvert.SerializeObject(setNickNameRequestModel);
                        string url = "https://api.showtalk.example/" + APIHelper.APIEndPointSetNicknameForFriendURL;
                        var httpResponse = await APIServiceUtil.PostRequest(url, serializedRequestModel, token).ConfigureAwait(true);
                        if (httpResponse.IsSuccessStatusCode)
                        {
                            var result = httpResponse.Content.ReadAsStringAsync().Result;
                            if (!string.IsNullOrEmpty(result))
                            {
                                var response = JsonConvert.DeserializeObject<SetFriendNickNameResponse>(result);
                                if (response != null)
                                {
                                    // An HTTP 200 whose body carries StatusCode 400 still leaves
                                    // the empty default response.
                                    if (response.StatusCode == 200)
                                    {
                                        setFriendNickNameResponse = response;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged under the method name and not rethrown.
                LogManager.Savelog(nameof(SetNickNameForFriend), ex);
            }

            return setFriendNickNameResponse;
        }
    }
}

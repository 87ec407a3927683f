// Stand-in for the app's backend: every REST endpoint in APIHelper, answered from the Store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Braveno.APIServices.APIModel;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.APIServices.APIServiceGenric;
using Braveno.Helper;
using Braveno.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Braveno.Server
{
    public static class Api
    {
        const int ShowPageSize = 20;
        const int FriendPageSize = 20;
        static readonly Random random = new Random();

        static Store store;
        static IHubContext<ChatHub> chatHub;

        public static void Map(WebApplication app)
        {
            store = app.Services.GetRequiredService<Store>();
            chatHub = app.Services.GetRequiredService<IHubContext<ChatHub>>();

            // Users
            Get(app, APIHelper.APIEndPointAllCountryListURL, r => new AllCountryResponseModel
            {
                StatusCode = 200,
                Data = store.Countries.Select(x => new AllCountryNameModel { Id = x.Id, CountryName = x.CountryName, CountryCode = x.CountryCode }).ToList()
            });
            Post<SignupRequest>(app, APIHelper.APIEndPointSignUpURL, SignUp);
            Post<UserLoginRequest>(app, APIHelper.APIEndPointLoginURL, Login);
            Get(app, APIHelper.APIEndGetProfileDataURL, r =>
            {
                var user = store.FindUser(Int(r, APIHelper.APIEndGetProfileDataURL));
                if (user == null)
                {
                    return new UserProfileResponse { StatusCode = 404 };
                }
                return new UserProfileResponse
                {
                    StatusCode = 200,
                    UserDetails = new UserProfileDetails { UserName = user.UserName, Country = user.Country, Location = user.Location, Gender = user.Gender, Horoscope = user.Horoscope, Age = user.Age, DateOfBirth = user.BirthDate }
                };
            });
            Post<UploadProfileRequest>(app, APIHelper.APIEndUpdateUserProfileURL, UpdateProfile);
            Get(app, APIHelper.APIEndPointIsUserValidURL, r => new ScreenNameCheckResponse
            {
                StatusCode = 200,
                Data = !store.Users.Any(x => string.Equals(x.UserName, Str(r, APIHelper.APIEndPointIsUserValidURL), StringComparison.OrdinalIgnoreCase))
            });
            Post<CheckPhoneNumberRequest>(app, APIHelper.APIEndPointIsPhoneNumberValidURL, (r, body) => new CheckPhoneResponse
            {
                StatusCode = 200,
                Data = FindByPhone(body?.MobileNo)?.IsActive == true
            });
            Get(app, APIHelper.APIEndPointDeleteAccountURL, DeleteAccount);
            Get(app, APIHelper.APIEndPointActiveDeactiveURL, r =>
            {
                var user = store.FindUser(Int(r, APIHelper.APIEndPointActiveDeactiveURL));
                if (user == null)
                {
                    return Status(404, "User not found");
                }
                user.IsActive = !string.Equals(Str(r, APIHelper.FlagValueParam), "true", StringComparison.OrdinalIgnoreCase);
                return Status(200, user.IsActive ? "Account activated" : "Account deactivated");
            });
            Get(app, APIHelper.APIEndPointUserDeleteTokenURL, r =>
            {
                var user = store.FindUser(Int(r, APIHelper.APIEndPointUserDeleteTokenURL));
                if (user == null)
                {
                    return Status(404, "User not found");
                }
                user.Token = null;
                user.DeviceId = null;
                return Status(200, "Signed out");
            });
            Post<SaveDeviceIdRequest>(app, APIHelper.APIEndPointSaveUserDeviceIdURL, (r, body) =>
            {
                var user = store.FindUser(body.UserId);
                if (user == null)
                {
                    return new AddUserWatchingResponse { StatusCode = 404, Message = "User not found" };
                }
                user.DeviceId = body.DeviceId;
                return new AddUserWatchingResponse { StatusCode = 200, Message = "Device saved" };
            });
            Get(app, APIHelper.APIEndPointGetStatusPreventURL, r => new { StatusCode = 200, IsPreventing = store.NightfallIsPreventing });
            Post<ReportUserRequestModel>(app, APIHelper.APIEndPointReportUserURL, (r, body) =>
            {
                if (store.FindUser(body.ReportedUserId) == null)
                {
                    return new AddUserWatchingResponse { StatusCode = 404, Message = "User not found" };
                }
                store.Reports.Add(new Report { ReportBy = body.ReportBy, ReportedUserId = body.ReportedUserId, CreatedDate = DateTime.UtcNow });
                return new AddUserWatchingResponse { StatusCode = 200, Message = "The user has been reported" };
            });
            Get(app, APIHelper.APIEndPointGetGenrePercentageURL, r => GenrePercentage(Int(r, APIHelper.APIEndPointGetGenrePercentageURL)));

            // Shows and watch lists
            Get(app, APIHelper.APIEndGetAllSmallerDataListPaginationURL, r =>
                ShowPage(store.Shows, Int(r, APIHelper.APIEndGetAllSmallerDataListPaginationURL), Str(r, APIHelper.SearchKeyParam)));
            Get(app, APIHelper.APIEndGetAllBantrableShowsPaginationURL, r =>
                ShowPage(store.Shows.Where(IsBantrable), Int(r, APIHelper.APIEndGetAllBantrableShowsPaginationURL), Str(r, APIHelper.SearchKeyParam)));
            Get(app, APIHelper.APIEndGetShowWatchingListByUserIdURL, r =>
            {
                var shows = WatchListOf(Int(r, APIHelper.APIEndGetShowWatchingListByUserIdURL)).ToList();
                return new { StatusCode = 200, ShowDataList = shows.Count == 0 ? null : shows.Select(ToShowData).ToList() };
            });
            Get(app, APIHelper.APIEndPointGetUserWatchingListURL, r =>
            {
                bool bantrable = Int(r, APIHelper.ShowtypeParam) == 1;
                var shows = WatchListOf(Int(r, APIHelper.APIEndPointGetUserWatchingListURL)).Where(x => IsBantrable(x) == bantrable);
                return new GetWatchingListResponse { StatusCode = 200, Data = shows.Select(ToShowDetails).ToList() };
            });
            Get(app, APIHelper.APIEndPointGetFeaturedShowListURL, r => new { StatusCode = 200, Data = store.Shows.Where(x => x.Featured).Select(ToShowDetails).ToList() });
            Get(app, APIHelper.APIEndPointGetBravenoStaffPicksShowListURL, r => new { StatusCode = 200, Data = store.Shows.Where(x => x.StaffPick).Select(ToShowDetails).ToList() });
            Get(app, APIHelper.APIEndGetTrendingListURL, r => new
            {
                StatusCode = 200,
                Data = store.Shows.Where(x => x.Trending).OrderByDescending(x => store.WatchList.Count(w => w.ShowId == x.Id)).ThenBy(x => x.Name).Select(ToShowDetails).ToList()
            });
            Post<WatchingListRequest>(app, APIHelper.APIEndPointUploadWatchingListURL, UploadWatchingList);
            Post<AddShowInProfileRequestModel>(app, APIHelper.APIEndPointAddShowToProfileURL, (r, body) =>
            {
                if (string.IsNullOrWhiteSpace(body.ShowName))
                {
                    return new AddUserWatchingResponse { StatusCode = 400, Message = "Enter the name of the show" };
                }
                store.ShowRequests.Add(new ShowRequest { UserId = body.UserId, UserName = body.UserName, ShowName = body.ShowName.Trim() });
                return new AddUserWatchingResponse { StatusCode = 200, Message = AppResource.YourRequestHasBeenAddedText };
            });
            Get(app, APIHelper.APIEndPointHowMuchWatchedByShowIdAndUserIdURL, r =>
            {
                int showId = Int(r, APIHelper.APIEndPointHowMuchWatchedByShowIdAndUserIdURL);
                var watched = store.Watched.FirstOrDefault(x => x.ShowId == showId && x.UserId == Int(r, APIHelper.UserIdParam));
                return new { StatusCode = watched == null ? 404 : 200, Data = watched };
            });
            Post<AddHowMuchWatchedRequest>(app, APIHelper.APIEndAddHowMuchWatchedURL, AddHowMuchWatched);
            Get(app, APIHelper.APIEndPointGetShowDetailsByShowIdAndSeasonURL, SeasonsAndEpisodes);

            // Prompts and comments
            Get(app, APIHelper.APIEndGetAllPromptDataURL, PromptDeck);
            Post<AddUserPromptsRequestModel>(app, APIHelper.APIEndPointUserAddPromptURL, AddPrompt);
            Get(app, APIHelper.APIEndPointGetPromptDetailsURL, r =>
            {
                var prompt = store.FindPrompt(Int(r, APIHelper.APIEndPointGetPromptDetailsURL));
                if (prompt == null)
                {
                    return new GetPromptDetialsResponse { StatusCode = 404 };
                }
                var show = store.FindShow(prompt.ShowId);
                return new GetPromptDetialsResponse
                {
                    StatusCode = 200,
                    Data = new CommentPageDetails { Id = prompt.Id, Prompt = prompt.Text, PromptType = prompt.PromptType, UserName = prompt.UserName, NameOfShow = show.Name, PosterPath = show.PosterPath, ShowId = show.Id, Season = prompt.Season, Episode = prompt.Episode }
                };
            });
            Get(app, APIHelper.APIEndPointGetAllPromptCommentURL, r =>
            {
                int userId = Int(r, APIHelper.UserIdParam);
                var comments = store.Comments.Where(x => x.PromptId == Int(r, APIHelper.APIEndPointGetAllPromptCommentURL)).OrderBy(x => x.Id);
                return new GetAllCommentsResponse
                {
                    StatusCode = 200,
                    CommentData = comments.Select(x => new CommentData
                    {
                        Id = x.Id,
                        CommentID = x.Id,
                        Comment = x.Text,
                        UserName = x.UserName,
                        CreatedBy = x.UserId.ToString(),
                        CreatedTime = Ago(x.CreatedDate),
                        TotalLikecount = x.LikerIds.Count,
                        LikeCount = x.LikerIds.Contains(userId) ? 1 : 0
                    }).ToList()
                };
            });

            // Friends
            Get(app, APIHelper.APIEndPointGetAllFriendListURL, r =>
            {
                int userId = Int(r, APIHelper.APIEndPointGetAllFriendListURL);
                var users = store.Users.Where(x => x.Id != userId && x.IsActive && !store.AreFriends(userId, x.Id)).OrderBy(x => x.UserName, StringComparer.OrdinalIgnoreCase);
                return new GetAllFriendListResponse { StatusCode = 200, AddFriend = users.Select(x => new AddFriendData { Id = x.Id, UserName = x.UserName }).ToList() };
            });
            Post<AddFriendRequest>(app, APIHelper.APIEndPointAddFriendURL, AddFriend);
            Get(app, APIHelper.APIEndPointGetriendsListURL, r =>
            {
                int userId = Int(r, APIHelper.APIEndPointGetriendsListURL);
                return FriendPage(userId, store.FriendsOf(userId), Int(r, APIHelper.PageParam));
            });
            Get(app, APIHelper.APIEndPointGetSearchedListURL, r =>
            {
                int userId = Int(r, APIHelper.APIEndPointGetSearchedListURL);
                string search = Str(r, APIHelper.SearchKeyParam);
                var friends = store.FriendsOf(userId).Where(x => Contains(x.UserName, search) || Contains(store.NicknameOf(userId, x.Id), search)).ToList();
                return FriendPage(userId, friends, Int(r, APIHelper.PageParam));
            });
            Get(app, APIHelper.APIEndPointRemoveFriendURL, r =>
            {
                int first = Int(r, APIHelper.APIEndPointRemoveFriendURL);
                int second = Int(r, APIHelper.ReceivedIdParam);
                if (!store.AreFriends(first, second))
                {
                    return new ScreenNameCheckResponse { StatusCode = 404, Message = "You are not friends" };
                }
                store.Friendships.RemoveAll(x => (x.RequestUserId == first && x.ReceivedUserId == second) || (x.RequestUserId == second && x.ReceivedUserId == first));
                store.Nicknames.Remove((first, second));
                store.Nicknames.Remove((second, first));
                return new ScreenNameCheckResponse { StatusCode = 200, Message = "Friend removed", Data = true };
            });
            Get(app, APIHelper.APIEndPointCheckFriendOrNotURL, r => new ScreenNameCheckResponse
            {
                StatusCode = 200,
                Data = store.AreFriends(Int(r, APIHelper.APIEndPointCheckFriendOrNotURL), Int(r, APIHelper.SecondFriendParam))
            });
            Post<SetNickNameRequest>(app, APIHelper.APIEndPointSetNicknameForFriendURL, (r, body) =>
            {
                if (!store.AreFriends(body.RequestUserId, body.ReceivedtUserId))
                {
                    return new { StatusCode = 404, Message = "You are not friends" };
                }
                store.Nicknames[(body.RequestUserId, body.ReceivedtUserId)] = body.Nickname;
                return new { StatusCode = 200, Message = "Nickname saved" };
            });
            Get(app, APIHelper.APIEndPointGetAllBuddyURL, SortedBuddies);
            Get(app, APIHelper.APIEndPointGetFriendWatchingListURL, r =>
            {
                int userId = Int(r, APIHelper.APIEndPointGetFriendWatchingListURL);
                bool bantrable = Str(r, APIHelper.ShowTypeKeepBantrableParam) == AppResource.KeepBantrableText;
                var shows = store.FriendsOf(userId).SelectMany(x => WatchListOf(x.Id)).Where(x => IsBantrable(x) == bantrable).Distinct();
                return new GetWatchingListResponse { StatusCode = 200, Data = shows.Select(ToShowDetails).ToList() };
            });

            // Rooms and chat
            Post<RightSwipeCreateChattingRoomRequest>(app, APIHelper.APIEndRightSwipeCreateChattingRoomURL, RightSwipe);
            Get(app, APIHelper.APIEndGetGroupChattingDetailsURL, ChatHistory);
            GetAsync(app, APIHelper.APIEndPointExitRoomURL, ExitRoom);
            Get(app, APIHelper.APIEndPointGetUserExistOrNotInRoomURL, r =>
            {
                var room = store.FindRoom(Int(r, APIHelper.RoomIdParam));
                int userId = Int(r, APIHelper.APIEndPointGetUserExistOrNotInRoomURL);
                return new CheckPhoneResponse { StatusCode = 200, Data = room != null && room.ActiveMembers.Any(x => x.UserId == userId) };
            });
            Get(app, APIHelper.APIEndPointGetPostChatSummeryURL, PostChatSummary);
            Get(app, APIHelper.APIEndPointGetPostChatSummaryAfterLeaveGroupURL, SummaryAfterLeaving);
            Get(app, APIHelper.APIEndPointCountUnReadMessagesByUserIdURL, r =>
            {
                int userId = Int(r, APIHelper.APIEndPointCountUnReadMessagesByUserIdURL);
                int unread = store.Rooms.Where(x => x.ActiveMembers.Any(m => m.UserId == userId)).Sum(x => store.Unread(x, userId));
                return new { StatusCode = 200, Data = unread };
            });
            Get(app, APIHelper.APIEndPointUpdateReadMessagesURL, r =>
            {
                var room = store.FindRoom(Int(r, APIHelper.APIEndPointUpdateReadMessagesURL));
                var member = room?.Members.FirstOrDefault(x => x.UserId == Int(r, APIHelper.UserIdParam));
                if (member == null)
                {
                    return new ScreenNameCheckResponse { StatusCode = 404, Message = "Not a member of this chat" };
                }
                member.LastReadMessageId = store.Messages.Where(x => x.RoomId == room.Id).Select(x => x.Id).DefaultIfEmpty(0).Max();
                return new ScreenNameCheckResponse { StatusCode = 200, Data = true };
            });
            Get(app, APIHelper.APIEndPointGetChatDetailsURL, r =>
            {
                var room = store.FindRoom(Int(r, APIHelper.APIEndPointGetChatDetailsURL));
                if (room == null)
                {
                    return new PromptDetailsResponseModel { StatusCode = 404 };
                }
                var prompt = store.FindPrompt(room.PromptId);
                var show = store.FindShow(room.ShowId);
                return new PromptDetailsResponseModel
                {
                    StatusCode = 200,
                    Data = new ChatPageDetails
                    {
                        Id = prompt.Id,
                        Prompt = prompt.Text,
                        PromptType = prompt.PromptType,
                        UserName = prompt.UserName,
                        Show = show.Name,
                        ShowId = show.Id,
                        PosterPath = show.PosterPath,
                        Season = room.Season,
                        Episode = room.Episode,
                        EpisodeName = EpisodeOf(show, room.Season, room.Episode)?.EpisodeName,
                        PromptSeason = prompt.Season,
                        PromptEpisode = prompt.Episode,
                        UserCount = room.ActiveMembers.Count
                    }
                };
            });
            Post<InviteUserFriendsRequestModel>(app, APIHelper.APIEndPointMultipleInviteFriendURL, InviteFriends);
            Get(app, APIHelper.APIEndPointSendInviteFriendStatusURL, r =>
            {
                int userId = Int(r, APIHelper.APIEndPointSendInviteFriendStatusURL);
                var room = store.FindRoom(Int(r, APIHelper.RoomIdParam));
                var friends = store.FriendsOf(userId).Select(x => new
                {
                    ReceivedUserId = x.Id,
                    ReceivedUserName = x.UserName,
                    InviteStatus = room != null && room.ActiveMembers.Any(m => m.UserId == x.Id) ? 2
                        : room != null && store.Invites.Any(i => i.RoomId == room.Id && i.ReceiverUserId == x.Id) ? 1 : 0
                });
                return new { StatusCode = 200, Data = friends.ToList() };
            });
            Get(app, APIHelper.APIEndPointGetUserDetailsInChatRoomURL, RoomToEnter);
            Post<ReportChatRequestModel>(app, APIHelper.APIEndPointReportChatURL, (r, body) =>
            {
                if (store.FindRoom(body.RoomId) == null && !store.Messages.Any(x => x.Id == body.MessageId))
                {
                    return new AddUserWatchingResponse { StatusCode = 404, Message = "Chat not found" };
                }
                store.Reports.Add(new Report { ReportBy = body.UserId, MessageId = body.MessageId, RoomId = body.RoomId, Message = body.Message, CreatedDate = DateTime.UtcNow });
                return new AddUserWatchingResponse { StatusCode = 200, Message = "The chat has been reported" };
            });

            // The toxicity check (NightFall)
            app.MapPost(new Uri(APIServiceUtil.NightFallScanURL).AbsolutePath, async (HttpRequest r) =>
            {
                var body = JsonConvert.DeserializeObject<NightFallRequest>(await ReadBody(r).ConfigureAwait(false));
                // Only Payload is read from the request, and each text is checked by
                // case-insensitive substring against the store's word list, with a fixed detector
                // name and confidence. Nightfall instead applies the detection rules sent with the
                // request. It still returns one findings list per payload text, in the same order.
                var findings = (body?.Payload ?? new List<string>()).Select(text => store.ToxicWords.Where(w => Contains(text, w))
                    .Select(w => (object)new { Finding = w, Detector = "Toxicity", Confidence = "LIKELY" })
                    .ToList()).ToList();
                return Json(new { Findings = findings });
            });
        }

        static object SignUp(HttpRequest r, SignupRequest body)
        {
            if (string.IsNullOrWhiteSpace(body.PhoneNumber) || (body.IsActive && string.IsNullOrWhiteSpace(body.UserName)))
            {
                return new SignupResponse { CommonResponseModel = new CommonResponseModel { StatusCode = 400, Message = "Phone number and screen name are required" } };
            }
            var user = store.FindUser(body.UserId) ?? FindByPhone(body.PhoneNumber);
            if (!string.IsNullOrWhiteSpace(body.UserName) && store.Users.Any(x => x != user && string.Equals(x.UserName, body.UserName, StringComparison.OrdinalIgnoreCase)))
            {
                return new SignupResponse { CommonResponseModel = new CommonResponseModel { StatusCode = 409, Message = "That screen name is already taken" } };
            }
            if (user == null)
            {
                user = new User { Id = store.NextId() };
                store.Users.Add(user);
            }
            user.PhoneNumber = body.PhoneNumber;
            user.UserName = body.UserName;
            user.Email = body.Email;
            user.Gender = body.Gender;
            user.BirthDate = body.BirthDate;
            user.Horoscope = body.Horoscope;
            user.Generation = body.Generation;
            user.Region = body.Region;
            user.FederalRegion = body.FederalRegion;
            user.Country = body.Country;
            user.Location = body.Location;
            user.IsActive = body.IsActive;
            user.DeviceId = body.DeviceId;
            user.DevicePlatform = body.DevicePlatform;
            user.Token = Guid.NewGuid().ToString("N");
            var response = JObject.FromObject(new SignupResponse { CommonResponseModel = new CommonResponseModel { StatusCode = 200, Message = "Signed up" }, Token = user.Token });
            response["UserId"] = user.Id;
            return response;
        }

        static object Login(HttpRequest r, UserLoginRequest body)
        {
            var user = FindByPhone(body.MobileNo);
            // A sign-up in progress (inactive, phone number only) gets its code by login too, as the sign-up page asks for it.
            if (user == null || (!user.IsActive && !string.IsNullOrEmpty(user.UserName)))
            {
                return new LoginResponse { StatusCode = 404, Message = "This number is not registered, please sign up" };
            }
            user.Otp = random.Next(0, 10000).ToString("D4");
            user.Token = Guid.NewGuid().ToString("N");
            user.DeviceId = body.DeviceId;
            user.DevicePlatform = body.DevicePlatform;
            Console.WriteLine($"SMS to {user.PhoneNumber}: Your Braveno code is {user.Otp}");
            return new LoginResponse
            {
                StatusCode = 200,
                Message = "Code sent",
                Token = user.Token,
                Otp = user.Otp,
                UserLoginData = new UserLoginData
                {
                    Id = user.Id,
                    UserName = user.UserName,
                    Email = user.Email,
                    Gender = user.Gender,
                    Generation = user.Generation,
                    Horoscope = user.Horoscope,
                    Location = user.Location,
                    Region = user.Region,
                    DateOfBirth = user.BirthDate
                }
            };
        }

        static object UpdateProfile(HttpRequest r, UploadProfileRequest body)
        {
            var user = store.FindUser(body.UserId);
            if (user == null)
            {
                return new CommonResponseModel { StatusCode = 404, Message = "User not found" };
            }
            if (!string.IsNullOrWhiteSpace(body.UserName) && store.Users.Any(x => x != user && string.Equals(x.UserName, body.UserName, StringComparison.OrdinalIgnoreCase)))
            {
                return new CommonResponseModel { StatusCode = 409, Message = "That screen name is already taken" };
            }
            user.UserName = string.IsNullOrWhiteSpace(body.UserName) ? user.UserName : body.UserName;
            user.Generation = body.Generation;
            user.Region = body.Region;
            user.Country = body.Country;
            user.Horoscope = body.Horoscope;
            user.Email = body.Email ?? user.Email;
            user.BirthDate = body.BirthDate;
            user.Gender = body.Gender;
            user.Location = body.Location;
            return new CommonResponseModel { StatusCode = 200, Message = "Profile updated" };
        }

        static object DeleteAccount(HttpRequest r)
        {
            var user = store.FindUser(Int(r, APIHelper.APIEndPointDeleteAccountURL));
            if (user == null)
            {
                return new AddUserWatchingResponse { StatusCode = 404, Message = "User not found" };
            }
            store.Users.Remove(user);
            store.Friendships.RemoveAll(x => x.RequestUserId == user.Id || x.ReceivedUserId == user.Id);
            store.WatchList.RemoveWhere(x => x.UserId == user.Id);
            store.Watched.RemoveAll(x => x.UserId == user.Id);
            foreach (var member in store.Rooms.SelectMany(x => x.Members).Where(x => x.UserId == user.Id))
            {
                member.HasLeft = true;
            }
            return new AddUserWatchingResponse { StatusCode = 200, Message = "Account deleted" };
        }

        static object GenrePercentage(int userId)
        {
            var genres = WatchListOf(userId).SelectMany(x => x.Genres).ToList();
            var data = genres.GroupBy(x => x)
                .Select(x => new GenreData { Genre = x.Key, GenrePercentage = Math.Round(100.0 * x.Count() / genres.Count, 1) })
                .OrderByDescending(x => x.GenrePercentage).ThenBy(x => x.Genre).ToList();
            return new GetGenreGraphResponse { StatusCode = 200, Data = data };
        }

        static object ShowPage(IEnumerable<Show> shows, int item, string searchKey)
        {
            if (!string.IsNullOrEmpty(searchKey) && searchKey != "0")
            {
                shows = shows.Where(x => Contains(x.Name, searchKey));
            }
            var page = shows.OrderBy(x => x.Name).Skip(Math.Max(item, 0)).Take(ShowPageSize).ToList();
            return new { StatusCode = page.Count == 0 ? 404 : 200, ShowDataList = page.Count == 0 ? null : page.Select(ToShowData).ToList() };
        }

        static object UploadWatchingList(HttpRequest r, WatchingListRequest body)
        {
            var items = body?.UserWatchingList ?? new List<UserWatchingList>();
            if (items.Count == 0)
            {
                return new AddUserWatchingResponse { StatusCode = 400, Message = "Nothing to update" };
            }
            foreach (var item in items)
            {
                var show = store.FindShow(item.ShowId) ?? store.FindShow(item.ShowName);
                var user = store.FindUser(item.UserId) ?? Caller(r);
                if (show == null || user == null)
                {
                    return new AddUserWatchingResponse { StatusCode = 404, Message = $"Show or user not found: {item.ShowName}" };
                }
                if (item.IsActive)
                {
                    store.WatchList.Add((user.Id, show.Id));
                }
                else
                {
                    store.WatchList.Remove((user.Id, show.Id));
                }
            }
            return new AddUserWatchingResponse { StatusCode = 200, Message = "Watching list updated" };
        }

        static object AddHowMuchWatched(HttpRequest r, AddHowMuchWatchedRequest body)
        {
            var show = store.FindShow(body.ShowId);
            if (show == null || EpisodeOf(show, body.Season, body.Episode) == null)
            {
                return new ScreenNameCheckResponse { StatusCode = 404, Message = "That episode was not found" };
            }
            store.Watched.RemoveAll(x => x.UserId == body.UserId && x.ShowId == body.ShowId);
            store.Watched.Add(new Watched { UserId = body.UserId, ShowId = body.ShowId, Season = body.Season, Episode = body.Episode, EpisodeName = body.EpisodeName });
            store.WatchList.Add((body.UserId, body.ShowId));
            return new ScreenNameCheckResponse { StatusCode = 200, Message = "Saved", Data = true };
        }

        static object SeasonsAndEpisodes(HttpRequest r)
        {
            var show = store.FindShow(Int(r, APIHelper.APIEndPointGetShowDetailsByShowIdAndSeasonURL));
            if (show == null)
            {
                return new GetSeasonEpisodeDetailsResponse { StatusCode = 404 };
            }
            string seasonId = Str(r, APIHelper.SeasonIdParam);
            var seasons = show.Seasons.Where(x => string.IsNullOrEmpty(seasonId) || x.Number.ToString() == seasonId).OrderBy(x => x.Number);
            return new GetSeasonEpisodeDetailsResponse
            {
                StatusCode = 200,
                Data = new SeasonEpisodeData
                {
                    GetAllDeatils = new SeasonEpisodeDetails
                    {
                        Show = new ShowSeasonData { TotalSeason = show.Seasons.Count, TotalEpisode = show.Seasons.Sum(x => x.Episodes.Count) },
                        EpisodeDTO = seasons.SelectMany(s => s.Episodes.OrderBy(e => e.Number).Select(e => new EpisodeDTO { Season = s.Number.ToString(), EpisodeName = e.EpisodeName })).ToList()
                    }
                }
            };
        }

        static object PromptDeck(HttpRequest r)
        {
            var show = store.FindShow(Str(r, APIHelper.APIEndGetAllPromptDataURL));
            if (show == null)
            {
                return new GetPromptDetailResponse { StatusCode = 404 };
            }
            int season = Int(r, APIHelper.SeasonParam);
            int episode = Int(r, APIHelper.EpisodeParam);
            int userId = Int(r, APIHelper.UserIdParam);
            var myRoom = store.ActiveRoomOf(userId, show.Id, season, episode);
            var prompts = store.Prompts.Where(x => x.ShowId == show.Id && x.Season == season && x.Episode == episode).OrderBy(x => x.Id).ToList();
            return new GetPromptDetailResponse
            {
                StatusCode = 200,
                PromptData = prompts.Select(x =>
                {
                    var open = store.OpenRoomFor(x.Id);
                    return new PromptDetailData
                    {
                        PromptId = x.Id,
                        Prompt = x.Text,
                        PromptType = x.PromptType,
                        UserName = x.UserName,
                        Author = x.UserName,
                        Nameofshow = show.Name,
                        PosterPath = show.PosterPath,
                        Season = x.Season,
                        Episode = x.Episode,
                        EpisodeName = x.EpisodeName,
                        OverView = x.OverView,
                        IsGeneric = x.IsGeneric,
                        IsSponsored = x.PromptHyperlink != null,
                        HyperlinkText = x.HyperlinkText,
                        PromptHyperlink = x.PromptHyperlink,
                        LikeCount = x.LikerIds.Count,
                        PromptLike = x.LikerIds.Contains(userId) ? 1 : 0,
                        CommentCount = store.CommentCount(x.Id),
                        IsSwipe = myRoom != null,
                        RoomId = myRoom?.Id ?? 0,
                        UserCount = open == null ? 5 : open.RoomSize - open.ActiveMembers.Count,
                        TimeInMinute = open == null ? Store.JoinWindowMinutes : open.MinutesLeftToJoin
                    };
                }).ToList()
            };
        }

        static object AddPrompt(HttpRequest r, AddUserPromptsRequestModel body)
        {
            var show = store.FindShow(body.ShowId) ?? store.FindShow(body.NameOfShow);
            var episode = show == null ? null : EpisodeOf(show, body.Season, body.Episode);
            if (episode == null)
            {
                return new ScreenNameCheckResponse { StatusCode = 404, Message = "That episode was not found" };
            }
            string text = body.Prompt?.Trim() ?? "";
            if (text.Length <= 20 || text.Length >= 280)
            {
                return new ScreenNameCheckResponse { StatusCode = 400, Message = "A prompt must be between 21 and 279 characters" };
            }
            if (store.NightfallIsPreventing && store.IsToxic(text))
            {
                return new ScreenNameCheckResponse { StatusCode = 400, Message = "Your prompt contains language that is not allowed" };
            }
            store.Prompts.Add(new Prompt
            {
                Id = store.NextId(),
                ShowId = show.Id,
                Season = body.Season,
                Episode = body.Episode,
                EpisodeName = episode.EpisodeName,
                OverView = episode.OverView,
                Text = text,
                PromptType = body.PromptType,
                UserName = body.UserName,
                CreatedDate = DateTime.UtcNow
            });
            return new ScreenNameCheckResponse { StatusCode = 200, Message = AppResource.YourPromptWasSuccessfullySubmittedText, Data = true };
        }

        static object AddFriend(HttpRequest r, AddFriendRequest body)
        {
            if (body.RequestUserId == body.ReceivedUserId)
            {
                return new AddUserWatchingResponse { StatusCode = 400, Message = "You can't add yourself" };
            }
            if (store.FindUser(body.RequestUserId) == null || store.FindUser(body.ReceivedUserId) == null)
            {
                return new AddUserWatchingResponse { StatusCode = 404, Message = "User not found" };
            }
            if (store.AreFriends(body.RequestUserId, body.ReceivedUserId))
            {
                return new AddUserWatchingResponse { StatusCode = 409, Message = "You are already friends" };
            }
            store.Friendships.Add(new Friendship { RequestUserId = body.RequestUserId, ReceivedUserId = body.ReceivedUserId, CreatedDate = DateTime.UtcNow });
            return new AddUserWatchingResponse { StatusCode = 200, Message = "Friend added" };
        }

        static object FriendPage(int userId, List<User> friends, int page)
        {
            var items = friends.Skip((Math.Max(page, 1) - 1) * FriendPageSize).Take(FriendPageSize)
                .Select(x => new { Id = x.Id, UserName = x.UserName, Nickname = store.NicknameOf(userId, x.Id), FriendInitailName = x.UserName.FirstOrDefault() })
                .ToList();
            return new { StatusCode = 200, AddFriend = items };
        }

        static object SortedBuddies(HttpRequest r)
        {
            int userId = Int(r, APIHelper.APIEndPointGetAllBuddyURL);
            bool bantrable = Str(r, APIHelper.ShowTypeKeepBantrableParam) == AppResource.KeepBantrableText;
            var mine = WatchListOf(userId).Where(x => IsBantrable(x) == bantrable).Select(x => x.Id).ToList();
            // One row per friend and show both watch, as FriendPage groups them by ShowId.
            var buddies = store.FriendsOf(userId)
                .SelectMany(x => WatchListOf(x.Id).Where(s => mine.Contains(s.Id)).Select(s => new { Friend = x, Show = s, Watched = store.Watched.FirstOrDefault(w => w.UserId == x.Id && w.ShowId == s.Id) }))
                .Select(x => new
                {
                    UserId = x.Friend.Id,
                    UserName = x.Friend.UserName,
                    Nickname = store.NicknameOf(userId, x.Friend.Id) ?? x.Friend.UserName,
                    StartWith = x.Friend.UserName.Substring(0, 1),
                    SeasonEpisode = x.Watched == null ? "" : "S" + x.Watched.Season + " E" + x.Watched.Episode,
                    ShowId = x.Show.Id,
                    ShowName = x.Show.Name,
                    PosterPath = x.Show.PosterPath
                })
                .OrderBy(x => x.ShowName, StringComparer.OrdinalIgnoreCase).ThenBy(x => x.UserName, StringComparer.OrdinalIgnoreCase).ToList();
            return new { StatusCode = 200, Data = buddies };
        }

        static object RightSwipe(HttpRequest r, RightSwipeCreateChattingRoomRequest body)
        {
            var user = store.FindUser(body.UserId);
            var prompt = store.FindPrompt(body.PromptId);
            if (user == null || prompt == null)
            {
                return new CreateRoomResponseModel { StatusCode = 404, Message = "That prompt is no longer available" };
            }
            int showId = body.ShowId == 0 ? prompt.ShowId : body.ShowId;
            var room = store.ActiveRoomOf(user.Id, showId, prompt.Season, prompt.Episode);
            if (room == null)
            {
                room = store.OpenRoomFor(prompt.Id);
                if (room == null)
                {
                    room = new Room
                    {
                        Id = store.NextId(),
                        PromptId = prompt.Id,
                        ShowId = showId,
                        Season = prompt.Season,
                        Episode = prompt.Episode,
                        Author = body.Author,
                        RoomSize = body.RoomSize > 0 ? body.RoomSize : 5,
                        CreatedDate = DateTime.UtcNow
                    };
                    store.Rooms.Add(room);
                }
                room.Members.RemoveAll(x => x.UserId == user.Id);
                room.Members.Add(new RoomMember { UserId = user.Id, UserName = user.UserName });
            }
            return new CreateRoomResponseModel { StatusCode = 200, Message = "Joined", RoomID = room.Id, RoomCount = room.ActiveMembers.Count };
        }

        static object ChatHistory(HttpRequest r)
        {
            var room = store.FindRoom(Int(r, APIHelper.APIEndGetGroupChattingDetailsURL));
            if (room == null)
            {
                return new GetGroupChattingResponse { StatusCode = 404 };
            }
            int userId = Int(r, APIHelper.UserIdParam);
            var messages = store.Messages.Where(x => x.RoomId == room.Id).OrderBy(x => x.Id).ToList();
            var member = room.Members.FirstOrDefault(x => x.UserId == userId);
            if (member != null && messages.Count > 0)
            {
                member.LastReadMessageId = messages.Last().Id;
            }
            return new GetGroupChattingResponse
            {
                StatusCode = 200,
                UserChattingData = messages.Count == 0 ? null : messages.Select(x => new UserChattingData
                {
                    Id = x.Id,
                    UserId = x.UserId,
                    CreatedBy = x.CreatedBy,
                    CreatedDate = x.CreatedDate,
                    Message = x.Text,
                    IsLikerByUser = x.Reactions.ContainsKey(userId),
                    UserLike = x.Reactions.TryGetValue(userId, out int reaction) ? reaction : 0,
                    LastMessageReaction = x.LastReaction,
                    LastReactionUserId = x.LastReactionUserId,
                    TotalReactionCount = x.Reactions.Count
                }).ToList()
            };
        }

        static async Task<object> ExitRoom(HttpRequest r)
        {
            var notices = new List<Message>();
            object[] count;
            string group;
            int userId = Int(r, APIHelper.APIEndPointExitRoomURL);
            lock (store.Lock)
            {
                var room = store.FindRoom(Int(r, APIHelper.GroupIdParam));
                var member = room?.ActiveMembers.FirstOrDefault(x => x.UserId == userId);
                if (member == null)
                {
                    return new ScreenNameCheckResponse { StatusCode = 404, Message = "Not a member of this chat" };
                }
                member.HasLeft = true;
                string userName = Str(r, APIHelper.UserNameParam);
                notices.Add(store.AddMessage(room.Id, 0, "", (string.IsNullOrEmpty(userName) ? member.UserName : userName) + " " + AppResource.hasLefttext, true, DateTime.UtcNow));
                if (room.ActiveMembers.Count == 1)
                {
                    notices.Add(store.AddMessage(room.Id, 0, "", AppResource.YouAreTheLastOneHereText, true, DateTime.UtcNow));
                }
                group = room.Id.ToString();
                count = new object[] { room.ActiveMembers.Count, member.UserName, room.PromptId, userId };
            }
            foreach (var connection in ChatHub.Connections.Where(x => x.Value == userId).Select(x => x.Key).ToList())
            {
                await chatHub.Groups.RemoveFromGroupAsync(connection, group).ConfigureAwait(false);
            }
            foreach (var notice in notices)
            {
                await chatHub.Clients.Group(group).SendAsync(AppResource.ReceiveMessageText, notice.Text, "", group, notice.CreatedDate, notice.Id, "0").ConfigureAwait(false);
            }
            await chatHub.Clients.All.SendCoreAsync(AppResource.GetGroupMemberCountText, count).ConfigureAwait(false);
            return new ScreenNameCheckResponse { StatusCode = 200, Message = "You left the chat", Data = true };
        }

        static object PostChatSummary(HttpRequest r)
        {
            int userId = Int(r, APIHelper.APIEndPointGetPostChatSummeryURL);
            var rooms = store.Rooms.Where(x => x.ActiveMembers.Any(m => m.UserId == userId)).OrderByDescending(x => x.Id).ToList();
            var data = rooms.Select(room =>
            {
                var prompt = store.FindPrompt(room.PromptId);
                var show = store.FindShow(room.ShowId);
                var last = store.Messages.LastOrDefault(x => x.RoomId == room.Id);
                int unread = store.Unread(room, userId);
                return new
                {
                    id = room.Id,
                    roomId = room.Id,
                    userId = userId.ToString(),
                    promptId = prompt.Id,
                    showId = show.Id,
                    prompt = prompt.Text,
                    promptType = prompt.PromptType,
                    show = show.Name,
                    posterPath = show.PosterPath,
                    createdDate = room.CreatedDate,
                    createdBy = room.Author,
                    isDeleted = false,
                    modifiedDate = last?.CreatedDate ?? room.CreatedDate,
                    modifiedBy = last?.CreatedBy,
                    totalUnRead = unread,
                    showCounter = unread > 0,
                    lastMessage = last?.Text,
                    episode = prompt.Episode,
                    season = prompt.Season,
                    rightEpisode = room.Episode,
                    rightSeason = room.Season,
                    userName = prompt.UserName,
                    episodeName = EpisodeOf(show, room.Season, room.Episode)?.EpisodeName
                };
            }).ToList();
            return new { StatusCode = 200, Data = data };
        }

        static object SummaryAfterLeaving(HttpRequest r)
        {
            var room = store.FindRoom(Int(r, APIHelper.APIEndPointGetPostChatSummaryAfterLeaveGroupURL));
            if (room == null)
            {
                return new LeavePostChatSummeryResponse { StatusCode = 404 };
            }
            var caller = Caller(r);
            var members = room.Members.OrderBy(x => caller != null && x.UserId == caller.Id ? 0 : 1).ToList();
            return new LeavePostChatSummeryResponse
            {
                StatusCode = 200,
                LeavePostChatSummeryData = new LeavePostChatSummeryData
                {
                    PostCount = new PostCount { TotalMessageCount = store.Messages.Count(x => x.RoomId == room.Id && x.UserId != 0) },
                    UserList = members.Select(m =>
                    {
                        var user = store.FindUser(m.UserId);
                        return new PostChatUser { Id = m.UserId, UserId = m.UserId, UserName = m.UserName ?? "", Age = user?.Age ?? 0, Gender = user?.Gender, Horoscope = user?.Horoscope, Location = user?.Location };
                    }).ToList()
                }
            };
        }

        static object InviteFriends(HttpRequest r, InviteUserFriendsRequestModel body)
        {
            var items = body?.ListInviteUserFriendData ?? new List<ListInviteUserFriend>();
            if (items.Count == 0)
            {
                return new InviteUserFriendsResponseModel { StatusCode = 400 };
            }
            int status = 101;
            foreach (var item in items)
            {
                var room = store.FindRoom(item.RoomId);
                if (room == null)
                {
                    return new InviteUserFriendsResponseModel { StatusCode = 404 };
                }
                if (room.ActiveMembers.Any(x => x.UserId == item.ReciverUserId))
                {
                    status = 105;
                }
                else if (room.IsFull)
                {
                    status = 104;
                }
                else if (!store.Invites.Any(x => x.RoomId == room.Id && x.ReceiverUserId == item.ReciverUserId))
                {
                    store.Invites.Add(new Invite { SenderUserId = item.SenderUserId, ReceiverUserId = item.ReciverUserId, RoomId = room.Id, PromptId = room.PromptId });
                }
            }
            return new InviteUserFriendsResponseModel { StatusCode = 200, FriendStatus = status };
        }

        static object RoomToEnter(HttpRequest r)
        {
            int userId = Int(r, APIHelper.APIEndPointGetUserDetailsInChatRoomURL);
            var room = store.FindRoom(Int(r, APIHelper.RoomIdParam));
            if (room == null)
            {
                return new GetUserDetailsInChatRoomResponse { StatusCode = 404 };
            }
            var prompt = store.FindPrompt(room.PromptId);
            var show = store.FindShow(room.ShowId);
            var watched = store.Watched.FirstOrDefault(x => x.UserId == userId && x.ShowId == room.ShowId);
            int status;
            if (room.ActiveMembers.Any(x => x.UserId == userId))
            {
                status = 200;
            }
            else if (room.IsFull)
            {
                status = 102;
            }
            else if (room.MinutesLeftToJoin <= 0)
            {
                status = 103;
            }
            else if (watched == null || watched.Season < room.Season || (watched.Season == room.Season && watched.Episode < room.Episode))
            {
                status = 101;
            }
            else
            {
                status = 200;
            }
            return new GetUserDetailsInChatRoomResponse
            {
                StatusCode = 200,
                FriendStatus = status,
                Data = new ChatRoomDetails
                {
                    PromptId = prompt.Id,
                    Prompt = prompt.Text ?? "",
                    Nameofshow = show.Name,
                    PosterPath = show.PosterPath,
                    ShowId = show.Id,
                    Season = room.Season,
                    Episode = room.Episode,
                    EpisodeName = EpisodeOf(show, room.Season, room.Episode)?.EpisodeName,
                    PromptSeason = prompt.Season,
                    PromptEpisode = prompt.Episode
                }
            };
        }

        static User Caller(HttpRequest r)
        {
            string token = r.Headers.Authorization.ToString().Replace("Bearer ", "");
            return string.IsNullOrEmpty(token) ? null : store.Users.FirstOrDefault(x => x.Token == token);
        }

        static User FindByPhone(string phone)
        {
            string digits = Digits(phone);
            return string.IsNullOrEmpty(digits) ? null : store.Users.FirstOrDefault(x => Digits(x.PhoneNumber) == digits);
        }

        static string Digits(string text) => new string((text ?? "").Where(char.IsDigit).ToArray());

        static IEnumerable<Show> WatchListOf(int userId) =>
            store.WatchList.Where(x => x.UserId == userId).Select(x => store.FindShow(x.ShowId)).Where(x => x != null).OrderBy(x => x.Name);

        static bool IsBantrable(Show show) => show.ShowType == AppResource.KeepBantrableText;

        static Episode EpisodeOf(Show show, int season, int episode) =>
            show.Seasons.FirstOrDefault(x => x.Number == season)?.Episodes.FirstOrDefault(x => x.Number == episode);

        static object ToShowData(Show x) => new
        {
            Id = x.Id,
            Show = x.Name,
            PosterPath = x.PosterPath,
            Platform = x.Platform,
            ShowType = x.ShowType,
            Tvdbid = x.Tvdbid,
            TotalSeason = x.Seasons.Count,
            PromptCount = store.Prompts.Count(p => p.ShowId == x.Id)
        };

        static ShowDetailsModel ToShowDetails(Show x) => new ShowDetailsModel
        {
            ShowId = x.Id,
            Show = x.Name,
            PosterPath = x.PosterPath,
            Platform = x.Platform,
            ShowType = x.ShowType,
            Tvdbid = x.Tvdbid,
            TotalSeason = x.Seasons.Count,
            PromptCount = store.Prompts.Count(p => p.ShowId == x.Id)
        };

        static string Ago(DateTime date)
        {
            var span = DateTime.UtcNow - date;
            if (span.TotalMinutes < 1)
            {
                return "now";
            }
            if (span.TotalHours < 1)
            {
                return (int)span.TotalMinutes + "m";
            }
            if (span.TotalDays < 1)
            {
                return (int)span.TotalHours + "h";
            }
            return (int)span.TotalDays + "d";
        }

        static bool Contains(string text, string part) =>
            !string.IsNullOrEmpty(text) && text.IndexOf(part ?? "", StringComparison.OrdinalIgnoreCase) >= 0;

        static AddUserWatchingResponse Status(int statusCode, string message) => new AddUserWatchingResponse { StatusCode = statusCode, Message = message };

        static string Path(string endpoint) => "/" + endpoint.Split('?')[0];

        static string Key(string fragment)
        {
            int query = fragment.IndexOf('?');
            return (query >= 0 ? fragment.Substring(query + 1) : fragment).TrimStart('&').Split('=')[0];
        }

        static string Str(HttpRequest r, string fragment) => r.Query[Key(fragment)].ToString();

        static int Int(HttpRequest r, string fragment) => int.TryParse(Str(r, fragment), out int value) ? value : 0;

        static IResult Json(object value) => Results.Text(JsonConvert.SerializeObject(value), "application/json");

        static async Task<string> ReadBody(HttpRequest r)
        {
            using (var reader = new StreamReader(r.Body))
            {
                return await reader.ReadToEndAsync().ConfigureAwait(false);
            }
        }

        static void Get(WebApplication app, string endpoint, Func<HttpRequest, object> handler)
        {
            app.MapGet(Path(endpoint), (HttpRequest r) =>
            {
                lock (store.Lock)
                {
                    return Json(handler(r));
                }
            });
        }

        static void GetAsync(WebApplication app, string endpoint, Func<HttpRequest, Task<object>> handler)
        {
            app.MapGet(Path(endpoint), async (HttpRequest r) => Json(await handler(r).ConfigureAwait(false)));
        }

        static void Post<T>(WebApplication app, string endpoint, Func<HttpRequest, T, object> handler) where T : class
        {
            app.MapPost(Path(endpoint), async (HttpRequest r) =>
            {
                var body = JsonConvert.DeserializeObject<T>(await ReadBody(r).ConfigureAwait(false));
                if (body == null)
                {
                    return Json(new CommonResponseModel { StatusCode = 400, Message = "The request has no body" });
                }
                lock (store.Lock)
                {
                    return Json(handler(r, body));
                }
            });
        }
    }
}

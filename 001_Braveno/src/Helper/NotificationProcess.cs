/*
 * Sends the app to the right start page after launch or a notification tap, choosing by platform,
 * saved login state and the notification type held in CommonUtils. ProcessNotification reads the
 * saved user from preferences, fills CommonUtils.UserDetails through SetValuesForUser, starts the
 * ServiceChat hub if none exists yet, and then swaps Application.Current.MainPage. Invite
 * notifications go on to GetInviteFriendData, which loads room details, copies them into shared
 * CommonUtils fields and acts on the friend status. The pages that open afterwards read that
 * shared state, so it must be filled before the page is set.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Braveno.APIServices.APIModel.RequestModel;
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.AppLog;
using Braveno.Models;
using static Braveno.Services.MessageAndProfileServices;
using Braveno.Services.ServicesChat;
using static Braveno.Services.SharedServices;
using Braveno.Utility;
using Braveno.Views.ChatSection;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Braveno.Helper
{
	/// <summary>
	/// Holds no state of its own apart from IsCommandWork; all data comes from and goes to static
	/// CommonUtils fields, preferences and the ServiceChat singleton.
	/// </summary>
	public class NotificationProcess
	{
		/// <summary>
		/// Starts true and is set back to true in ProcessNotification's finally block, whether
		/// navigation succeeded or an exception was logged.
		/// </summary>
		public bool IsCommandWork { get; set; } = true;
		/// <summary>
		/// Clears the location source and reads the notification result flag; any exception is
		/// logged under this method's name.
		/// </summary>
		public void GetSmsThreadScreen()
		{
			try
			{
				CommonUtils.ChooseLocationOpenFrom = String.Empty;
				// The converted value is not kept. A string that Convert.ToBoolean cannot parse
				// throws a FormatException, which goes to the catch below.
				Convert.ToBoolean(CommonUtils.NotificationDataIsResultAvailable);
			}
			catch (Exception ex)
			{
				LogManager.Savelog("GetSmsThreadScreen", ex);
			}
		}

		/// <summary>
		/// Publishes "MsgCenterNotification" with this instance as sender. Subscribers must
		/// register with sender type NotificationProcess and the same message string, or they
		/// receive nothing.
		/// </summary>
		public void SendMessageCenter()
		{
			try
			{
				MessagingCenter.Send<NotificationProcess>(this, "MsgCenterNotification");
			}
			catch (Exception ex)
			{
				LogManager.Savelog("SendMessageCenter", ex);
			}
		}
		/// <summary>
		/// Copies the saved login values into the shared CommonUtils.UserDetails and sets HitAPI.
		/// It has no await, so the returned task completes as soon as the method returns.
		/// </summary>
		public async Task SetValuesForUser(string UserId, string PhoneNumber, string UserName)
		{
			try
			{
				Preferences.Set("", 1);
				// For example, "42" becomes 42. A null string gives 0, while an empty or
				// non-numeric string throws a FormatException. In that case the phone number, name
				// and initial below are never set, and only the log entry records it.
				CommonUtils.UserDetails.UserId = Convert.ToInt32(UserId);
				CommonUtils.UserDetails.MobileNo = PhoneNumber;
				CommonUtils.UserDetails.UserName = UserName;
				// Takes the first character of the name, or '\0' if the name is empty. A null name
				// throws here, after the other fields are already assigned.
				CommonUtils.InitalName = CommonUtils.UserDetails.UserName.FirstOrDefault();
				CommonUtils.HitAPI = true;
			}
			catch (Exception ex)
			{
				LogManager.Savelog("SetValuesForUser", ex);
			}
		}

		/// <summary>
		/// Because it is async void, callers cannot await it or see its exceptions. Every exception
		/// is logged inside. It always replaces UserDetails with a fresh object before reading the
		/// saved login keys.
		/// </summary>
		public async void ProcessNotification()
		{
			try
			{
				CommonUtils.UserDetails = new APIServices.APIModel.ResponseModel.UserData();
				// The login flag is compared with the exact string "true" below. Any other stored
				// value counts as logged out.
				var IsUserLoggedIn = CommonUtils.GetPrefrences(AppResource.UserAlreadyLoggedInText, string.Empty);
				var UserID = CommonUtils.GetPrefrences(AppResource.UserIDText, string.Empty);
				var PhoneNumber = CommonUtils.GetPrefrences(AppResource.PhoneNumberText1, string.Empty);
				var UserName = CommonUtils.GetPrefrences(AppResource.UserNameText, string.Empty);
				var UserToken = CommonUtils.GetPrefrences(AppResource.TokenText, string.Empty);
				// Branch for a launch that did not come from a notification tap. On iOS it always
				// goes to the splash page. On Android a logged-in user goes straight to the shows
				// page and anyone else to the welcome page.
				if (CommonUtils.IsNotificationClick == false)
				{
					if (Device.RuntimePlatform == "iOS")
					{
						Application.Current.MainPage = new NavigationPage(new Views.SplashPage());
					}
					else if (Device.RuntimePlatform == "Android")
					{
						// The token is checked only against null. The user values are set before
						// the hub is touched, so the chat service sees the restored user.
						if (IsUserLoggedIn == "true" && UserToken != null)
						{
							await SetValuesForUser(UserID, PhoneNumber, UserName);
							if (ServiceChat.Instance.hubConnection == null)
							{
								ServiceChat.Instance.InitializeSignalR();
								// The connect task is not awaited, so the shows page opens without
								// waiting for the hub connection.
								_ = ServiceChat.Instance.Connect();
							}
							Preferences.Set(AppResource.FromPageText, 1);
							// ConfigureAwait(false) lets the code after an await run off the UI
							// thread. The page swap is therefore marshalled to the main thread
							// explicitly.
							await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
							{
								Application.Current.MainPage = new NavigationPage(new Views.ShowsPage());
							})).ConfigureAwait(false);
						}
						else
						{
							Application.Current.MainPage = new NavigationPage(new Views.WelcomePage());
						}

					}
				}
				else
				{
					if (Device.RuntimePlatform == "iOS")
					{
						// On iOS a tap is handled only when the stored app state equals the active
						// or inactive resource text. Any other state falls back to the splash
						// page.
						if (CommonUtils.iOSState == AppResource.ActiveText || CommonUtils.iOSState == AppResource.InactiveText)
						{
							if (IsUserLoggedIn == "true" && UserToken != null)
							{
								await SetValuesForUser(UserID, PhoneNumber, UserName);
								// A hub that already exists is reused as is, with no connect
								// attempt. A new hub is connected unless its state already reads
								// as connected.
								if (ServiceChat.Instance.hubConnection == null)
								{
									ServiceChat.Instance.InitializeSignalR();
									if (ServiceChat.Instance.hubConnection.State.ToString() != AppResource.ConnectedText)
									{
										await ServiceChat.Instance.Connect().ConfigureAwait(false);
									}

								}
								// Maps the notification type to a page. Both chat room message
								// types and the joined message open ChatRoomPage, both comment
								// types open the comment page, and unknown types open the shows
								// page.
								switch (CommonUtils.NotificationTypeId)
								{
									case (int)AppConstant.NotificationType.NewMessageLiveChatRoom:
										await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
										{
											Application.Current.MainPage = new NavigationPage(new ChatRoomPage());
										})).ConfigureAwait(false);
										break;
									case (int)AppConstant.NotificationType.NewMessageInLiveChatRoom:
										await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
										{
											Application.Current.MainPage = new NavigationPage(new ChatRoomPage());
										})).ConfigureAwait(false);
										break;
									case (int)AppConstant.NotificationType.NewCommentOnPersonResponse:
										await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
										{
											Application.Current.MainPage = new NavigationPage(new Views.SeriesPromptCommentPage());
										})).ConfigureAwait(false);
										break;
									case (int)AppConstant.NotificationType.FollowedYou:
										// The same shared id field carries a user id for follow
										// notifications. For example, "17" opens the profile of
										// user 17.
										CommonUtils.OtherUserId = Convert.ToInt32(CommonUtils.PromptAndRoomId);
										await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
										{
											Application.Current.MainPage = new NavigationPage(new Views.OtherUserProfilePage());
										})).ConfigureAwait(false);
										break;
									case (int)AppConstant.NotificationType.YouHaveBeenInivited:
										await GetInviteFriendData();

										break;
									case (int)AppConstant.NotificationType.NewCommentOnOwnPersonResponse:
										await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
										{
											Application.Current.MainPage = new NavigationPage(new Views.SeriesPromptCommentPage());
										})).ConfigureAwait(false);
										break;
									case (int)AppConstant.NotificationType.ChangedTheResponseAndHitNewCommentToOtherUsers:
										// Fetches the prompt for the id in PromptAndRoomId and
										// copies it into the shared prompt and show objects that
										// SeriesPromptPage reads. If the response or its Data is
										// null, nothing is copied and the current page stays.
										var promptDetails = await MessageAndProfileServiceUtil.GetCommentPageDetails(Convert.ToInt32(CommonUtils.PromptAndRoomId)).ConfigureAwait(false);
										if (promptDetails != null && promptDetails.Data != null)
										{
											CommonUtils.SwipedPromptDeatils = new PromptsModel();
											CommonUtils.SelectedShowData = new SearchData();
											CommonUtils.SwipedPromptDeatils.Prompt = promptDetails.Data.Prompt;
											CommonUtils.SwipedPromptDeatils.ShowName = promptDetails.Data.NameOfShow;
											CommonUtils.SelectedShowData.PosterURL = promptDetails.Data.PosterPath;
											CommonUtils.SelectedShowData.ShowName = promptDetails.Data.NameOfShow;
											CommonUtils.SelectedShowData.ShowId = promptDetails.Data.ShowId;
											CommonUtils.SwipedPromptDeatils.Season = promptDetails.Data.Season;
											CommonUtils.SwipedPromptDeatils.Episode = promptDetails.Data.Episode;
											CommonUtils.SwipedPromptDeatils.Id = promptDetails.Data.Id;
											// The plain season/episode fields and the chat-room
											// copies all get the same prompt values here.
											// GetInviteFriendData fills them from different
											// response fields.
											CommonUtils.SeasonNumber = promptDetails.Data.Season;
											CommonUtils.EpisodeNumber = promptDetails.Data.Episode;
											CommonUtils.EpisodeNumberForChatRoom = promptDetails.Data.Episode;
											CommonUtils.SeasonNumberForChatRoom = promptDetails.Data.Season;
											await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
											{
												Application.Current.MainPage = new NavigationPage(new Views.SeriesPromptPage());
											})).ConfigureAwait(false);
										}
										break;
									case (int)AppConstant.NotificationType.JoinUserJoinedMessage:
										await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
										{
											Application.Current.MainPage = new NavigationPage(new ChatRoomPage());
										})).ConfigureAwait(false);
										break;
									default:
										await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
										{
											Application.Current.MainPage = new NavigationPage(new Views.ShowsPage());
										})).ConfigureAwait(false);
										break;
								}
							}
							else
							{
								Application.Current.MainPage = new NavigationPage(new Views.WelcomePage());
							}
						}
						else
						{
							Application.Current.MainPage = new NavigationPage(new Views.SplashPage());
						}
					}
					else if (Device.RuntimePlatform == "Android")
					{
						// The Android tap path repeats the iOS routing but has no app-state check.
						// It connects a newly created hub only when the hub reports Disconnected,
						// Connecting or Reconnecting.
						if (IsUserLoggedIn == "true" && UserToken != null)
						{
							await SetValuesForUser(UserID, PhoneNumber, UserName);
							if (ServiceChat.Instance.hubConnection == null)
							{
								ServiceChat.Instance.InitializeSignalR();
								if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.DisconnectedText ||
									ServiceChat.Instance.hubConnection.State.ToString() == "Connecting" ||
									ServiceChat.Instance.hubConnection.State.ToString() == "Reconnecting")
								{
									await ServiceChat.Instance.Connect().ConfigureAwait(false);
								}

							}
							switch (CommonUtils.NotificationTypeId)
							{
								case (int)AppConstant.NotificationType.NewMessageLiveChatRoom:
									await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
									{
										Application.Current.MainPage = new NavigationPage(new ChatRoomPage());
									})).ConfigureAwait(false);
									break;
								case (int)AppConstant.NotificationType.NewMessageInLiveChatRoom:
									await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
									{
										Application.Current.MainPage = new NavigationPage(new ChatRoomPage());
									})).ConfigureAwait(false);
									break;
								case (int)AppConstant.NotificationType.NewCommentOnPersonResponse:
									await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
									{
										Application.Current.MainPage = new NavigationPage(new Views.SeriesPromptCommentPage());
									})).ConfigureAwait(false);
									break;
								case (int)AppConstant.NotificationType.FollowedYou:
									CommonUtils.OtherUserId = Convert.ToInt32(CommonUtils.PromptAndRoomId);
									await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
									{
										Application.Current.MainPage = new NavigationPage(new Views.OtherUserProfilePage());
									})).ConfigureAwait(false);
									break;
								case (int)AppConstant.NotificationType.YouHaveBeenInivited:
									await GetInviteFriendData();

									break;
								case (int)AppConstant.NotificationType.NewCommentOnOwnPersonResponse:
									await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
									{
										Application.Current.MainPage = new NavigationPage(new Views.SeriesPromptCommentPage());
									})).ConfigureAwait(false);
									break;
								case (int)AppConstant.NotificationType.ChangedTheResponseAndHitNewCommentToOtherUsers:
									var promptDetails = await MessageAndProfileServiceUtil.GetCommentPageDetails(Convert.ToInt32(CommonUtils.PromptAndRoomId)).ConfigureAwait(false);
									if (promptDetails != null && promptDetails.Data != null)
									{
										CommonUtils.SwipedPromptDeatils = new PromptsModel();
										CommonUtils.SelectedShowData = new SearchData();
										CommonUtils.SwipedPromptDeatils.Prompt = promptDetails.Data.Prompt;
										CommonUtils.SwipedPromptDeatils.ShowName = promptDetails.Data.NameOfShow;
										CommonUtils.SelectedShowData.PosterURL = promptDetails.Data.PosterPath;
										CommonUtils.SelectedShowData.ShowName = promptDetails.Data.NameOfShow;
										CommonUtils.SelectedShowData.ShowId = promptDetails.Data.ShowId;
										CommonUtils.SwipedPromptDeatils.Season = promptDetails.Data.Season;
										CommonUtils.SwipedPromptDeatils.Episode = promptDetails.Data.Episode;
										CommonUtils.SwipedPromptDeatils.Id = promptDetails.Data.Id;
										CommonUtils.SeasonNumber = promptDetails.Data.Season;
										CommonUtils.EpisodeNumber = promptDetails.Data.Episode;
										CommonUtils.EpisodeNumberForChatRoom = promptDetails.Data.Episode;
										CommonUtils.SeasonNumberForChatRoom = promptDetails.Data.Season;
										await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
										{
											Application.Current.MainPage = new NavigationPage(new Views.SeriesPromptPage());
										})).ConfigureAwait(false);
									}
									break;
								case (int)AppConstant.NotificationType.JoinUserJoinedMessage:
									await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
									{
										Application.Current.MainPage = new NavigationPage(new ChatRoomPage());
									})).ConfigureAwait(false);
									break;
								default:
									await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
									{
										Application.Current.MainPage = new NavigationPage(new Views.ShowsPage());
									})).ConfigureAwait(false);
									break;
							}
						}
						else
						{
							Application.Current.MainPage = new NavigationPage(new Views.WelcomePage());
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogManager.Savelog("ProcessNotification", ex);
			}
			finally
			{
				// Runs after both success and a logged exception, so the flag is never left false
				// by this method.
				IsCommandWork = true;
			}
		}

		/// <summary>
		/// Loads the room named by PromptAndRoomId for the current user, fills the shared prompt
		/// and show state, then acts on FriendStatus. UserDetails.UserId must already be set, as
		/// ProcessNotification does through SetValuesForUser.
		/// </summary>
		public async Task GetInviteFriendData()
		{
			try
			{
				GetUserDetailsInChatRoomResponse response = await MessageAndProfileServiceUtil.GetRoomDetailsToEnterInLiveChat(CommonUtils.UserDetails.UserId, CommonUtils.PromptAndRoomId).ConfigureAwait(false);
				if (response != null && response.Data != null)
				{
					CommonUtils.SwipedPromptDeatils = new PromptsModel();
					CommonUtils.SelectedShowData = new SearchData();
					CommonUtils.SwipedPromptDeatils.Prompt = response.Data.Prompt;
					CommonUtils.SwipedPromptDeatils.ShowName = response.Data.Nameofshow;
					CommonUtils.SelectedShowData.PosterURL = response.Data.PosterPath;
					CommonUtils.SelectedShowData.ShowName = response.Data.Nameofshow;
					CommonUtils.SelectedShowData.ShowId = response.Data.ShowId;
					CommonUtils.SwipedPromptDeatils.Season = response.Data.Season;
					CommonUtils.SwipedPromptDeatils.Episode = response.Data.Episode;
					CommonUtils.SwipedPromptDeatils.Id = response.Data.PromptId;
					// The shared prompt and show objects are replaced, not updated, so no data
					// from an earlier prompt carries over.
					CommonUtils.SwipedPromptDeatils.EpisodeName = response.Data.EpisodeName;
					// The chat room season and episode come from the room's Season/Episode fields.
					// The plain SeasonNumber/EpisodeNumber come from PromptSeason/PromptEpisode
					// instead.
					CommonUtils.SeasonNumberForChatRoom = response.Data.Season;
					CommonUtils.EpisodeNumberForChatRoom = response.Data.Episode;
					CommonUtils.EpisodeNumber = response.Data.PromptEpisode;
					CommonUtils.SeasonNumber = response.Data.PromptSeason;
					if (response != null)
					{
						// The limit, blocked and pending-invitation statuses each open
						// ChatWarningPage with a different integer argument. Only an existing
						// friendship goes on to create or enter the room.
						switch (response.FriendStatus)
						{
							case (int)AppConstant.FriendStatus.LimitExceeded:
								await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
								{
									Application.Current.MainPage = new NavigationPage(new ChatWarningPage(3));
								}).ConfigureAwait(false);
								break;
							case (int)AppConstant.FriendStatus.ConnectionBlocked:
								await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
								{
									Application.Current.MainPage = new NavigationPage(new ChatWarningPage(4));
								}).ConfigureAwait(false);

								break;
							case (int)AppConstant.FriendStatus.InvitationSend:
								await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
								{
									Application.Current.MainPage = new NavigationPage(new ChatWarningPage(5));
								}).ConfigureAwait(false);
								break;
							case (int)AppConstant.FriendStatus.AlreadyFriend:
								try
								{
									// The request uses the room's show, season and episode
									// together with the prompt id and the restored user.
									RightSwipeCreateChattingRoomRequest reqestRightSwipe = new RightSwipeCreateChattingRoomRequest();
									reqestRightSwipe.Author = CommonUtils.UserDetails.UserName;
									reqestRightSwipe.PromptId = response.Data.PromptId;
									reqestRightSwipe.UserId = CommonUtils.UserDetails.UserId;
									reqestRightSwipe.Episode = response.Data.Episode;
									reqestRightSwipe.Season = response.Data.Season;
									reqestRightSwipe.ShowId = response.Data.ShowId;
									// Sends the current flag and then flips it. If the flag starts
									// true, the request carries true and the flag becomes false,
									// so the joined message below is sent. If it starts false, the
									// request carries false, the flag becomes true and no joined
									// message is sent.
									reqestRightSwipe.IsSendNotification = CommonUtils.IsSendJoinedMessage;
									CommonUtils.IsSendJoinedMessage = !CommonUtils.IsSendJoinedMessage;
									var responseCreateRoom = await ServiceUtil.RightSwipeCreateChattingRoom(reqestRightSwipe).ConfigureAwait(false);
									// Any status other than 200 ends the invite. The room id and
									// prompt globals set above are left as they are, and a start
									// from the notification opens the shows page.
									if (responseCreateRoom.StatusCode == 200)
									{
										// The room id from the create call becomes the shared room
										// id used for the group message, JoinGroup and the room
										// page.
										CommonUtils.RoomId = responseCreateRoom.RoomID;
										try
										{
											// Connects only for the three not-yet-connected
											// states. Exceptions here are logged and the code
											// continues to the state check below.
											if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.DisconnectedText ||
												ServiceChat.Instance.hubConnection.State.ToString() == "Connecting" ||
												ServiceChat.Instance.hubConnection.State.ToString() == "Reconnecting")

											{
												await ServiceChat.Instance.Connect().ConfigureAwait(false);
											}
										}
										catch (Exception ex)
										{
											LogManager.Savelog("ProcessNotification", ex);
										}
										// The room page opens only on a live hub. If connecting
										// fails or is still pending, the room id is stored and the
										// user stays on the current page, or on a start from the
										// notification gets the shows page.
										if (ServiceChat.Instance.hubConnection.State.ToString() == AppResource.ConnectedText)
										{

											CommonUtils.IsTimerStarted = true;
											CommonUtils.IsRoomCountFlag = true;
											// The flag is false here only when it was true on
											// entry. It is set back to true, so a completed invite
											// always leaves it true.
											if (CommonUtils.IsSendJoinedMessage == false)
											{
												CommonUtils.IsSendJoinedMessage = true;
												{
													// The joined notice goes to the room group with the
													// user's name, sent as UTC time, before the group is
													// joined and HitAPI is set.
													await ServiceChat.Instance.SendMessageToGroup(CommonUtils.RoomId.ToString(), "0", CommonUtils.UserDetails.UserName + " has joined", "", DateTime.UtcNow, true).ConfigureAwait(false);
													CommonUtils.StopService = true;
													ServiceChat.Instance.JoinGroup(CommonUtils.RoomId.ToString());
													CommonUtils.HitAPI = true;
												}

											}

											// Font size depends on prompt length. Fewer than 120
											// characters gives 30, 120 to 219 gives 20, and 220 or
											// more gives 10. For example, a 150-character prompt
											// gets 20. A null prompt throws and is logged by the
											// inner catch.
											CommonUtils.SwipedPromptDeatils.PromptFontSize = CommonUtils.SwipedPromptDeatils.Prompt.Length < 120 ? 30 : CommonUtils.SwipedPromptDeatils.Prompt.Length >= 120 && CommonUtils.SwipedPromptDeatils.Prompt.Length < 220 ? 20 : 10;

											// The page swap is queued, not awaited, and the break
											// below skips the fallback navigation.
											Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
											{
												Application.Current.MainPage = new NavigationPage(new ChatRoomPage());
											});
											break;
										}
									}
									// Room creation failed or the hub is not connected.
									await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
									{
										// Keeps the page the user is on. A fresh shows page is
										// used only when the app has no main page yet.
										Application.Current.MainPage = Application.Current.MainPage ?? new NavigationPage(new Views.ShowsPage());
									})).ConfigureAwait(false);
								}
								catch (Exception ex)
								{
									// Logs failures from room creation, connecting state reads or
									// sending, and leaves the room data already stored.
									LogManager.Savelog("GetInviteFriendData", ex);
								}
								break;
							default:
								await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
								{
									Application.Current.MainPage = new NavigationPage(new Views.ShowsPage());
								})).ConfigureAwait(false);
								break;
						}
					}
					else
					{

						await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
						{
							Application.Current.MainPage = new NavigationPage(new Views.ShowsPage());
						})).ConfigureAwait(false);
					}
				}
				else
				{
					// Opened from the phone's notification, the new App has no page yet to stay on.
					await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(new Action(() =>
					{
						// The page is settled before the deleted-room alert is raised, so the
						// alert appears over a page.
						Application.Current.MainPage = Application.Current.MainPage ?? new NavigationPage(new Views.ShowsPage());
					})).ConfigureAwait(false);
					CommonUtils.DisplayAlert(AppResource.ChatRoomHasBeenDeletedYouWereInvitedForText);
				}
			}
			catch (Exception ex)
			{
				// Catches failures of the room details call itself. In that case no shared state
				// is changed and no page is set.
				LogManager.Savelog("GetInviteFriendData", ex);
			}
		}
	}
}

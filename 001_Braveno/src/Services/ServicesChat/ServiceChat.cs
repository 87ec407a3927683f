/*
 * Keeps one shared SignalR client for the main chat hub and serves as the IChatService
 * implementation. Callers run InitializeSignalR, then Connect, then the send methods. Each send
 * method calls a hub method whose name comes from AppResource and passes its arguments by
 * position, so their order must match the server's signature. Every method catches and logs
 * exceptions, so a failed call returns normally and the caller cannot tell it failed. The comment
 * and like calls are dispatched through the UI thread.
 */
using System;
using System.Threading.Tasks;
using Braveno.APIServices.APIServiceGenric;
using Braveno.AppLog;
using Braveno.Helper;
using Braveno.Interfaces;
using Braveno.Utility;
using Xamarin.Forms;

using Microsoft.AspNetCore.SignalR.Client;
namespace Braveno.Services.ServicesChat
{
	public class ServiceChat : IChatService
	{

		private static ServiceChat instance;
		public HubConnection hubConnection;
		private ServiceChat()
		{
		}

		public static ServiceChat Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ServiceChat();
				}
				return instance;
			}
		}
        /// <summary>
        /// Plain auto-property: nothing in this class sets or reads it, so it only holds what
        /// callers assign.
        /// </summary>
        public bool IsConnected
        {
            get;
            set;
        }

        public void InitializeSignalR()
		{
			try
			{
				// Same reconnect schedule as the admin hub: retries after 20, 30 and 40 seconds,
				// then gives up.
				hubConnection = new HubConnectionBuilder().WithAutomaticReconnect(new[] { TimeSpan.FromSeconds(20), TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(40) }).
			 WithUrl(APIServiceUtil.ServerUrl($"https://api.chatservice.example/chatHub?UserId={CommonUtils.UserDetails.UserId.ToString()}"))
			   .Build();
			}
			catch (Exception ex)
			{
				LogManager.Savelog("InitializeSignalR", ex);
			}

		}

		public async Task Connect()
		{
			try
			{
				await hubConnection.StartAsync().ConfigureAwait(false);
            }
			catch (Exception ex)
			{
				LogManager.Savelog("Connect", ex);
			}

		}
		public async Task Disconnect()
		{
			try
			{
				await hubConnection.StopAsync().ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				LogManager.Savelog("Disconnect", ex);
			}
		}

		public async Task SendMessageToGroup(string group, string userId, string message, string userName, DateTime datetime, bool isGenricMessage)
		{
			try
			{
				// InvokeAsync waits for the server to finish the hub method, so errors raised on
				// the server reach the catch below.
				await hubConnection.InvokeAsync(AppResource.SendMessageToGroupText, group, userId, message, userName, datetime, isGenricMessage).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				LogManager.Savelog("SendMessageToGroup", ex);
			}
		}
        public async Task SendComment(string promptId, string comment, string userName, int showId)
        {
            try
            {
                // The task from InvokeOnMainThreadAsync finishes only when the inner hub call
                // does. An exception from that call comes back out here and is logged.
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    await hubConnection.InvokeAsync(AppResource.SendCommentText, promptId, comment, userName, showId).ConfigureAwait(false);
                }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("SendComment", ex);
            }
        }

        public async Task SendLikeToChat(string Message, int RoomId, int userId, bool Like, bool DisLike, bool Heart, bool QuactionMark, bool Funnyemoji, int messageId, int promptId)
        {
            try
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    // Each reaction is its own bool argument, so the ten values must keep exactly
                    // this order.
                    await hubConnection.InvokeAsync(AppResource.SendToLikeChatText, Message, RoomId, userId, Like, DisLike, Heart, QuactionMark, Funnyemoji, messageId, promptId).ConfigureAwait(false);
                }).ConfigureAwait(false);

            }
            catch (Exception ex)
            {
                LogManager.Savelog("SendLikeToChat", ex);
            }
        }
        public async Task SendLikeToPrompt(int promptId, int userId, bool like, int season, int episode, int showId)
        {
            try
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    // This sends the prompt and the season, episode and show numbers, but no
                    // comment id; CommentLiked adds commentId as a seventh argument.
                    await hubConnection.InvokeAsync(AppResource.PromptLikedText, promptId, userId, like, season, episode, showId).ConfigureAwait(false);
                }).ConfigureAwait(false);

            }
            catch (Exception ex)
            {
                LogManager.Savelog("SendLikeToPrompt", ex);
            }
        }

        public async Task CommentLiked(int promptId, int userId, bool like, int season, int episode, int showId, int commentId)
        {
            try
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    await hubConnection.InvokeAsync(AppResource.CommentLikedText, promptId, userId, like, season, episode, showId, commentId).ConfigureAwait(false);
                }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogManager.Savelog("CommentLiked", ex);
            }
        }
        public async Task JoinGroup(string groupID)
		{
			try
			{
				// Unlike the like and comment calls, this one and SendMessageToGroup run on the
				// caller's thread.
				await hubConnection.InvokeAsync(AppResource.JoinGroupText, groupID).ConfigureAwait(false);
            }
			catch (Exception ex)
			{
				LogManager.Savelog("JoinGroup", ex);
			}
           
        }

		public async Task GetCount()
		{
			try
			{
                // The room id is read from shared CommonUtils state at call time, not passed in.
                string roomId = CommonUtils.RoomId.ToString();
                // SendAsync completes once the message is sent and does not wait for the hub
                // method to finish. This method returns no count itself.
                await hubConnection.SendAsync(AppResource.GetGroupMemberCountText, roomId).ConfigureAwait(false);


            }
            catch (Exception ex)
            {
                LogManager.Savelog("GetCount", ex);
            }

        }
    }
}

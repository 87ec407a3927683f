/*
 * Keeps one lazily created SignalR connection to an admin chat hub, with the current user's id in
 * the URL. InitializeSignalR must run before Connect or Disconnect, because both use hubConnection
 * directly. Each step logs its exceptions instead of throwing them.
 */
using System;
using System.Threading.Tasks;
using Braveno.APIServices.APIServiceGenric;
using Braveno.AppLog;
using Braveno.Utility;

using Microsoft.AspNetCore.SignalR.Client;
namespace Braveno.Services.ServicesChat
{
	public class AdminSignalR 
	{

		private static AdminSignalR instance;
		public HubConnection hubConnection;
		private AdminSignalR()
		{
           
		}

		public static AdminSignalR Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new AdminSignalR();
				}
				return instance;
			}
		}

        public void InitializeSignalR()
		{
			try
			{
				// After a dropped connection, the client retries at 20, 30 and 40 seconds, then
				// stops retrying.
				hubConnection = new HubConnectionBuilder().WithAutomaticReconnect(new[] { TimeSpan.FromSeconds(20), TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(40) }).
			 WithUrl(APIServiceUtil.ServerUrl($"https://web.chatservice.example/adminChatHub?UserId={CommonUtils.UserDetails.UserId.ToString()}"))
			   .Build();
			}
			catch (Exception ex)
			{
				// If building fails, hubConnection keeps its earlier value, which is null on a
				// first call.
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
    }
}

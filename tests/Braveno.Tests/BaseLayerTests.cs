/*
 * Checks the app's base layer with no screen involved. It saves a notification through
 * NotificationDatabase into a throwaway file and reads it back. It pins the CommonUtils lookups at
 * their boundary values and checks how APIServiceUtil.ServerUrl rewrites addresses from
 * SERVER_URL. It also sends real requests to a local HttpListener. The tests that touch SERVER_URL
 * save its old value and restore it in finally, because the variable belongs to the whole process
 * and later tests read it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Braveno.APIServices.APIServiceGenric;
using Braveno.Models;
using Braveno.Utility;
using Xunit;

namespace Braveno.Tests
{
    public class BaseLayerTests
    {
        [Fact]
        public async Task NotificationDatabaseKeepsASavedNotification()
        {
            // A GUID in "N" form (32 hex digits, no dashes) gives each run its own database file,
            // so no run sees rows left by another; the finally block removes it.
            string dbPath = Path.Combine(Path.GetTempPath(), "braveno-" + Guid.NewGuid().ToString("N") + ".db3");
            try
            {
                var saved = new NotificationDataModel
                {
                    NotificationId = 42,
                    UserIDs = "7,9",
                    NotificationTitle = "New message",
                    NotificationBody = "Anna has joined the chat",
                    NotificationTypeId = 2,
                    PromptRoomId = "15",
                    TimeOfNotification = new DateTime(2024, 5, 1, 12, 30, 0),
                };
                // The save goes through one NotificationDatabase instance and the reads through a
                // new one, so the row must have reached the file and not just sit in the first
                // object; the test expects the save to report 1.
                Assert.Equal(1, await new NotificationDatabase(dbPath).SaveNotificationAsync(saved));

                var database = new NotificationDatabase(dbPath);
                var found = await database.GetNotificationAsync(42);
                Assert.NotNull(found);
                // ID is never set on the saved model, so a positive value must have been filled in
                // by the store on insert.
                Assert.True(found.ID > 0);
                Assert.Equal("New message", found.NotificationTitle);
                Assert.Equal("Anna has joined the chat", found.NotificationBody);
                Assert.Equal("7,9", found.UserIDs);
                Assert.Equal(2, found.NotificationTypeId);
                Assert.Equal("15", found.PromptRoomId);
                // The full date and time, down to the minute, is expected back unchanged.
                Assert.Equal(new DateTime(2024, 5, 1, 12, 30, 0), found.TimeOfNotification);
                // IsRead was never set, so it is expected to come back false.
                Assert.False(found.IsRead);
                // Looking up NotificationId 43, which was never saved, is expected to give null
                // rather than throw.
                Assert.Null(await database.GetNotificationAsync(43));
                // The parameterless overload returns every row, and the file is new to this test,
                // so exactly one is expected.
                Assert.Single(await database.GetNotificationAsync());
                Assert.Equal(1, await database.GetNotificationCount());
            }
            finally
            {
                File.Delete(dbPath);
            }
        }

        /// <summary>
        /// Each pair of cases sits on either side of a cutoff: 20 March gives Pisces and 21 March
        /// gives Aries, so the cutoff day already belongs to the next sign. The cases "march" and
        /// "Smarch" expect null, so month names must match exactly, including case, and an unknown
        /// month gives null.
        /// </summary>
        [Theory]
        [InlineData(20, "March", "Pisces")]
        [InlineData(21, "March", "Aries")]
        [InlineData(20, "April", "Aries")]
        [InlineData(21, "April", "Taurus")]
        [InlineData(21, "May", "Taurus")]
        [InlineData(22, "May", "Gemini")]
        [InlineData(22, "July", "Cancer")]
        [InlineData(23, "August", "Virgo")]
        [InlineData(21, "December", "Sagittarius")]
        [InlineData(22, "December", "Capricorn")]
        [InlineData(20, "January", "Capricorn")]
        [InlineData(21, "January", "Aquarius")]
        [InlineData(19, "February", "Aquarius")]
        [InlineData(20, "February", "Pisces")]
        [InlineData(5, "march", null)]
        [InlineData(5, "Smarch", null)]
        public void GetZodiacDataFollowsTheSignCutoffs(int day, string month, string expected)
        {
            Assert.Equal(expected, CommonUtils.GetZodiacData(day, month));
        }

        /// <summary>
        /// The bounds are inclusive on both ends: 1928 is the first Silent year and 2012 the last
        /// GenZ. Years on both outer sides, 1927 and 2013, expect Alpha.
        /// </summary>
        [Theory]
        [InlineData(1927, "Alpha")]
        [InlineData(1928, "Silent")]
        [InlineData(1945, "Silent")]
        [InlineData(1946, "Boomers")]
        [InlineData(1964, "Boomers")]
        [InlineData(1965, "GenX")]
        [InlineData(1980, "GenX")]
        [InlineData(1981, "Millennials")]
        [InlineData(1996, "Millennials")]
        [InlineData(1997, "GenZ")]
        [InlineData(2012, "GenZ")]
        [InlineData(2013, "Alpha")]
        public void GetGenerationUsesInclusiveYearBounds(int year, string expected)
        {
            Assert.Equal(expected, CommonUtils.GetGeneration(year));
        }

        /// <summary>
        /// The cases expect contiguous blocks: 0 to 11 West, 12 to 23 Midwest, 24 to 32 Northeast,
        /// then 33 and above South. Id 0 counts as a real state, not a missing one.
        /// </summary>
        [Theory]
        [InlineData(0, "West")]
        [InlineData(11, "West")]
        [InlineData(12, "Midwest")]
        [InlineData(23, "Midwest")]
        [InlineData(24, "Northeast")]
        [InlineData(32, "Northeast")]
        [InlineData(33, "South")]
        [InlineData(50, "South")]
        public void GetStateRegionSplitsStateIds(int stateId, string expected)
        {
            Assert.Equal(expected, CommonUtils.GetStateRegion(stateId));
        }

        /// <summary>
        /// Most ids fall in contiguous blocks. The exceptions are 49, which expects South Atlantic
        /// although 41 to 48 map elsewhere, and 50 and 0, which both expect Pacific outside the 7
        /// to 11 block.
        /// </summary>
        [Theory]
        [InlineData(1, "Mountain")]
        [InlineData(6, "Mountain")]
        [InlineData(7, "Pacific")]
        [InlineData(11, "Pacific")]
        [InlineData(12, "East North Central")]
        [InlineData(16, "East North Central")]
        [InlineData(17, "West North Central")]
        [InlineData(23, "West North Central")]
        [InlineData(24, "New England")]
        [InlineData(29, "New England")]
        [InlineData(30, "Mid-Atlantic")]
        [InlineData(32, "Mid-Atlantic")]
        [InlineData(33, "South Atlantic")]
        [InlineData(40, "South Atlantic")]
        [InlineData(49, "South Atlantic")]
        [InlineData(41, "East South Central")]
        [InlineData(44, "East South Central")]
        [InlineData(45, "West South Central")]
        [InlineData(48, "West South Central")]
        [InlineData(50, "Pacific")]
        [InlineData(0, "Pacific")]
        public void GetFederalRegionMapsStateIds(int stateId, string expected)
        {
            Assert.Equal(expected, CommonUtils.GetFederalRegion(stateId));
        }

        [Theory]
        [InlineData(null, "https://api.showchat.example/api/User/Login", "https://api.showchat.example/api/User/Login")]
        [InlineData("", "https://api.tvchat.example/api/Chat/GetChatDetails?roomId=5", "https://api.tvchat.example/api/Chat/GetChatDetails?roomId=5")]
        [InlineData("http://127.0.0.1:5080", "https://api.showchat.example/api/User/Login", "http://127.0.0.1:5080/api/User/Login")]
        [InlineData("http://127.0.0.1:5080/", "https://api.tvchat.example/api/Chat/GetChatDetails?roomId=5&userId=7", "http://127.0.0.1:5080/api/Chat/GetChatDetails?roomId=5&userId=7")]
        [InlineData("http://localhost:6000", "https://web.chatservice.example/adminChatHub?UserId=3", "http://localhost:6000/adminChatHub?UserId=3")]
        public void ServerUrlReplacesSchemeAndHostOnlyWhenSet(string serverUrl, string url, string expected)
        {
            // SERVER_URL is read process-wide, so the old value is put back in finally even when
            // the assertion fails.
            string previous = Environment.GetEnvironmentVariable("SERVER_URL");
            Environment.SetEnvironmentVariable("SERVER_URL", serverUrl);
            try
            {
                Assert.Equal(expected, APIServiceUtil.ServerUrl(url));
            }
            finally
            {
                Environment.SetEnvironmentVariable("SERVER_URL", previous);
            }
        }

        [Fact]
        public async Task RequestsGoToServerUrlWithTheBearerToken()
        {
            // Binding to port 0 lets the system pick a free port, which is read back and released
            // so HttpListener can listen on it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            string previous = Environment.GetEnvironmentVariable("SERVER_URL");
            Environment.SetEnvironmentVariable("SERVER_URL", $"http://127.0.0.1:{port}");
            try
            {
                // The call is started but not awaited yet. The listener must accept the request
                // and answer it before the response task can finish.
                var post = APIServiceUtil.PostRequest("https://api.showchat.example/api/User/Login", "{\"MobileNo\":\"5551234567\"}", "abc123");
                var context = await listener.GetContextAsync();
                Assert.Equal("POST", context.Request.HttpMethod);
                Assert.Equal("/api/User/Login", context.Request.Url.PathAndQuery);
                // The token passed as the last argument is expected to arrive as a Bearer
                // Authorization header.
                Assert.Equal("Bearer abc123", context.Request.Headers["Authorization"]);
                // The JSON body is expected to arrive byte for byte as given.
                Assert.Equal("{\"MobileNo\":\"5551234567\"}", new StreamReader(context.Request.InputStream).ReadToEnd());
                context.Response.StatusCode = 200;
                context.Response.Close();
                // Only after the listener has closed its 200 response can the awaited post
                // complete.
                Assert.True((await post).IsSuccessStatusCode);

                // A null token is expected to send no Authorization header at all, not an empty
                // one.
                var get = APIServiceUtil.GetRequest("https://api.tvchat.example/api/Chat/GetChatDetails?roomId=5", null);
                context = await listener.GetContextAsync();
                Assert.Equal("GET", context.Request.HttpMethod);
                Assert.Equal("/api/Chat/GetChatDetails?roomId=5", context.Request.Url.PathAndQuery);
                Assert.Null(context.Request.Headers["Authorization"]);
                context.Response.StatusCode = 404;
                context.Response.Close();
                // A 404 is expected to come back as a response carrying that status rather than as
                // an exception.
                Assert.Equal(HttpStatusCode.NotFound, (await get).StatusCode);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SERVER_URL", previous);
                // Stopped in finally so the port is freed even if an assertion fails; the using
                // declaration then disposes the listener.
                listener.Stop();
            }
        }
    }
}

using System;
using System.Linq;
using Braveno.Server;
using Microsoft.AspNetCore.Builder;

namespace Braveno.Tests
{
    /// <summary>
    /// Starts the backend stand-in once per test run on a free loopback port and points the app at it through SERVER_URL.
    /// </summary>
    public static class ServerFixture
    {
        static readonly object gate = new object();
        static WebApplication app;
        static string baseUrl;

        /// <summary>The server's state (users, watch lists, ...), as the running server keeps it.</summary>
        public static Store Store => (Store)app.Services.GetService(typeof(Store));

        public static string Start()
        {
            lock (gate)
            {
                if (baseUrl == null)
                {
                    app = ServerProgram.Build(new string[0], "http://127.0.0.1:0");
                    app.StartAsync().GetAwaiter().GetResult();
                    baseUrl = app.Urls.First();
                }
                Environment.SetEnvironmentVariable("SERVER_URL", baseUrl);
                return baseUrl;
            }
        }
    }
}

// Stand-in for the app's backend. `dotnet run --project stubs/Server` listens on 127.0.0.1:5080 unless --urls says otherwise.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Braveno.Server
{
    public static class ServerProgram
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        public static WebApplication Build(string[] args, string urls = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(urls ?? builder.Configuration["urls"] ?? DefaultUrl);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.AddSignalR();
            builder.Services.AddSingleton(new Store(Path.Combine(AppContext.BaseDirectory, "Data")));

            var app = builder.Build();
            app.UseWebSockets();
            app.MapHub<ChatHub>("/chatHub");
            app.MapHub<AdminChatHub>("/adminChatHub");
            Api.Map(app);
            return app;
        }

        public static void Main(string[] args)
        {
            var app = Build(args);
            app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("Braveno backend stand-in listening on " + string.Join(", ", app.Urls)));
            app.Run();
        }
    }
}

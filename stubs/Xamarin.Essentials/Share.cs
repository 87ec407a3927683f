// Stands in for Xamarin.Essentials Share and Browser: each keeps the last request, as the phone's share sheet or browser would receive it.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        public static ShareTextRequest LastRequest { get; private set; }

        public static Task RequestAsync(ShareTextRequest request)
        {
            LastRequest = request;
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    public static class Browser
    {
        public static string LastUri { get; private set; }
        public static BrowserLaunchMode LastLaunchMode { get; private set; }

        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            LastUri = uri;
            LastLaunchMode = launchMode;
            return Task.FromResult(true);
        }
    }
}

/*
 * Sends HTTP requests through one shared HttpClient. Both request methods build their message in
 * CreateRequest, which routes the URL through ServerUrl and adds a Bearer header only for a
 * non-empty token. NightFallPostRequest takes that same path with no token.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Braveno.APIServices.APIServiceGenric
{
    public static class APIServiceUtil
    {
        public const string NightFallScanURL = "https://api.nightfall.example/v3/scan";

        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// With SERVER_URL unset or empty, url comes back unchanged. Otherwise trailing '/'
        /// characters are trimmed from the variable and url's path and query are appended,
        /// replacing url's scheme and host. new Uri needs an absolute url and throws on a relative
        /// one.
        /// </summary>
        public static string ServerUrl(string url)
        {
            string serverUrl = Environment.GetEnvironmentVariable("SERVER_URL");
            if (string.IsNullOrEmpty(serverUrl))
            {
                return url;
            }
            Uri uri = new Uri(url);
            return serverUrl.TrimEnd('/') + uri.PathAndQuery;
        }

        public static Task<HttpResponseMessage> GetRequest(string url, string token)
        {
            return client.SendAsync(CreateRequest(HttpMethod.Get, url, token));
        }

        public static Task<HttpResponseMessage> PostRequest(string url, string jsonContent, string token)
        {
            HttpRequestMessage request = CreateRequest(HttpMethod.Post, url, token);
            request.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            return client.SendAsync(request);
        }

        public static Task<HttpResponseMessage> NightFallPostRequest(string jsonContent)
        {
            return PostRequest(NightFallScanURL, jsonContent, null);
        }

        static HttpRequestMessage CreateRequest(HttpMethod method, string url, string token)
        {
            HttpRequestMessage request = new HttpRequestMessage(method, ServerUrl(url));
            if (!string.IsNullOrEmpty(token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
            return request;
        }
    }
}

/*
 * Android implementation of IFirebaseAnalyticsService, registered with the Xamarin.Forms
 * DependencyService, that only appends each event and its parameters to a static list. The id-only
 * and single-parameter overloads wrap their input in a new dictionary and forward to the
 * dictionary overload.
 */
using System.Collections.Generic;
using Braveno.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Braveno.Droid.NativeDependencyServices.FirebaseAnalyticsService))]

namespace Braveno.Droid.NativeDependencyServices
{
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        /// <summary>
        /// Shared by every instance; entries stay in call order.
        /// </summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, string>>> Events = new List<KeyValuePair<string, IDictionary<string, string>>>();

        public void LogEvent(string eventId)
        {
            LogEvent(eventId, new Dictionary<string, string>());
        }

        public void LogEvent(string eventId, string paramName, string value)
        {
            LogEvent(eventId, new Dictionary<string, string> { { paramName, value } });
        }

        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            Events.Add(new KeyValuePair<string, IDictionary<string, string>>(eventId, parameters));
        }
    }
}

// Stands in for Microsoft.AppCenter.Analytics.Analytics: events are kept in memory, sent nowhere.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        static readonly List<KeyValuePair<string, IDictionary<string, string>>> events = new List<KeyValuePair<string, IDictionary<string, string>>>();

        public static IReadOnlyList<KeyValuePair<string, IDictionary<string, string>>> TrackedEvents
        {
            get { lock (events) return events.ToArray(); }
        }

        /// <summary>
        /// The event is stored as given; App Center truncates long event names and keeps at most 20
        /// properties.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (events)
                events.Add(new KeyValuePair<string, IDictionary<string, string>>(name, properties));
        }
    }
}

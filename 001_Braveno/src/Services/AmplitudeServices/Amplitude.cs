// Stand-in for the Amplitude analytics client: keeps the tracked events in memory and sends nothing.
using System.Collections.Generic;

namespace Braveno.Services.AmplitudeServices
{
    public class Amplitude
    {
        public class TrackedEvent
        {
            public string UserId { get; set; }
            public string EventName { get; set; }
            public Dictionary<string, object> Properties { get; set; }
        }

        /// <summary>
        /// This list is shared by every instance for the whole process. Track locks on it, so other
        /// code reading it should take the same lock while enumerating.
        /// </summary>
        public static List<TrackedEvent> Events { get; } = new List<TrackedEvent>();

        readonly string userId;

        public Amplitude(string userId, string second = null)
        {
            this.userId = userId;
        }

        public static void Initialize(string apiKey)
        {
        }

        /// <summary>
        /// Records one event tagged with the user id given to the constructor. The properties are
        /// copied into a new dictionary, so later changes by the caller don't alter the stored
        /// event, and a null dictionary stays null.
        /// </summary>
        public void Track(string eventName, Dictionary<string, object> properties)
        {
            lock (Events)
            {
                Events.Add(new TrackedEvent
                {
                    UserId = userId,
                    EventName = eventName,
                    Properties = properties == null ? null : new Dictionary<string, object>(properties)
                });
            }
        }
    }
}

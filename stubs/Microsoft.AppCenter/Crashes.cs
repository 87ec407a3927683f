// Stands in for Microsoft.AppCenter.Crashes.Crashes: errors are kept in memory, sent nowhere.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        static readonly List<Exception> errors = new List<Exception>();

        public static IReadOnlyList<Exception> TrackedErrors
        {
            get { lock (errors) return errors.ToArray(); }
        }

        /// <summary>
        /// Properties are dropped here; App Center sends them with the error report.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            lock (errors)
                errors.Add(exception);
        }
    }
}

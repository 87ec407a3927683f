// Stands in for Microsoft.AppCenter.AppCenter: remembers the secret and the services started, connects to nothing.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static string AppSecret { get; private set; }

        public static List<Type> StartedServices { get; } = new List<Type>();

        public static void Start(string appSecret, params Type[] services)
        {
            AppSecret = appSecret;
            foreach (var service in services)
                if (!StartedServices.Contains(service))
                    StartedServices.Add(service);
        }
    }
}

// Stand-in for Prime31's Google Cloud Messaging plugin (Android push notifications). There is no push service here:
// a registration is recorded and printed, and no token ever comes (the game's registration command times out).
using System;
using System.Collections.Generic;

namespace Prime31
{
    public static class GoogleCloudMessaging
    {
        private static readonly List<string> _registrations = new List<string>();

        // The sender (project) ids the game registered with.
        public static IList<string> Registrations
        {
            get { return _registrations; }
        }

        public static void register(string gcmSenderId)
        {
            _registrations.Add(gcmSenderId);
            Console.WriteLine("[GoogleCloudMessaging] register {0}: no push service here", gcmSenderId);
        }
    }

    public static class GoogleCloudMessagingManager
    {
        // Raised with the device's push token once registered (never, here).
        public static event Action<string> registrationSucceededEvent;

        internal static void OnRegistrationSucceeded(string token)
        {
            var handler = registrationSucceededEvent;
            if (handler != null)
            {
                handler(token);
            }
        }
    }
}

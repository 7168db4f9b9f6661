// Stand-in for Prime31's Google Cloud Messaging plugin (Android push notifications). There is no push service here:
// a registration is printed, and no token ever comes (the game's registration command times out).
using System;

namespace Prime31
{
    public static class GoogleCloudMessaging
    {
        public static void register(string gcmSenderId)
        {
            Console.WriteLine("[GoogleCloudMessaging] register {0}: no push service here", gcmSenderId);
        }
    }

    public static class GoogleCloudMessagingManager
    {
        // Raised with the device's push token once registered: never, here.
        public static event Action<string> registrationSucceededEvent
        {
            add { }
            remove { }
        }
    }
}

// Stand-in for Prime31's Google Cloud Messaging plugin (Android push notifications). There is no push service here:
// each registration is recorded and printed, and the device's token comes after the frame's Update pass, as the
// plugin's callback does: one the stand-in makes for this device at its first registration.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class GoogleCloudMessaging
    {
        private static readonly List<string> _registrations = new List<string>();

        // the sender ids registered for, in order
        public static IList<string> Registrations
        {
            get { return _registrations; }
        }

        // the token the push service gave this device at its first registration
        public static string DeviceToken { get; private set; }

        public static void register(string gcmSenderId)
        {
            _registrations.Add(gcmSenderId);
            DeviceToken = DeviceToken ?? "device-" + Guid.NewGuid().ToString("N");
            Console.WriteLine("[GoogleCloudMessaging] register {0}: token {1}", gcmSenderId, DeviceToken);
            Player.Updated += DeliverToken;
        }

        // back to no registration and no token
        public static void Reset()
        {
            _registrations.Clear();
            DeviceToken = null;
            Player.Updated -= DeliverToken;
        }

        private static void DeliverToken()
        {
            Player.Updated -= DeliverToken;
            GoogleCloudMessagingManager.RaiseRegistrationSucceeded(DeviceToken);
        }
    }

    public static class GoogleCloudMessagingManager
    {
        // Raised with the device's push token once registered.
        public static event Action<string> registrationSucceededEvent;

        internal static void RaiseRegistrationSucceeded(string token)
        {
            var handler = registrationSucceededEvent;
            if (handler != null)
            {
                handler(token);
            }
        }
    }
}

// Stand-in for the Adjust SDK's com.adjust.sdk.Adjust: records each tracked event in memory and prints a line.
using System;
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public static class Adjust
    {
        private static readonly List<AdjustEvent> _trackedEvents = new List<AdjustEvent>();

        public static IList<AdjustEvent> TrackedEvents
        {
            get { return _trackedEvents; }
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            // Nothing is sent to Adjust's servers, unlike the real SDK.
            _trackedEvents.Add(adjustEvent);
            if (adjustEvent.Revenue.HasValue)
            {
                Console.WriteLine("[Adjust] event {0}, revenue {1} {2}", adjustEvent.EventToken, adjustEvent.Revenue.Value, adjustEvent.Currency);
            }
            else
            {
                Console.WriteLine("[Adjust] event {0}", adjustEvent.EventToken);
            }
        }
    }
}

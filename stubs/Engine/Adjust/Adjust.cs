// Stand-in for the Adjust SDK (com.adjust.sdk): tracked events are recorded and printed.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        internal readonly string eventToken;

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }
    }

    public class Adjust
    {
        public static List<string> Tracked = new List<string>();

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            Tracked.Add(adjustEvent.eventToken);
            Debug.Log("[Adjust] " + adjustEvent.eventToken);
        }
    }
}

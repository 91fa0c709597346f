// Stands in for the Adjust SDK (com.adjust.sdk): AdjustEvent and Adjust.trackEvent.
// Tracked event tokens are recorded in a public list and printed.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        internal string eventToken;

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }
    }

    public class Adjust : MonoBehaviour
    {
        public static List<string> trackedEvents = new List<string>();

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            trackedEvents.Add(adjustEvent.eventToken);
            Debug.Log("[Adjust] trackEvent " + adjustEvent.eventToken);
        }
    }
}

// Stands in for the Fabric SDK: Answers (custom events) and Crashlytics (custom exceptions).
// Each call is recorded in a public list and printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fabric.Answers
{
    public class Answers
    {
        public static List<(string name, Dictionary<string, object> attributes)> loggedEvents =
            new List<(string name, Dictionary<string, object> attributes)>();

        /// <summary>
        /// Nothing leaves the device here, unlike the real Answers, which reports each event to the
        /// Fabric service.
        /// </summary>
        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
        {
            loggedEvents.Add((eventName, customAttributes));
            string attributes = customAttributes == null
                ? ""
                : " {" + string.Join(", ", customAttributes.Select(a => a.Key + ": " + a.Value)) + "}";
            Debug.Log("[Answers] " + eventName + attributes);
        }
    }
}

namespace Fabric.Crashlytics
{
    public class Crashlytics
    {
        public static List<(string name, string reason, string stackTrace)> recordedExceptions =
            new List<(string name, string reason, string stackTrace)>();

        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            recordedExceptions.Add((name, reason, stackTraceString));
            Debug.Log("[Crashlytics] " + name + ": " + reason + " (" + stackTraceString + ")");
        }
    }
}

// Stand-in of the Flurry analytics wrapper (Analytics.FlurryHelper): nothing is sent; it logs what it is asked.
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
    public static class FlurryHelper
    {
        public static void StartSession(string androidApiKey, string windowsPhoneApiKey, string iosApiKey)
        {
            Debug.Log("Flurry: session started");
        }

        public static void EndSession()
        {
            Debug.Log("Flurry: session ended");
        }

        public static void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Debug.Log("Flurry event " + eventName + (parameters == null ? "" : " " + string.Join(", ", parameters)));
        }

        public static void LogError(string errorId, string message)
        {
            Debug.Log("Flurry error " + errorId + ": " + message);
        }
    }
}

// Stand-in for Firebase Analytics (the analytics service): events are written to the console.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        static bool collecting = true;

        public static void SetAnalyticsCollectionEnabled(bool enabled) => collecting = enabled;

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            if (collecting)
                Debug.Log("analytics " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}

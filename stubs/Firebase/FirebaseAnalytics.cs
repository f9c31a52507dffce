// Plain stand-in for Firebase Analytics (Firebase.Analytics): no analytics service here; events are logged.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { Debug.Log("Firebase event: " + name); }
        public static void LogEvent(string name, string parameterName, string parameterValue) { Log(name, parameterName, parameterValue); }
        public static void LogEvent(string name, string parameterName, double parameterValue) { Log(name, parameterName, parameterValue); }
        public static void LogEvent(string name, string parameterName, int parameterValue) { Log(name, parameterName, parameterValue); }
        public static void LogEvent(string name, string parameterName, long parameterValue) { Log(name, parameterName, parameterValue); }

        static void Log(string name, string parameterName, object value)
        {
            Debug.Log("Firebase event: " + name + " " + parameterName + "=" + value);
        }
    }
}

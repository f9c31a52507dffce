/*
 * Static pass-through overloads that forward an event name, optionally with one named parameter of
 * string, double, int or long type, straight to FirebaseAnalytics.LogEvent. The parameter's type
 * picks which Firebase overload is called, and nothing is checked or buffered here.
 */
using Firebase.Analytics;

public class AnalyticsHelper
{
    public static void LogEvent(string eventName)
    {
        FirebaseAnalytics.LogEvent(eventName);
    }
    public static void LogEvent(string name, string parameterName, string parameterValue)
    {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }
    public static void LogEvent(string name, string parameterName, double parameterValue)
    {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }
    public static void LogEvent(string name, string parameterName, int parameterValue)
    {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }
    public static void LogEvent(string name, string parameterName, long parameterValue)
    {
        FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
    }
}

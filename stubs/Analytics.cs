// Stand-in for the Google Analytics and Flurry SDKs: every event sent is printed as one line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GoogleAnalytics
{
    public static void LogScreen(string screen)
    {
        Debug.Log("[GA] screen " + screen);
    }

    public static void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log(string.Format("[GA] event {0} / {1} / {2} / {3}", category, action, label, value));
    }
}

public static class Flurry
{
    public static void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        Debug.Log("[Flurry] " + eventName + (parameters.Count > 0 ? " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}" : string.Empty));
    }
}

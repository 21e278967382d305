// Stands in for the Flurry analytics plug-in (Android), written from the game's calls: logEvent (name; name, timed;
// name, parameters; name, parameters, timed), onStartSession and onEndSession. Nothing is sent: each prints a line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
    public static void logEvent(string eventName) { logEvent(eventName, null, false); }

    public static void logEvent(string eventName, bool timed) { logEvent(eventName, null, timed); }

    public static void logEvent(string eventName, Dictionary<string, string> parameters) { logEvent(eventName, parameters, false); }

    /// <summary>
    /// The timed flag is ignored here. Flurry itself opens a timed event that stays open until it
    /// is ended.
    /// </summary>
    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool timed)
    {
        string text = parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
        Debug.Log("[Flurry] " + eventName + text);
    }

    public static void onStartSession(string apiKey, bool a, bool b) { Debug.Log("[Flurry] onStartSession"); }

    public static void onEndSession() { Debug.Log("[Flurry] onEndSession"); }
}

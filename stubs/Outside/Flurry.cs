// Stand-in for the Flurry analytics and ads Android plugin (FlurryAndroid, FlurryAndroidManager,
// FlurryAdPlacement), not its code: it records the session, the events (timed ones until ended)
// and the ad calls it gets. A fetched ad space is answered as received through the
// "FlurryAndroidManager" object, as the plugin's Java side answers.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FlurryAdPlacement
{
    AFTER_LOAD
}

public static class FlurryAndroid
{
    public sealed class Event
    {
        public string name;
        public Dictionary<string, string> parameters;
        public bool timed;
        public bool ended;
    }

    // What the plugin was told, for a host or a test to read.
    public static bool sessionOpen;
    public static string apiKey;
    public static string userId;
    public static long continueSessionMillis;
    public static readonly List<Event> events = new List<Event>();
    public static readonly HashSet<string> fetchedSpaces = new HashSet<string>();
    /// Ad spaces whose ad is on screen.
    public static readonly HashSet<string> shownAds = new HashSet<string>();

    public static void setContinueSessionMillis(long milliseconds) { continueSessionMillis = milliseconds; }

    public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds)
    {
        FlurryAndroid.apiKey = apiKey;
        sessionOpen = true;
    }

    public static void onEndSession() { sessionOpen = false; }

    public static void setUserID(string userId) { FlurryAndroid.userId = userId; }

    public static void logEvent(string eventName, bool isTimed) { logEvent(eventName, null, isTimed); }

    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        events.Add(new Event
        {
            name = eventName,
            parameters = parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(parameters),
            timed = isTimed
        });
    }

    /// Ends the latest open timed event of that name.
    public static void endTimedEvent(string eventName)
    {
        Event open = events.FindLast(e => e.name == eventName && e.timed && !e.ended);
        if (open != null) open.ended = true;
    }

    public static void fetchAdsForSpace(string adSpace, FlurryAdPlacement adSize)
    {
        fetchedSpaces.Add(adSpace);
        UnityMessages.Send("FlurryAndroidManager", "spaceDidReceiveAd", adSpace);
    }

    public static void displayAd(string adSpace, FlurryAdPlacement adSize, long timeout) { shownAds.Add(adSpace); }

    public static void removeAd(string adSpace) { shownAds.Remove(adSpace); }

    /// Forgets everything recorded (for a host or a test).
    public static void Clear()
    {
        sessionOpen = false; apiKey = userId = null; continueSessionMillis = 0;
        events.Clear(); fetchedSpaces.Clear(); shownAds.Clear();
    }
}

/// Receives the plugin's answers (by SendMessage, on the "FlurryAndroidManager" object) and raises them as events.
public class FlurryAndroidManager : MonoBehaviour
{
    public static event Action<string> adAvailableForSpaceEvent;
    public static event Action<string> adNotAvailableForSpaceEvent;
    public static event Action<string> onAdClosedEvent;
    public static event Action<string> onApplicationExitEvent;
    public static event Action<string> onRenderFailedEvent;
    public static event Action<string> spaceDidFailToReceiveAdEvent;
    public static event Action<string> spaceDidReceiveAdEvent;

    void adAvailableForSpace(string adSpace) { adAvailableForSpaceEvent?.Invoke(adSpace); }
    void adNotAvailableForSpace(string adSpace) { adNotAvailableForSpaceEvent?.Invoke(adSpace); }
    void onAdClosed(string adSpace) { FlurryAndroid.shownAds.Remove(adSpace); onAdClosedEvent?.Invoke(adSpace); }
    void onApplicationExit(string adSpace) { onApplicationExitEvent?.Invoke(adSpace); }
    void onRenderFailed(string adSpace) { onRenderFailedEvent?.Invoke(adSpace); }
    void spaceDidFailToReceiveAd(string adSpace) { spaceDidFailToReceiveAdEvent?.Invoke(adSpace); }
    void spaceDidReceiveAd(string adSpace) { spaceDidReceiveAdEvent?.Invoke(adSpace); }
}

// Stand-in for the TalkingData analytics plug-in: there is no analytics server here. Each session and
// event is recorded in `events` and logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataPlugin
{
    public static readonly List<string> events = new List<string>();

    public static void SessionStarted(string appKey, string channelId)
    {
        Record("session", channelId, null);
    }

    public static void TrackEvent(string actionId)
    {
        Record(actionId, "", null);
    }

    public static void TrackEventWithLabel(string actionId, string actionLabel)
    {
        Record(actionId, actionLabel, null);
    }

    public static void TrackEventWithParameters(string actionId, string actionLabel, Dictionary<string, object> parameters)
    {
        Record(actionId, actionLabel, parameters);
    }

    static void Record(string actionId, string label, Dictionary<string, object> parameters)
    {
        var line = actionId + "|" + label;
        if (parameters != null) line += "|" + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value));
        events.Add(line);
        Debug.Log("[analytics] " + line);
    }
}

// Stand-in for the TalkingData analytics SDK's Unity plugin (TalkingDataPlugin). Sessions and events
// are recorded in Records and printed; nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataPlugin
{
    public class Record
    {
        // "session started", "session stopped" or "event"
        public string Kind;
        public string Id;
        public Dictionary<string, object> Parameters;
    }

    public static readonly List<Record> Records = new List<Record>();

    // Every record is printed and no crash report is sent, so these settings change nothing.
    public static void SetLogEnabled(bool enable)
    {
    }

    public static void SetExceptionReportEnabled(bool enable)
    {
    }

    public static void SessionStarted(string appKey, string channelId)
    {
        Add("session started", appKey, new Dictionary<string, object> { { "channel", channelId } });
        Debug.Log("TalkingData: session started appId=" + appKey + " channel=" + channelId);
    }

    public static void SessionStoped()
    {
        Add("session stopped", null, null);
        Debug.Log("TalkingData: session stopped");
    }

    public static void TrackEvent(string actionId)
    {
        Add("event", actionId, null);
        Debug.Log("TalkingData: event " + actionId);
    }

    public static void TrackEventWithParameters(string actionId, string label, Dictionary<string, object> parameters)
    {
        Add("event", actionId, parameters);
        string tParams = parameters == null ? "" : string.Join(", ", parameters.Select(kv => kv.Key + "=" + kv.Value));
        Debug.Log("TalkingData: event " + actionId + (label == null ? "" : " label=" + label) + " {" + tParams + "}");
    }

    private static void Add(string pKind, string pId, Dictionary<string, object> pParameters)
    {
        Records.Add(new Record { Kind = pKind, Id = pId, Parameters = pParameters == null ? null : new Dictionary<string, object>(pParameters) });
    }
}

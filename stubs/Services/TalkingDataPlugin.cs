// Stand-in for the TalkingData analytics SDK's Unity plugin (TalkingDataPlugin). Sessions and events
// are printed; nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataPlugin
{
    // Every session and event is printed and no crash report is sent, so these settings change nothing.
    public static void SetLogEnabled(bool enable)
    {
    }

    public static void SetExceptionReportEnabled(bool enable)
    {
    }

    public static void SessionStarted(string appKey, string channelId)
    {
        Debug.Log("TalkingData: session started appId=" + appKey + " channel=" + channelId);
    }

    public static void SessionStoped()
    {
        Debug.Log("TalkingData: session stopped");
    }

    public static void TrackEvent(string actionId)
    {
        Debug.Log("TalkingData: event " + actionId);
    }

    public static void TrackEventWithParameters(string actionId, string label, Dictionary<string, object> parameters)
    {
        string tParams = parameters == null ? "" : string.Join(", ", parameters.Select(kv => kv.Key + "=" + kv.Value));
        Debug.Log("TalkingData: event " + actionId + (label == null ? "" : " label=" + label) + " {" + tParams + "}");
    }
}

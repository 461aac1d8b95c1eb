/*
 * Reads the "TalkingData" entry from global settings and, if it has a non-empty appId, turns
 * analysis on and starts a TalkingData session tagged with the current channel id. SendEvent,
 * SendEventByDic and EndAnalysis each return early unless EnableAnalysis is true, so InitAnalysis
 * must run first. In the editor the flag is still set, but no session is started.
 */
using UnityEngine;
using NorsalixAnalysis;
using LitJson;

public class GameTalkingDataControl : MonoBehaviour, NorsalixAnalysisBase
{
    public bool EnableAnalysis;
    public void InitAnalysis()
    {
        // Cleared first so that a failed or repeated call leaves every event method disabled.
        EnableAnalysis = false;
        string tKey = "TalkingData";
        JsonData tData = DrasaNex.GlobalSettingData.Instance.HasDataByKey(tKey);
        if(tData == null)
        {
            Debug.LogError(tKey + " SDK 配置不存在，功能未开启");
            return;
        }
        string tId = tData["appId"].ToString();
        if (string.IsNullOrEmpty(tId))
        {
            Debug.LogError(tKey + " SDK id 为空，功能未开启");
            return;
        }
        string tChanelId = DrasaNex.GlobalSettingData.Instance.CurChanelId;
        // The success message is also logged at error level.
        Debug.LogError(tKey + " SDK id [" + tId + "] Chanel Id [" + tChanelId + "] 功能已开启");
        EnableAnalysis = true;

        // EnableAnalysis is already true here, so in the editor the event methods still reach the
        // plugin without a started session.
        if (Application.isEditor)
        {
            return;
        }
        TalkingDataPlugin.SetLogEnabled(true);
        TalkingDataPlugin.SetExceptionReportEnabled(true);
        TalkingDataPlugin.SessionStarted(tId, tChanelId);
    }

    public void SendEvent(string pKey, bool pLog)
    {
        if (!EnableAnalysis)
        {
            return;
        }
        TalkingDataPlugin.TrackEvent(pKey);
    }

    public void SendEventByValue(string pKey, string pValue, bool pLog)
    {
        if (!EnableAnalysis)
        {
            return;
        }
    }

    public void SendEventByDic(string pKey, System.Collections.Generic.Dictionary<string, string> pDic, bool pLog)
    {
        if (!EnableAnalysis)
        {
            return;
        }
        // Copies each string pair into the Dictionary<string, object> passed to
        // TrackEventWithParameters; a null pDic throws in the foreach.
        System.Collections.Generic.Dictionary<string, object> tDic = new System.Collections.Generic.Dictionary<string, object>();
        foreach (System.Collections.Generic.KeyValuePair<string, string> pair in pDic)
        {
            tDic.Add(pair.Key, pair.Value);
        }
        TalkingDataPlugin.TrackEventWithParameters(pKey, null, tDic);
    }

    public void EndAnalysis()
    {
        if (!EnableAnalysis)
        {
            return;
        }

        TalkingDataPlugin.SessionStoped();
    }
}

/*
 * Reports game moments as named analytics events: sessions, rewarded-video, interstitial and
 * banner ad steps, hammer purchases and merges, mini game levels and tutorial steps. Each Track
 * method reads the current values from the game's record singletons when it is called and turns
 * them into strings. The class keeps no state of its own. EndTalkingData is the only method that
 * checks NorsalixAnalysisManager.Instance for null, and every Track method uses Instance directly.
 * So the manager must exist before any Track method is called.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every Track method builds a string map, logs it through TalkDataLog, then sends the same event
/// name and map to NorsalixAnalysisManager. Names and keys go out exactly as written, so editing
/// their text changes what the service receives.
/// </summary>
public class GameAnalysisTool
{
    /// <summary>
    /// The null check makes this call do nothing when no manager instance exists.
    /// </summary>
    public static void EndTalkingData()
    {
        if (DrasaNex.NorsalixAnalysisManager.Instance != null)
        {
            DrasaNex.NorsalixAnalysisManager.Instance.EndAnalysis();
        }
    }

    /// <summary>
    /// Builds one console line from the event name, then adds ", key : value" for each entry in the
    /// order the dictionary enumerates them, and writes it with Debug.LogError. A null map gives
    /// only the prefix and the name. For example, name "E" with {a:1, b:2} gives "~~~TalkingData~~~
    /// ： eventName : E, a : 1, b : 2".
    /// </summary>
    private static void TalkDataLog(string eventName,Dictionary<string,string> dics)
    {
        string tStr = "~~~TalkingData~~~ ： eventName : " + eventName;
        if (dics != null)
        {
            foreach (var item in dics)
            {
                tStr += ", " + item.Key + " : " + item.Value;
            }
        }
        Debug.LogError(tStr);
    }

    //记录游戏开始事件
    public static void TrackGameStartEvent()
    {
        // The open-game count goes in as a parameter under a fixed event name.
        // TrackGameStartTimeEvent puts the same count into the name itself.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("进入游戏次数", GameRecordData.Instance.OpenGameTimes.ToString());
        TalkDataLog("进入游戏", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("进入游戏", dic);
    }

    //进入游戏
    public static void TrackGameStartTimeEvent()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        // These four values use plain ToString. The purchase and mini game events format gold
        // through GetNumStr, so the gold key can carry differently formatted text depending on the
        // event.
        dic.Add("当前锤子最高等级", GameToolRecordData.Instantiate.CurToolMaxLevel.ToString());
        dic.Add("当前金币数", GameGlodRecordData.Instantiate.Glod.ToString());
        dic.Add("当前钻石数", GameGemRecordData.Instantiate.Gem.ToString());
        dic.Add("当前小游戏关卡", GameRecordData.Instance.CurLevel.ToString());
        // The visit number is part of the event name, so each count becomes its own event. An
        // OpenGameTimes of 3 gives "第3次进入游戏", which is a different name from the 4th visit.
        var tEventStr = $"第{GameRecordData.Instance.OpenGameTimes}次进入游戏";
        TalkDataLog(tEventStr, dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic(tEventStr, dic);
    }

    //退出游戏
    public static void TrackGameEndEvent()
    {
        // Sent through SendEvent with no parameters. TalkDataLog gets null and logs only the name.
        TalkDataLog("退出游戏", null);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEvent("退出游戏");
    }

    //激励视频成功加载
    public static void TrackRVLoadedEvent(string location)
    {
        // The rewarded-video, interstitial and banner methods below all have this shape: one key
        // holding the caller's location string, under an event name fixed per method.
        // Dictionary.Add accepts a null location as the value.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("激励视频加载成功", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("激励视频加载成功", dic);
    }

    //激活视频广告开始请求展示广告
    public static void TrackRVRequestEvent(string location)
    {
        // Stores the location on the manager before the event is sent, so CurRvAdPlace holds the
        // most recently requested rewarded-video place. Only this request method writes it; the
        // load, show, click and play methods leave it alone.
        DrasaNex.NorsalixAnalysisManager.Instance.CurRvAdPlace = location;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("激励视频展示请求", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("激励视频展示请求", dic);
    }

    //激励视频展示成功
    public static void TrackRVShowEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("激励视频展示成功", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("激励视频展示成功", dic);
    }

    //激励视频加载失败
    public static void TrackRVLoadFailueEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("激励视频加载失败", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("激励视频加载失败", dic);
    }

    //激励视频播放成功
    public static void TrackRVPlaySuccessEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("激励视频播放成功", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("激励视频播放成功", dic);
    }

    //激励视频点击
    public static void TrackRVClickEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("激励视频点击", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("激励视频点击", dic);
    }

    //激励视频播放失败
    public static void TrackRVPlayFailueEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("激励视频播放失败", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("激励视频播放失败", dic);
    }

    //插屏广告展示请求
    public static void TrackIntersititialRequestEvent(string location)
    {
        // Interstitial methods write no ad place on the manager, unlike the rewarded-video and
        // banner request methods.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("插屏广告展示请求", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("插屏广告展示请求", dic);
    }

    //插屏广告展示成功
    public static void TrackIntersititialShowEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("插屏广告展示成功", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("插屏广告展示成功", dic);
    }

    //插屏广告加载成功
    public static void TrackIntersititialLoadedEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("插屏广告加载成功", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("插屏广告加载成功", dic);
    }

    //插屏广告加载失败
    public static void TrackIntersititialLoadFailueEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("插屏广告加载失败", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("插屏广告加载失败", dic);
    }

    //插屏广告播放成功
    public static void TrackIntersititialPlaySuccessEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("插屏广告播放成功", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("插屏广告播放成功", dic);
    }

    //插屏广告播放跳过
    public static void TrackIntersititialPlaySkipEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("插屏广告播放跳过", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("插屏广告播放跳过", dic);
    }

    //插屏广告点击
    public static void TrackIntersititialClickEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("插屏广告点击", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("插屏广告点击", dic);
    }

    //插屏广告播放失败
    public static void TrackIntersititialPlayFailueEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("插屏广告播放失败", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("插屏广告播放失败", dic);
    }

    //BANNER广告开始请求展示
    public static void TrackBannerRequestEvent(string location)
    {
        // Banner version of the same step: CurBannerAdPlace is set only here, at request time.
        DrasaNex.NorsalixAnalysisManager.Instance.CurBannerAdPlace = location;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("Banner展示请求", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("Banner展示请求", dic);
    }

    //悬浮Banner点击
    public static void TrackBannerClickEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("Banner点击", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("Banner点击", dic);
    }
    
    //悬浮Banner展示成功
    public static void TrackBannerShowEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("Banner展示成功", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("Banner展示成功", dic);
    }

    /// <summary>
    /// Hide and close are sent as separate events with different names.
    /// </summary>
    public static void TrackBannerHideEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("Banner隐藏", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("Banner隐藏", dic);
    }


    public static void TrackBannerCloseEvent(string location)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("当前位置", location);
        TalkDataLog("Banner被关闭", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("Banner被关闭", dic);
    }

    public static void TrackBuyHummerSuccessEvent()
    {
        // The generate level is read once, so the level key and the cost lookup through
        // GetLevelCurGlod use the same value. The cost is formatted by GetNumStr, like the gold
        // balance.
        int tLevel = GameToolRecordData.Instantiate.CurGenerateLevel;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("购买锤子等级", tLevel.ToString());
        dic.Add("当前锤子最高等级", GameToolRecordData.Instantiate.CurToolMaxLevel.ToString());
        dic.Add("当前金币数", GameData.Instance.GetNumStr(GameGlodRecordData.Instantiate.Glod));
        dic.Add("购买锤子所需金币", GameData.Instance.GetNumStr(GameGlodRecordData.Instantiate.GetLevelCurGlod(tLevel)));
        TalkDataLog("快捷购买成功", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("快捷购买成功", dic);
    }


    /// <summary>
    /// Carries the same four keys as the success event plus the caller's reason text, under a
    /// different event name.
    /// </summary>
    public static void TrackBuyHummerFailueEvent(string failueStr)
    {
        int tLevel = GameToolRecordData.Instantiate.CurGenerateLevel;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("购买锤子等级", tLevel.ToString());
        dic.Add("当前锤子最高等级", GameToolRecordData.Instantiate.CurToolMaxLevel.ToString());
        dic.Add("当前金币数", GameData.Instance.GetNumStr(GameGlodRecordData.Instantiate.Glod));
        dic.Add("购买锤子所需金币", GameData.Instance.GetNumStr(GameGlodRecordData.Instantiate.GetLevelCurGlod(tLevel)));
        dic.Add("失败原因", failueStr);
        TalkDataLog("快捷购买失败", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("快捷购买失败", dic);
    }

    //解锁新锤子事件
    public static void TrackMixNewHummerEvent()
    {
        // Three keys of running totals: open count, play time and total merges.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("进入游戏次数", GameRecordData.Instance.OpenGameTimes.ToString());
        dic.Add("游戏时长", GameRecordData.Instance.GameTimeMin.ToString());
        dic.Add("总合成次数", GameRecordData.Instance.GameMixHummerCount.ToString());

        // The event name carries the highest hammer level read at call time, so each level is its
        // own event. For example, a max level of 7 gives "合成出7级锤子".
        var tEventStr = $"合成出{GameToolRecordData.Instantiate.CurToolMaxLevel}级锤子";
        TalkDataLog(tEventStr, dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic(tEventStr, dic);
    }

    //合成锤子事件
    public static void TrackMixHummerEvent(int hummerLevel)
    {
        // The merged level comes from the caller and goes into a parameter under one fixed name,
        // unlike TrackMixNewHummerEvent, which puts the level in the name.
        var dic = new Dictionary<string, string>();
        dic.Add("合成锤子等级", hummerLevel.ToString());
        dic.Add("当前金币数", GameGlodRecordData.Instantiate.Glod.ToString());
        dic.Add("当前钻石数", GameGemRecordData.Instantiate.Gem.ToString());
        var tEventName = "合成锤子";
        TalkDataLog(tEventName, dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic(tEventName, dic);
    }

    #region GAME

    /// <summary>
    /// The level number goes in as a parameter here, while the start, win and failure events put it
    /// in the name.
    /// </summary>
    public static void TrackEnterMiniGameEvent()
    {
        var dic = new Dictionary<string, string>();
        dic.Add("当前关卡", GameRecordData.Instance.CurLevel.ToString());
        dic.Add("累计进入小游戏次数", GameRecordData.Instance.MiniGameEnterTimes.ToString());
        dic.Add("当前使用锤子等级", GameToolRecordData.Instantiate.CurSelectToolLevel.ToString());
        dic.Add("当前最高锤子等级", GameToolRecordData.Instantiate.CurToolMaxLevel.ToString());
        var tEventName = "进入小游戏界面";
        TalkDataLog(tEventName, dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic(tEventName, dic);
    }

    public static void TrackPlayMiniGameEvent()
    {
        var dic = new Dictionary<string, string>();
        dic.Add("累计开始小游戏次数", GameRecordData.Instance.MiniGamePlayTimes.ToString());
        dic.Add("当前使用锤子等级", GameToolRecordData.Instantiate.CurSelectToolLevel.ToString());
        dic.Add("当前最高锤子等级", GameToolRecordData.Instantiate.CurToolMaxLevel.ToString());
        // CurLevel is part of the name; level 5 gives "开始第5关小游戏".
        var tEventStr = $"开始第{GameRecordData.Instance.CurLevel}关小游戏";
        TalkDataLog(tEventStr, dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic(tEventStr, dic);
    }

    public static void TrackPlayMiniGameSuccessEvent()
    {
        var dic = new Dictionary<string, string>();
        dic.Add("当前使用锤子等级", GameToolRecordData.Instantiate.CurSelectToolLevel.ToString());
        dic.Add("当前最高锤子等级", GameToolRecordData.Instantiate.CurToolMaxLevel.ToString());
        // Gold earned is formatted through GetNumStr, while gems earned use plain ToString.
        dic.Add("获得金币数量", GameData.Instance.GetNumStr(GameGlodRecordData.Instantiate.BreakGlod));
        dic.Add("获得钻石数量", GameGemRecordData.Instantiate.BreakGem.ToString());
        dic.Add("敲击次数", GameLevelData.Instantiate.BreakCount.ToString());
        dic.Add("当前游戏点击次数", GameLevelData.Instantiate.m_PlayGameClickCount.ToString());
        dic.Add("当前关卡时长", GameLevelData.Instantiate.m_MiniGamePlayTime.ToString());
        
        // The win and failure names both include the level number, so each level reports
        // separately.
        var tEventStr = $"小游戏第{GameRecordData.Instance.CurLevel}关胜利";
        TalkDataLog(tEventStr, dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic(tEventStr, dic);
    }

    public static void TrackPlayMiniGameFailueEvent()
    {
        var dic = new Dictionary<string, string>();
        dic.Add("当前使用锤子等级", GameToolRecordData.Instantiate.CurSelectToolLevel.ToString());
        dic.Add("当前最高锤子等级", GameToolRecordData.Instantiate.CurToolMaxLevel.ToString());
        dic.Add("获得金币数量", GameData.Instance.GetNumStr(GameGlodRecordData.Instantiate.BreakGlod));
        dic.Add("获得钻石数量", GameGemRecordData.Instantiate.BreakGem.ToString());
        dic.Add("敲击次数", GameLevelData.Instantiate.BreakCount.ToString());
        // The int cast truncates toward zero, so a CompleteRate of 0.457 becomes 45.7 and then
        // "45".
        dic.Add("进度百分比",
            ((int) (GameLevelData.Instantiate.CompleteRate * 100)).ToString());
        dic.Add("当前游戏点击次数", GameLevelData.Instantiate.m_PlayGameClickCount.ToString());
        dic.Add("当前关卡时长", GameLevelData.Instantiate.m_MiniGamePlayTime.ToString());
        
        var tEventStr = $"小游戏第{GameRecordData.Instance.CurLevel}关失败";
        // The logged name is built again from CurLevel rather than reusing tEventStr. Both read
        // the same value, so the log and the sent name match.
        TalkDataLog($"小游戏第{GameRecordData.Instance.CurLevel}关失败", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic(tEventStr, dic);
    }

    #endregion

    /// <summary>
    /// 新手考核
    /// </summary>
    /// <param name="eventName"></param>
    public static void TrackTutorialEvent(string eventName)
    {
        // The caller's string is used as the event name exactly as given, with no parameters.
        TalkDataLog(eventName,null);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEvent(eventName);
    }

    /// <summary>
    /// Behaves the same as TrackTutorialEvent: the name is sent as given and no map is attached.
    /// </summary>
    public static void TrackEvent(string pEvent)
    {
        TalkDataLog(pEvent, null);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEvent(pEvent);
    }

    /// <summary>
    /// 小游戏中使用锤子统计
    /// </summary>
    /// <param name="pHummerName"></param>
    public static void TrackHummerUseCountEvent(string pHummerName)
    {
        var dic = new Dictionary<string, string>();
        // One key holding the hammer name passed in by the caller.
        dic.Add("锤子名字", pHummerName);
        TalkDataLog("小游戏使用锤子", dic);
        DrasaNex.NorsalixAnalysisManager.Instance.SendEventByDic("小游戏使用锤子", dic);
    }
}

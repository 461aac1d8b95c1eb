using System;
using System.Collections.Generic;
using System.Numerics;

/// <summary>
/// Session data kept in memory only: ad pacing, debug settings and mini-game speed.
/// </summary>
public class GameData
{
    private static GameData _GameData;

    // Unit names after the first thousand: K, M, B, T, then aa, ab, ... az, ba, ...
    private static readonly string[] m_NumUnits = { "", "K", "M", "B", "T" };

    public static GameData Instance
    {
        get
        {
            if (_GameData == null)
            {
                _GameData = new GameData();
            }
            return _GameData;
        }
    }

    //-------------- 广告
    public int ABTestGroup { get; set; }
    public int ShowPageAdsLevel { get; set; }
    public int ShowPageAdsTimeLimit { get; set; }
    public float ShowPageAdsTimeCount { get; set; }
    public int ShowPageAdsHummerLevel { get; set; }
    public bool UseFuScOrPageAds { get; set; }
    public bool IsPlayingAds { get; set; }
    public bool RvWatched { get; set; }
    public int CurMixedHummerCount { get; set; }

    public DateTime PauseGameDateTime { get; set; } = DateTime.MinValue;

    //-------------- 小游戏
    public bool CanBreakObstacle { get; set; } = true;
    /// <summary>
    /// Speed gear of the mini-game, 1-based (1..GameConfigData.ItemGlobalGearsSpeed.Length).
    /// </summary>
    public int Speed { get; set; } = 1;
    /// <summary>
    /// Blend from the current gear towards the next one, 0..1.
    /// </summary>
    public float IntervalSpeed { get; set; }

    /// <summary>
    /// Multiplier on every hammer's GoldPerSecond (the timed ×2 boost is GameRecordData.GlodSpeed).
    /// </summary>
    public int GlodSpeed { get; set; } = 1;

    //-------------- 调试
    public bool TestDebug { get; set; }
    public int[] DebugItemIds { get; set; } = new int[] { 1, 2, 3, 4 };
    public int DebugToolLevel { get; set; } = 1;

    //-------------- 商店
    public bool resetPopupPos { get; set; }
    /// <summary>
    /// Ids of price-locked items that count as unlocked (NorsalixLockStateHelper); nothing adds to it.
    /// </summary>
    public List<string> tempUnlockedList { get; } = new List<string>();
    public Dictionary<string, object> GetStoreProductsDic { get; } = new Dictionary<string, object>();

    public void SaveSettingData()
    {
        UnityEngine.PlayerPrefs.Save();
    }

    /// <summary>
    /// Short label for big numbers: 999 stays "999", 1234 gives "1.23K", 1500000 gives "1.5M",
    /// 10^15 gives "1aa". Two decimals at most, cut off, not rounded.
    /// </summary>
    public string GetNumStr(BigInteger num)
    {
        if (num < 0)
        {
            return "-" + GetNumStr(-num);
        }
        if (num < 1000)
        {
            return num.ToString();
        }
        int tUnit = 0;
        BigInteger tDivisor = 1;
        while (num >= tDivisor * 1000)
        {
            tDivisor *= 1000;
            tUnit++;
        }
        BigInteger tHundredths = num * 100 / tDivisor;
        string tStr = (tHundredths / 100).ToString();
        int tFraction = (int)(tHundredths % 100);
        if (tFraction != 0)
        {
            tStr += "." + tFraction.ToString("00").TrimEnd('0');
        }
        return tStr + GetNumUnit(tUnit);
    }

    private string GetNumUnit(int pUnit)
    {
        if (pUnit < m_NumUnits.Length)
        {
            return m_NumUnits[pUnit];
        }
        int tIndex = pUnit - m_NumUnits.Length;
        return string.Concat((char)('a' + tIndex / 26 % 26), (char)('a' + tIndex % 26));
    }
}

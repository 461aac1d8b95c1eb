/*
 * Keeps the tool levels in PlayerPrefs behind a lazily created single instance. Each getter
 * rereads its key with the cached field as the fallback, so a fresh install reads 1 for the
 * selected, max and generate levels and 0 for the generate count. Each setter caches and stores
 * its value, and the tool level setters also raise events or analytics.
 */
using UnityEngine;

public class GameToolRecordData
{
    private int _CurSelectToolLevel = 1;

    private int _CurToolMaxLevel = 1;

    private int _CurGenerateLevel = 1;
    private int _CurGenerateLevelCount;

    private const string CurSelectToolLevelKey = "CurSelectToolLevelKey";
    

    private const string CurToolMaxLevelKey = "CurToolMaxLevelKey";
    

    private const string CurGenerateLevelKey = "CurGenerateLevelKey";
    

    private const string CurGenerateLevelCountKey = "CurGenerateLevelCountKey";
    

    private static GameToolRecordData _GameToolRecordData;

    public static GameToolRecordData Instantiate
    {
        get
        {
            if (_GameToolRecordData == null)
            {
                _GameToolRecordData = new GameToolRecordData();
            }
            return _GameToolRecordData;
        }
    }

    public int CurSelectToolLevel
    {
        get
        {
            _CurSelectToolLevel = PlayerPrefs.GetInt(CurSelectToolLevelKey, _CurSelectToolLevel);
            return _CurSelectToolLevel;
        }

        set
        {
            _CurSelectToolLevel = value;
            // Selecting past the max raises the max first and fires OnMaxLevelChange before the
            // selection is saved, so listeners that read CurSelectToolLevel at that point still
            // get the old stored value.
            if(_CurSelectToolLevel > CurToolMaxLevel)
            {
                CurToolMaxLevel = _CurSelectToolLevel;
                GameActionLibrary.OnMaxLevelChange.Invoke();
            }
            PlayerPrefs.SetInt(CurSelectToolLevelKey, _CurSelectToolLevel);
            GameActionLibrary.OnSelectToolChange.Invoke();
        }
    }

    private string GetToolViewLevelKey(int index)
    {
        // Index 3 gives the key CurToolViewLeve3lKey.
        return string.Format("CurToolViewLeve{0}lKey", index);
    }

    public void SetToolViewLevel(int index, int level)
    {
        PlayerPrefs.SetInt(GetToolViewLevelKey(index), level);
    }

    public int GetToolViewLevel(int index)
    {
        int defaultLv = 0;
        // Unsaved slots 1 and 2 start at level 1; every other slot starts at 0.
        if (index == 1 || index == 2) defaultLv = 1;
        return PlayerPrefs.GetInt(GetToolViewLevelKey(index), defaultLv);
    }

    public int CurToolMaxLevel
    {
        get
        {
            _CurToolMaxLevel = PlayerPrefs.GetInt(CurToolMaxLevelKey, _CurToolMaxLevel);
            return _CurToolMaxLevel;
        }

        set
        {
            _CurToolMaxLevel = value;
            PlayerPrefs.SetInt(CurToolMaxLevelKey, _CurToolMaxLevel);
            // Tracked on every set, including one that leaves the value unchanged.
            GameAnalysisTool.TrackMixNewHummerEvent();
        }
    }

    public int CurGenerateLevel
    {
        get
        {
            _CurGenerateLevel = PlayerPrefs.GetInt(CurGenerateLevelKey, _CurGenerateLevel);
            return _CurGenerateLevel;
        }

        set
        {
            _CurGenerateLevel = value;
            PlayerPrefs.SetInt(CurGenerateLevelKey, _CurGenerateLevel);
        }
    }

    public int CurGenerateLevelCount
    {
        get
        {
            _CurGenerateLevelCount = PlayerPrefs.GetInt(CurGenerateLevelCountKey, _CurGenerateLevelCount);
            return _CurGenerateLevelCount;
        }

        set
        {
            _CurGenerateLevelCount = value;
            PlayerPrefs.SetInt(CurGenerateLevelCountKey, _CurGenerateLevelCount);
        }
    }
}

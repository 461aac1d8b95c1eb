using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Unlock progress of the breakable items, saved in PlayerPrefs.
/// </summary>
public class GameItemRecordData
{
    private static GameItemRecordData _GameItemRecordData;

    private const string CurUnlockItemIdsKey = "CurUnlockItemIdsSaveKey";   //已解锁的最大物品Id
    private int m_CurUnlockItemIds = 1;

    private const string NextUnlockItemTimeKey = "NextUnlockItemTimeSaveKey";  //下次可看视频解锁的时间
    private DateTime m_NextUnlockItemTime = DateTime.MinValue;

    public static GameItemRecordData Instantiate
    {
        get
        {
            if (_GameItemRecordData == null)
            {
                _GameItemRecordData = new GameItemRecordData();
            }
            return _GameItemRecordData;
        }
    }

    /// <summary>
    /// Highest unlocked item id; every item id up to it is unlocked.
    /// </summary>
    public int CurUnlockItemIds
    {
        get
        {
            m_CurUnlockItemIds = PlayerPrefs.GetInt(CurUnlockItemIdsKey, m_CurUnlockItemIds);
            return m_CurUnlockItemIds;
        }
        set
        {
            m_CurUnlockItemIds = value;
            PlayerPrefs.SetInt(CurUnlockItemIdsKey, m_CurUnlockItemIds);
        }
    }

    /// <summary>
    /// Local time before which the next item cannot be unlocked by video; saved as an invariant-culture string
    /// as GameRecordData does.
    /// </summary>
    public DateTime NextUnlockItemTime
    {
        get
        {
            m_NextUnlockItemTime = DateTime.Parse(PlayerPrefs.GetString(NextUnlockItemTimeKey, m_NextUnlockItemTime.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            return m_NextUnlockItemTime;
        }
        set
        {
            m_NextUnlockItemTime = value;
            PlayerPrefs.SetString(NextUnlockItemTimeKey, m_NextUnlockItemTime.ToString(CultureInfo.InvariantCulture));
        }
    }
}

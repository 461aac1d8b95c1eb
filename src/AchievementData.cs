/*
 * Holds the achievement list as a Unity asset and answers lookups on it: by ID through a cached
 * dictionary, and by category or status through linear scans that ask GameTaskRecordData.Instance
 * for each entry's status.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementData:ScriptableObject {
    public List<GameAchievementData> m_AchievementDatas = new List<GameAchievementData>();
    /// <summary>
    /// Built once, on the first read of AchievementDatasDic; entries added to m_AchievementDatas
    /// after that are not seen by ID lookups.
    /// </summary>
    Dictionary<int, GameAchievementData> m_AchievementDatasDic;
    public Dictionary<int, GameAchievementData> AchievementDatasDic
    {
        get
        {
            if (m_AchievementDatasDic == null)
            {
                m_AchievementDatasDic = new Dictionary<int, GameAchievementData>();
                foreach (var item in m_AchievementDatas)
                {
                    // With duplicate IDs the first entry in list order wins, so later duplicates
                    // are reachable only through the scans below.
                    if (!m_AchievementDatasDic.ContainsKey(item.ID))
                    {
                        m_AchievementDatasDic.Add(item.ID, item);
                    }
                }
            }
            return m_AchievementDatasDic;
        }
    }
    public GameAchievementData GetAchievementData(int id)
    {
        if (AchievementDatasDic.ContainsKey(id))
        {
            return AchievementDatasDic[id];
        }
        return null;
    }
    public GameAchievementData GetActivityAchievement(TaskCategoryType type)
    {
        // Returns the first entry of the category, in list order, whose recorded status is 0, or
        // null; GetNoStartAchievement does the same for status 3.
        foreach (var data in m_AchievementDatas)
        {
            if (data.Type == type && GameTaskRecordData.Instance.GetAchievementStatus(data.ID) == 0)
            {
                return data;
            }
        }
        return null;
    }

    public GameAchievementData GetNoStartAchievement(TaskCategoryType type)
    {
        foreach (var data in m_AchievementDatas)
        {
            if (data.Type == type && GameTaskRecordData.Instance.GetAchievementStatus(data.ID) == 3)
            {
                return data;
            }
        }
        return null;
    }
    public bool HaveAchievementReceive
    {
        get
        {
            bool res = false;
            // Every entry is checked, and the result is true when at least one has status 1; an
            // empty list gives false.
            foreach (var data in m_AchievementDatas)
            {
                if (GameTaskRecordData.Instance.GetAchievementStatus(data.ID)==1)
                {
                    res = true;
                }
            }
            return res;
        }
    }


}

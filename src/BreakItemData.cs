/*
 * Holds the breakable-item table as a ScriptableObject list of BreakItemBaseData rows and answers
 * queries over it. Lookups by ItemId use a dictionary that is built from the list on first access
 * and then cached. The unlock query scans the list directly and compares each row with the current
 * level from GameRecordData.
 */
using UnityEngine;
using System.Collections.Generic;
using DrasaNex;
[System.Serializable]
public class BreakItemBaseData
{
	public int ItemId;
	public string IconPath;
	public string ItemPath;
    public int levelUnlock;
    public string ItemName;
    public string Description;
    public float ItemLength;
}
public class BreakItemData :ScriptableObject
{
	/// <summary>
	/// Built only once, so rows added to m_BreakItemBaseDatas after the first access are not seen
	/// by id lookups.
	/// </summary>
	private Dictionary<int, BreakItemBaseData> m_ItemBaseDatasDic;
	public Dictionary<int, BreakItemBaseData> ItemBaseDatasDic
	{
		get
		{
			if (m_ItemBaseDatasDic == null)
            {
				m_ItemBaseDatasDic = new Dictionary<int, BreakItemBaseData>();
				for(int i = 0; i < m_BreakItemBaseDatas.Count;i++)
				{
					var itemBase = m_BreakItemBaseDatas[i];
					// When ItemIds repeat, the first row in list order is kept and later rows are
					// skipped.
					if(!m_ItemBaseDatasDic.ContainsKey(itemBase.ItemId))
					{
						m_ItemBaseDatasDic.Add(itemBase.ItemId, itemBase);
					}
				}
			}
			return m_ItemBaseDatasDic;
		}
	}
	public List<BreakItemBaseData> m_BreakItemBaseDatas = new List<BreakItemBaseData>();
	/// <summary>
	/// 获取id物体的数据
	/// </summary>
	/// <returns>The item base data.</returns>
	/// <param name="itemId">Item identifier.</param>
	public BreakItemBaseData GetItemBaseData(int itemId)
	{
		// An unknown id returns null instead of throwing.
		if(ItemBaseDatasDic.ContainsKey(itemId))
        {
			return ItemBaseDatasDic[itemId];
		}
		return null;
	}
    /// <summary>
    /// 获取当前可用的物体
    /// </summary>
    /// <returns>The current level unlock item identifier.</returns>
    public List<int> GetCurLevelUnlockItemId()
    {
        var datas = new List<int>();
        for(int i = 0;i < m_BreakItemBaseDatas.Count;i++)
        { 
            var breakItem = m_BreakItemBaseDatas[i];
            // The match is exact: an item with levelUnlock 2 is returned only while CurLevel is 2,
            // not at later levels.
            if(breakItem.levelUnlock == GameRecordData.Instance.CurLevel)
            {
                datas.Add(breakItem.ItemId);
            }
        }
        return datas;
    }
}

/*
 * Stores the per-day gem rewards as a list of GameDialyData and looks them up by Day through a
 * dictionary that is built from the list on first access and then cached.
 */
using UnityEngine;
using System.Collections.Generic;
using DrasaNex;
[System.Serializable]
public class GameDialyData
{
	public int Day;
	public int Gem;
}
public class DialyData :ScriptableObject
{
	public List<GameDialyData> m_DialyDatas = new List<GameDialyData>();
	private Dictionary<int, GameDialyData> m_DialyDataDic;
	public Dictionary<int, GameDialyData> DialyDataDic
	{
		get
		{
			if (m_DialyDataDic == null)
			{
				m_DialyDataDic = new Dictionary<int, GameDialyData>();
				for (int i = 0; i < m_DialyDatas.Count; i++)
				{
					var itemBase = m_DialyDatas[i];
					// When Day values repeat, the first row is kept, and GetDialyData returns null
					// for a day with no row.
					if (!m_DialyDataDic.ContainsKey(itemBase.Day))
					{
						m_DialyDataDic.Add(itemBase.Day, itemBase);
					}
				}
			}
			return m_DialyDataDic;
		}
	}
	/// <summary>
	/// 获取
	/// </summary>
	/// <returns>The dialy data.</returns>
	/// <param name="day">Day.</param>
	public GameDialyData GetDialyData(int day)
	{
		if (DialyDataDic.ContainsKey(day))
		{
			return DialyDataDic[day];
		}
		return null;
	}
}

/*
 * A tool table keyed by ToolLevel, plus the per-level growth rules for base gold and gems.
 * GetToolBaseData clamps the level to the player's highest unlocked tool before the lookup, and
 * SetCurGem uses it to read the gem increment. SetCurGlod grows the stored gold by about 1/5.714
 * of itself, using BigInteger arithmetic.
 */
using DrasaNex;
using UnityEngine;
using System.Collections.Generic;
using System.Numerics;

[System.Serializable]
public class ToolItemBaseData
{
	public int ToolLevel;
	public string IconPath;
	public string ItemPath;
	public string GoldPerSecond;
	public string BreakOnceGlod;
	public int InitGenerateGem;
    public int EveryIncreaseGem;
    public string InitGenerateGlod;
	public string RecycleGlod;
	public int giftLevel;
    public string ToolName;
    public string Description;
}
public class ToolItemData : ScriptableObject
{
    public const float GenerateToolTimesConstant = 5.714f;
	public List<ToolItemBaseData> m_ToolItemBaseDatas = new List<ToolItemBaseData>();

	private Dictionary<int, ToolItemBaseData> m_ToolBaseDatasDic;
	public Dictionary<int, ToolItemBaseData> ToolBaseDatasDic
	{
		get
		{
			if (m_ToolBaseDatasDic == null)
			{
				m_ToolBaseDatasDic = new Dictionary<int, ToolItemBaseData>();
				for(int i = 0;i < m_ToolItemBaseDatas.Count;i++)
				{
					var itemBase = m_ToolItemBaseDatas[i];
					if (!m_ToolBaseDatasDic.ContainsKey(itemBase.ToolLevel))
					{
						m_ToolBaseDatasDic.Add(itemBase.ToolLevel, itemBase);
					}
				}
			}
			return m_ToolBaseDatasDic;
		}
	}
	/// <summary>
	/// 获取工具的数据
	/// </summary>
	/// <returns>The item base data.</returns>
	/// <param name="level">Level.</param>
	public ToolItemBaseData GetToolBaseData(int level)
    {
        // Because of the clamp, level 0 reads level 1, and any level above CurToolMaxLevel reads
        // that maximum.
        level = Mathf.Clamp(level, 1, GameToolRecordData.Instantiate.CurToolMaxLevel);
        if (ToolBaseDatasDic.ContainsKey(level))
        {
			return ToolBaseDatasDic[level];
		}
		// Fallback is the table's last row, its highest tool.
		return m_ToolItemBaseDatas[m_ToolItemBaseDatas.Count - 1];
	}
    
    /// <summary>
    /// 设置基础金币
    /// </summary>
    /// <param name="level">Level.</param>
    public void SetCurGlod(int level)
    {
        BigInteger curGlod = GameGlodRecordData.Instantiate.GetLevelCurGlod(level);
        // An integer form of curGlod / 5.714, the same factor as GenerateToolTimesConstant, with
        // the remainder test below rounding half up. For curGlod 100, 100000 / 5714 is 17
        // remainder 2862, which is at least 2857, so the stored value becomes 118.
        var increasedGlod = curGlod + curGlod * 1000 / 5714;
        //四舍五入
        if (curGlod * 1000 % 5714 >= 5714 / 2)
            increasedGlod += 1;
        GameGlodRecordData.Instantiate.SetLevelCurGlod(level,increasedGlod);
    }
    /// <summary>
    /// Sets the current gem.
    /// </summary>
    /// <param name="level">Level.</param>
    public void SetCurGem(int level)
	{
		int curGem = GameGemRecordData.Instantiate.GetLevelCurGem(level);
        // Reads the increment through GameGLDData's shared table via GetToolBaseData, so the level
        // is clamped the same way.
        var increaseGemPerRound = GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(level).EveryIncreaseGem;
        var increasedGem = curGem + increaseGemPerRound;
        GameGemRecordData.Instantiate.SetLevelCurGem(level,increasedGem);
    }
    /// <summary>
    /// 当前产生的等级
    /// </summary>
    /// <value>The cur generate level.</value>
    public int CurGenerateLevel
    {
        get
        {
           // Generation runs four levels below the highest tool, with a floor of 1: a maximum of 7
           // gives 3, and a maximum of 3 gives 1.
           int curLevel = GameToolRecordData.Instantiate.CurToolMaxLevel - 4;
            if(curLevel < 1)
            {
                curLevel = 1;
            }
            return curLevel;
        }
    }
}

/*
 * Lazily loads the game's table assets from Resources/gld. One shared instance, reached through
 * the Instantiate property, keeps each loaded ScriptableObject in a field so later reads reuse it.
 * The tool, item, lottery, daily, task and achievement tables all follow this pattern, and
 * per-level data is loaded fresh on each request.
 */
using UnityEngine;
public class GameGLDData
{
    private static GameGLDData _gldData;
    public static GameGLDData Instantiate
    {
        get
        {
            if (_gldData == null)
            {
                // Created on the first read of Instantiate, with no locking.
                _gldData = new GameGLDData();
            }
            return _gldData;
        }
    }
    private MiniGameGLD m_MiniGameDatas;
    public MiniGameGLD GetMiniGameDatas(int level)
    {
        // Loads from Resources on every call with no cache check and overwrites the field each
        // time. Level 3 maps to gld/Level/Level3_GLD, and a missing asset yields null.
        m_MiniGameDatas = Resources.Load<MiniGameGLD>(string.Format("gld/Level/Level{0}_GLD",level));
        return m_MiniGameDatas;
    }

	private ToolItemData m_ToolItemDatas;
	public ToolItemData ToolItemDatas
    {
		get 
        {
			// If the load returns null, the field stays null and the next read tries the load
			// again; the other table properties behave the same way.
			if (m_ToolItemDatas == null)
			{
				m_ToolItemDatas = Resources.Load<ToolItemData>("gld/Item/ToolData_GLD");
			}
			return m_ToolItemDatas;
		}
	}
    private BreakItemData m_BreakItemDatas;
    public BreakItemData BreakItemDatas
    {
        get
        {
            if (m_BreakItemDatas == null)
            {
                m_BreakItemDatas = Resources.Load<BreakItemData>("gld/Item/ItemData_GLD");
            }
            return m_BreakItemDatas;
        }
    }
    private LotteryData m_LotteryItemDatas;
    public LotteryData LotteryItemDatas
    {
        get
        {
            if (m_LotteryItemDatas == null)
            {
                m_LotteryItemDatas = Resources.Load<LotteryData>("gld/Lottery/LotteryData_GLD");
            }
            return m_LotteryItemDatas;
        }
    }
    private DialyData m_DialyDatas;
    public DialyData DialyDatas
    {
        get
        {
            if (m_DialyDatas == null)
            {
                m_DialyDatas = Resources.Load<DialyData>("gld/Task/Dialy_GLD");
            }
            return m_DialyDatas;
        }
    }
    private TaskData m_TaskDatas;
    public TaskData TaskDatas
    {
        get
        {
            if (m_TaskDatas == null)
            {
                m_TaskDatas = Resources.Load<TaskData>("gld/Task/Task_GLD");
            }
            return m_TaskDatas;
        }
    }

    private AchievementData m_AchievementDatas;
    public AchievementData AchievementDatas
    {
        get
        {
            if (m_AchievementDatas == null)
            {
                m_AchievementDatas = Resources.Load<AchievementData>("gld/Task/Achievement_GLD");
            }
            return m_AchievementDatas;
        }
    }
}

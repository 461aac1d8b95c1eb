using UnityEngine;

/// <summary>
/// Gem record, saved in PlayerPrefs.
/// </summary>
public class GameGemRecordData
{
    private static GameGemRecordData _GameGemRecordData;

    private const string GemSaveKey = "GameGemRecordKey";     //宝石存档
    private int m_Gem = 0;

    private int m_BreakGem = 0;     //当前小游戏关卡获得的宝石

    public static GameGemRecordData Instantiate
    {
        get
        {
            if (_GameGemRecordData == null)
            {
                _GameGemRecordData = new GameGemRecordData();
            }
            return _GameGemRecordData;
        }
    }

    /// <summary>
    /// 当前宝石。Every write is saved and raises OnChangeGem (true when it grew).
    /// </summary>
    public int Gem
    {
        get
        {
            m_Gem = PlayerPrefs.GetInt(GemSaveKey, m_Gem);
            return m_Gem;
        }
        set
        {
            bool tIsUp = value > Gem;
            m_Gem = value;
            PlayerPrefs.SetInt(GemSaveKey, m_Gem);
            GameActionLibrary.OnChangeGem(tIsUp);
        }
    }

    /// <summary>
    /// Gems won in the current mini-game level; kept in memory until the win popup pays them out.
    /// </summary>
    public int BreakGem
    {
        get { return m_BreakGem; }
        set { m_BreakGem = value; }
    }

    /// <summary>
    /// 增加宝石; the gems also count for the daily gem task and the gem achievement.
    /// </summary>
    public void AddGem(int gem)
    {
        Gem += gem;
        GameTaskRecordData.Instance.DialyGemCount += gem;
        GameTaskRecordData.Instance.GameGemCount += gem;
    }

    /// <summary>
    /// 减少宝石; the caller checks the balance first.
    /// </summary>
    public void RecordGem(int gem)
    {
        Gem -= gem;
    }

    private string GetLevelGemKey(int level)
    {
        return string.Format("LevelCurGem{0}SaveKey", level);
    }

    /// <summary>
    /// Current gem price of a hammer level; starts at the tool table's InitGenerateGem and rises by
    /// EveryIncreaseGem with each purchase (ToolItemData.SetCurGem).
    /// </summary>
    public int GetLevelCurGem(int level)
    {
        return PlayerPrefs.GetInt(GetLevelGemKey(level), GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(level).InitGenerateGem);
    }

    public void SetLevelCurGem(int level, int gem)
    {
        PlayerPrefs.SetInt(GetLevelGemKey(level), gem);
    }
}

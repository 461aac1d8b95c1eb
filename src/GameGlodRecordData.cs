using UnityEngine;
using System.Numerics;

/// <summary>
/// Gold record. Gold can outgrow any fixed-size integer, so it is a BigInteger saved as a string.
/// </summary>
public class GameGlodRecordData
{
    private static GameGlodRecordData _GameGlodRecordData;

    private const string GlodSaveKey = "GameGlodRecordKey";     //金币存档
    private BigInteger m_Glod = GameConfigData.InitCoin;

    private BigInteger m_BreakGlod = 0;     //当前小游戏关卡获得的金币
    private BigInteger m_MinSpeedGlod = 0;  //棋盘上所有锤子每秒产出的金币

    public static GameGlodRecordData Instantiate
    {
        get
        {
            if (_GameGlodRecordData == null)
            {
                _GameGlodRecordData = new GameGlodRecordData();
            }
            return _GameGlodRecordData;
        }
    }

    /// <summary>
    /// 当前金币。Every write is saved and raises OnChangeGlod (true when it grew).
    /// </summary>
    public BigInteger Glod
    {
        get
        {
            BigInteger tGlod;
            if (BigInteger.TryParse(PlayerPrefs.GetString(GlodSaveKey, ""), out tGlod))
            {
                m_Glod = tGlod;
            }
            return m_Glod;
        }
        set
        {
            bool tIsUp = value > Glod;
            m_Glod = value;
            PlayerPrefs.SetString(GlodSaveKey, m_Glod.ToString());
            GameActionLibrary.OnChangeGlod(tIsUp);
        }
    }

    /// <summary>
    /// Gold won in the current mini-game level; kept in memory until the win popup pays it out.
    /// </summary>
    public BigInteger BreakGlod
    {
        get { return m_BreakGlod; }
        set { m_BreakGlod = value; }
    }

    /// <summary>
    /// Sum of GoldPerSecond of the hammers on the board; recomputed by MixtureGameData on every change.
    /// </summary>
    public BigInteger MinSpeedGlod
    {
        get { return m_MinSpeedGlod; }
        set
        {
            m_MinSpeedGlod = value;
            GameActionLibrary.OnChangeMinSpeedGlod();
        }
    }

    /// <summary>
    /// 增加金币
    /// </summary>
    public void AddGlod(BigInteger glod)
    {
        Glod += glod;
    }

    /// <summary>
    /// 减少金币; the caller checks the balance first.
    /// </summary>
    public void RecordGlod(BigInteger glod)
    {
        Glod -= glod;
    }

    private string GetLevelGlodKey(int level)
    {
        return string.Format("LevelCurGlod{0}SaveKey", level);
    }

    /// <summary>
    /// Current gold price of a hammer level; starts at the tool table's InitGenerateGlod and rises
    /// with each purchase (ToolItemData.SetCurGlod).
    /// </summary>
    public BigInteger GetLevelCurGlod(int level)
    {
        string tSaved = PlayerPrefs.GetString(GetLevelGlodKey(level), "");
        BigInteger tGlod;
        if (!BigInteger.TryParse(tSaved, out tGlod))
        {
            tGlod = BigInteger.Parse(GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(level).InitGenerateGlod);
        }
        return tGlod;
    }

    public void SetLevelCurGlod(int level, BigInteger glod)
    {
        PlayerPrefs.SetString(GetLevelGlodKey(level), glod.ToString());
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State of the mini-game level being played: its level table, the break items it may spawn, the
/// complete rate and the hit, click and time counters that analytics reads.
/// </summary>
public class GameLevelData
{
    /// <summary>
    /// Number of shipped level tables (gld/Level/Level1_GLD..); later levels reuse them in order,
    /// e.g. level 7 plays table 2.
    /// </summary>
    private const int LevelGLDCount = 5;

    private static GameLevelData _GameLevelData;
    public static GameLevelData Instantiate
    {
        get
        {
            if (_GameLevelData == null)
            {
                _GameLevelData = new GameLevelData();
            }
            return _GameLevelData;
        }
    }

    public MiniGameGLD CurLevelGameGld { get; private set; }

    /// <summary>
    /// Break items this level may spawn; never left empty by SetCurLevelGameGld.
    /// </summary>
    public List<BreakItemBaseData> CurLevelItemBaseDatas { get; } = new List<BreakItemBaseData>();

    /// <summary>
    /// 0..1; the finish piece is spawned once it reaches 1.
    /// </summary>
    public float CompleteRate { get; set; }

    /// <summary>
    /// Hits this level, obstacles included.
    /// </summary>
    public int BreakCount { get; set; }

    public float m_MiniGamePlayTime;
    public int m_PlayGameClickCount;

    private int m_BreakItemCount;

    public void CleanLevelItemBaseDatas()
    {
        CurLevelItemBaseDatas.Clear();
    }

    /// <summary>
    /// Loads the table of the current level and its break items, and zeroes the level counters.
    /// The items up to CurUnlockItemIds play; starting the level an item's levelUnlock names raises
    /// CurUnlockItemIds to its id, so the store shows it unlocked. A debug test level
    /// (GameData.TestDebug) plays the four DebugItemIds instead.
    /// </summary>
    public void SetCurLevelGameGld()
    {
        int tLevel = GameRecordData.Instance.CurLevel;
        if (tLevel > LevelGLDCount)
        {
            tLevel = (tLevel - 1) % LevelGLDCount + 1;
        }
        CurLevelGameGld = GameGLDData.Instantiate.GetMiniGameDatas(tLevel);

        CurLevelItemBaseDatas.Clear();
        BreakItemData tItemDatas = GameGLDData.Instantiate.BreakItemDatas;
        if (GameData.Instance.TestDebug)
        {
            foreach (int tId in GameData.Instance.DebugItemIds)
            {
                BreakItemBaseData tData = tItemDatas.GetItemBaseData(tId);
                if (tData != null)
                {
                    CurLevelItemBaseDatas.Add(tData);
                }
            }
        }
        else
        {
            int tUnlockId = GameItemRecordData.Instantiate.CurUnlockItemIds;
            foreach (int tId in tItemDatas.GetCurLevelUnlockItemId())
            {
                if (tId > tUnlockId)
                {
                    tUnlockId = tId;
                }
            }
            if (tUnlockId != GameItemRecordData.Instantiate.CurUnlockItemIds)
            {
                GameItemRecordData.Instantiate.CurUnlockItemIds = tUnlockId;
            }
            foreach (var tData in tItemDatas.m_BreakItemBaseDatas)
            {
                if (tData.ItemId <= tUnlockId)
                {
                    CurLevelItemBaseDatas.Add(tData);
                }
            }
        }
        // GameItemsControl picks from this list at random, so it must never be empty.
        if (CurLevelItemBaseDatas.Count == 0)
        {
            CurLevelItemBaseDatas.Add(tItemDatas.m_BreakItemBaseDatas[0]);
        }

        m_BreakItemCount = 0;
        BreakCount = 0;
        m_PlayGameClickCount = 0;
        m_MiniGamePlayTime = 0;
    }

    /// <summary>
    /// Called once by every breakable item on its first hit; breaking itemCount items of the level
    /// completes it. For example, with itemCount 20 each item adds 5%.
    /// </summary>
    public void BreakForCompleteRate()
    {
        m_BreakItemCount++;
        int tItemCount = CurLevelGameGld.itemCount;
        CompleteRate = tItemCount > 0 && m_BreakItemCount < tItemCount ? (float)m_BreakItemCount / tItemCount : 1f;
        GameActionLibrary.OnCompleteRateUpdate();
    }
}

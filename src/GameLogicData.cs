/*
 * Keeps the player's placed tool slots in a lazily created singleton, where each MixtureItemData
 * pairs a slot index with a type and a level. Every add, move, merge, upgrade or removal writes
 * the affected slot levels to GameToolRecordData, with 0 for an emptied slot, then recomputes
 * total gold per second into GameGlodRecordData.MinSpeedGlod. Merging two equal tools below
 * MaxLevel removes one and raises the other; any other pairing swaps their slots.
 */
using System.Collections.Generic;
using System.Numerics;

public class MixtureGameData
{
    private static MixtureGameData _MixtureGameData;
    /// <summary>
    /// Highest tool level; two tools at this level are swapped instead of merged.
    /// </summary>
    const int MaxLevel = 50;
    public static MixtureGameData Instantiate
    {
        get
        {
            if (_MixtureGameData == null)
            {
                _MixtureGameData = new MixtureGameData();
            }
            return _MixtureGameData;
        }
    }
    List<MixtureItemData> m_MixtureItemDatas = new List<MixtureItemData>();
    bool m_HaveEmptyToolView = true;
    public List<MixtureItemData> MixtureItemDatas=> m_MixtureItemDatas;
    public bool HaveEmptyToolView { get; set; }

    /// <summary>
    /// Linear search that returns the first entry at that slot, or null when the slot has none.
    /// </summary>
    public MixtureItemData GetMixtureItemData(MixtureViewIndex index)
    {
        foreach (var item in MixtureItemDatas)
        {
            if (item.m_Index == index)
            {
                return item;
            }
        }
        return null;
    }
    public void AddMixtureItemData(MixtureViewIndex index, int level, MixtureToolBtnType type)
    {

        // Gifts are stored with level -1 and super gifts with -2; those levels are also written to
        // the slot record and looked up when gold is summed.
        if (type == MixtureToolBtnType.Type_Gift)
        {
            level = -1;
        }
        if (type == MixtureToolBtnType.Type_SuperGift)
        {
            level = -2;
        }
        MixtureItemData data = new MixtureItemData();
        data.HammerLevel = level;
        data.m_Type = type;
        data.m_Index = index;

        GameToolRecordData.Instantiate.SetToolViewLevel((int)index, level);

        MixtureItemDatas.Add(data);
        SetMinSpeedGlod();
    }

    public void ResetMixtureItemData(MixtureItemData data, MixtureViewIndex index)
    {
        // Only tools can move; gifts keep their slot.
        if (data.m_Type != MixtureToolBtnType.Type_Tool)
        {
            return;
        }

        //先进行清除之前数据
        GameToolRecordData.Instantiate.SetToolViewLevel((int)data.m_Index, 0);
        data.m_Index = index;

        // The old slot is cleared before the new one is written, so a move to the same slot still
        // ends with the tool's level recorded.
        GameToolRecordData.Instantiate.SetToolViewLevel((int)data.m_Index, data.HammerLevel);
    }
    /// <summary>
    /// 替换
    /// </summary>
    public ReplaceResult ReplaceMixtureItemData(MixtureItemData data1, MixtureItemData data2)
    {
        ReplaceResult result = ReplaceResult.Error;
        if (data1.m_Type != MixtureToolBtnType.Type_Tool || data2.m_Type != MixtureToolBtnType.Type_Tool)
        {
            return result;
        }
        if (data1 != null && data2 != null)
        {
            // Two level-3 tools merge: data1 is removed and its slot set to 0, and data2 becomes
            // level 4. A level-3 and a level-5 tool instead exchange slot indices, and both slots
            // are rewritten.
            if (data1.HammerLevel == data2.HammerLevel && data1.HammerLevel != MaxLevel)
            {
                RemoveMixtureItemData(data1);
                data2.HammerLevel++;
                GameRecordData.Instance.GameMixHummerCount++;
                GameToolRecordData.Instantiate.SetToolViewLevel((int)data2.m_Index, data2.HammerLevel);
                // The max-level record only rises, and OnMaxLevelChange fires only when it does.
                if (GameToolRecordData.Instantiate.CurToolMaxLevel < data2.HammerLevel)
                {
                    GameToolRecordData.Instantiate.CurToolMaxLevel = data2.HammerLevel;
                    GameActionLibrary.OnMaxLevelChange();
                }

                GameTaskRecordData.Instance.DialyMixCount++;
                GameAnalysisTool.TrackMixHummerEvent(data2.HammerLevel);
                result = ReplaceResult.Mixture;
            }
            else
            {
                MixtureViewIndex tempIndex = data1.m_Index;
                data1.m_Index = data2.m_Index;
                data2.m_Index = tempIndex;

                GameToolRecordData.Instantiate.SetToolViewLevel((int)data1.m_Index, data1.HammerLevel);
                GameToolRecordData.Instantiate.SetToolViewLevel((int)data2.m_Index, data2.HammerLevel);
                result = ReplaceResult.Replace;
            }
            // RemoveMixtureItemData already recomputed before the level rise, so this pass
            // includes the new level.
            SetMinSpeedGlod();

        }

        return result;
    }

    public void RemoveMixtureItemData(MixtureItemData data)
    {
        if (data.m_Type != MixtureToolBtnType.Type_Tool)
        {
            return;
        }
        MixtureItemDatas.Remove(data);
        GameToolRecordData.Instantiate.SetToolViewLevel((int)data.m_Index, 0);
        SetMinSpeedGlod();
    }
    public void UpdateMixtureItemData(MixtureItemData data, int level)
    {
        // Turns any entry, a gift included, into a tool of the given level.
        data.m_Type = MixtureToolBtnType.Type_Tool;
        data.HammerLevel = level;

        GameToolRecordData.Instantiate.SetToolViewLevel((int)data.m_Index, data.HammerLevel);
        SetMinSpeedGlod();
    }
    /// <summary>
    /// 设置最小存储金额
    /// </summary>
    private void SetMinSpeedGlod()
    {
        BigInteger allSpeedGlod = 0;
        foreach (var data in MixtureItemDatas)
        {
            ToolItemBaseData itemBaseData = GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(data.HammerLevel);
            // GoldPerSecond is a decimal string parsed as a BigInteger and scaled by GlodSpeed:
            // tools at 10 and 25 with GlodSpeed 2 give 70.
            allSpeedGlod += BigInteger.Parse(itemBaseData.GoldPerSecond) * GameData.Instance.GlodSpeed;
        }
        GameGlodRecordData.Instantiate.MinSpeedGlod = allSpeedGlod;
    }
}
public class MixtureItemData
{
    public MixtureViewIndex m_Index;
    public MixtureToolBtnType m_Type;
    public int HammerLevel;
}

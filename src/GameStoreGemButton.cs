/*
 * Sells one level's hammer for gems from a store row. Create loads the prefab, keeps the row's
 * data and shows its price. A click checks for a free board slot, then the gem balance, then
 * charges, raises that level's price through SetCurGem, places the hammer and shows the new price.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buys a hammer of the row's level for gems at that level's current gem price, which then rises
/// by the level's EveryIncreaseGem.
/// </summary>
public class GameStoreGemButton : GameStoreButtonBase
{
    [SerializeField]
    private Text m_GemTxt;

    private ToolItemBaseData m_Data;

    public static GameStoreGemButton Create(Transform parent, ToolItemBaseData data)
    {
        var consumeObj = GameLoadTool.Instantiate<GameStoreGemButton>("Store/GameStoreGemButton", parent, GameLoadTool.TransStayOption.Non);
        consumeObj.InitData(data);
        return consumeObj;
    }

    private void InitData(ToolItemBaseData data)
    {
        m_Data = data;
        UpdatePrice();
    }

    private void UpdatePrice()
    {
        m_GemTxt.text = GameGemRecordData.Instantiate.GetLevelCurGem(m_Data.ToolLevel).ToString();
    }

    protected override void OnClick()
    {
        // The slot is checked before the balance, so nothing is charged while the board is full.
        if (!CheckHaveToolView())
        {
            return;
        }
        int tPrice = GameGemRecordData.Instantiate.GetLevelCurGem(m_Data.ToolLevel);
        if (GameGemRecordData.Instantiate.Gem < tPrice)
        {
            GameTipManage.Instance.CreateTipPopup("宝石不足！");
            return;
        }
        // Charges the price read above before SetCurGem raises it, so the buyer pays the old price
        // and UpdatePrice then shows the raised one.
        GameGemRecordData.Instantiate.RecordGem(tPrice);
        GameGLDData.Instantiate.ToolItemDatas.SetCurGem(m_Data.ToolLevel);
        m_MixtureGameControl.GenerateToolView(m_Data.ToolLevel, MixtureToolBtnType.Type_Tool, true);
        GameTipManage.Instance.CreateTipPopup("购买成功！");
        UpdatePrice();
    }
}

/*
 * Sells one level's hammer for gold from a store row. Prices are BigInteger values formatted by
 * GetNumStr. A click checks for a free board slot, then the balance, then charges, raises that
 * level's saved price through SetCurGlod, places the hammer on the board and refreshes the price
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;

/// <summary>
/// Buys a hammer of the row's level for gold at that level's current price, which then rises
/// the same way as after a purchase on the board.
/// </summary>
public class GameStoreGlodButton : GameStoreButtonBase
{
    [SerializeField]
    private Text m_GlodTxt;

    private ToolItemBaseData m_Data;

    public static GameStoreGlodButton Create(Transform parent, ToolItemBaseData data)
    {
        var consumeObj = GameLoadTool.Instantiate<GameStoreGlodButton>("Store/GameStoreGlodButton", parent, GameLoadTool.TransStayOption.Non);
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
        m_GlodTxt.text = GameData.Instance.GetNumStr(GameGlodRecordData.Instantiate.GetLevelCurGlod(m_Data.ToolLevel));
    }

    protected override void OnClick()
    {
        if (!CheckHaveToolView())
        {
            return;
        }
        BigInteger tPrice = GameGlodRecordData.Instantiate.GetLevelCurGlod(m_Data.ToolLevel);
        // Reading Glod reloads the saved balance from PlayerPrefs before comparing.
        if (GameGlodRecordData.Instantiate.Glod < tPrice)
        {
            GameTipManage.Instance.CreateTipPopup("金币不足！");
            return;
        }
        // RecordGlod saves the lower balance and raises OnChangeGlod with false; SetCurGlod then
        // stores the raised price that GetLevelCurGlod reads in UpdatePrice.
        GameGlodRecordData.Instantiate.RecordGlod(tPrice);
        GameGLDData.Instantiate.ToolItemDatas.SetCurGlod(m_Data.ToolLevel);
        m_MixtureGameControl.GenerateToolView(m_Data.ToolLevel, MixtureToolBtnType.Type_Tool, true);
        GameTipManage.Instance.CreateTipPopup("购买成功！");
        UpdatePrice();
    }
}

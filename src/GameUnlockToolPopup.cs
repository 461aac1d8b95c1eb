using UnityEngine;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;

/// <summary>
/// Announces a new best hammer with its name, description and gold values.
/// </summary>
public class GameUnlockToolPopup : GameUnlockPopupBase
{
    [SerializeField] private Text m_BreakGlodTxt;
    [SerializeField] private Text m_SecondGlodTxt;

    public static GameUnlockToolPopup Create(Transform parent, ToolItemBaseData data)
    {
        GameUnlockToolPopup popup = GameLoadTool.Instantiate<GameUnlockToolPopup>("Unlock/GameUnlockToolPopup", parent, GameLoadTool.TransStayOption.Non);
        popup.InitData(data);
        return popup;
    }

    private void InitData(ToolItemBaseData data)
    {
        InitView(data.IconPath, data.ToolLevel, data.ToolName, data.Description);
        m_BreakGlodTxt.text = GameData.Instance.GetNumStr(BigInteger.Parse(data.BreakOnceGlod));
        m_SecondGlodTxt.text = string.Format("{0}/秒", GameData.Instance.GetNumStr(BigInteger.Parse(data.GoldPerSecond)));
    }
}

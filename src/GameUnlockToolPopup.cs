using System;
using UnityEngine;
using UnityEngine.UI;
using BigInteger = System.Numerics.BigInteger;

/// <summary>
/// Announces a new best hammer with its name, description and gold values.
/// </summary>
public class GameUnlockToolPopup : GamePopupBase
{
    [SerializeField] private GameUINormalButton m_OKBtn;
    [SerializeField] private Image m_Icon;
    [SerializeField] private Text m_NameTxt;
    [SerializeField] private Text m_IntroductionTxt;
    [SerializeField] private Text m_BreakGlodTxt;
    [SerializeField] private Text m_SecondGlodTxt;
    [SerializeField] private ParticleSystem m_ConfettiParticle;

    public Action OnPopupClose;

    private bool m_PopupClose = false;

    public static GameUnlockToolPopup Create(Transform parent, ToolItemBaseData data)
    {
        GameUnlockToolPopup popup = GameLoadTool.Instantiate<GameUnlockToolPopup>("Unlock/GameUnlockToolPopup", parent, GameLoadTool.TransStayOption.Non);
        popup.InitData(data);
        return popup;
    }

    private void InitData(ToolItemBaseData data)
    {
        Init();
        m_Icon.sprite = Resources.Load<Sprite>(data.IconPath);
        m_NameTxt.text = string.Format("Lv.{0} {1}", data.ToolLevel, data.ToolName);
        m_IntroductionTxt.text = data.Description;
        m_BreakGlodTxt.text = GameData.Instance.GetNumStr(BigInteger.Parse(data.BreakOnceGlod));
        m_SecondGlodTxt.text = string.Format("{0}/秒", GameData.Instance.GetNumStr(BigInteger.Parse(data.GoldPerSecond)));
        m_OKBtn.OnUINormalBtnClick = OnCloseButtonClick;
        m_ConfettiParticle.Play();
    }

    /// <summary>
    /// One-shot; the popup is closed before the callback runs.
    /// </summary>
    public override void OnCloseButtonClick()
    {
        if (m_PopupClose)
        {
            return;
        }
        m_PopupClose = true;
        base.OnCloseButtonClick();
        if (OnPopupClose != null)
        {
            OnPopupClose();
        }
    }
}

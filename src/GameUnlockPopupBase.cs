using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup announcing an unlock: the icon, "Lv.level name" and description of what was unlocked,
/// with confetti and an OK button.
/// </summary>
public abstract class GameUnlockPopupBase : GamePopupBase
{
    [SerializeField] private GameUINormalButton m_OKBtn;
    [SerializeField] private Image m_Icon;
    [SerializeField] private Text m_NameTxt;
    [SerializeField] private Text m_IntroductionTxt;
    [SerializeField] private ParticleSystem m_ConfettiParticle;

    public Action OnPopupClose;

    private bool m_PopupClose = false;

    protected void InitView(string pIconPath, int pLevel, string pName, string pIntroduction)
    {
        Init();
        m_Icon.sprite = Resources.Load<Sprite>(pIconPath);
        m_NameTxt.text = string.Format("Lv.{0} {1}", pLevel, pName);
        m_IntroductionTxt.text = pIntroduction;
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

using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Announces a break item unlocked early in the store.
/// </summary>
public class GameUnlockItemPopup : GamePopupBase
{
    [SerializeField] private GameUINormalButton m_OKBtn;
    [SerializeField] private Image m_Icon;
    [SerializeField] private Text m_NameTxt;
    [SerializeField] private Text m_IntroductionTxt;
    [SerializeField] private ParticleSystem m_ConfettiParticle;

    public Action OnPopupClose;

    private bool m_PopupClose = false;

    public static GameUnlockItemPopup Create(Transform parent, BreakItemBaseData data)
    {
        GameUnlockItemPopup popup = GameLoadTool.Instantiate<GameUnlockItemPopup>("Unlock/GameUnlockItemPopup", parent, GameLoadTool.TransStayOption.Non);
        popup.InitData(data);
        return popup;
    }

    private void InitData(BreakItemBaseData data)
    {
        Init();
        m_Icon.sprite = Resources.Load<Sprite>(data.IconPath);
        m_NameTxt.text = string.Format("Lv.{0} {1}", data.ItemId, data.ItemName);
        m_IntroductionTxt.text = data.Description;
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

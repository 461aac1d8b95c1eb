/*
 * Toggles the haptic setting. Init loads the stored value, and every change is written back to
 * GameRecordData while the icon switches between the on and off sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHapticButton : GameUINormalButton
{
    [SerializeField]
    private Image _IconImg;

    [SerializeField]
    private Sprite _OnSpr;

    [SerializeField]
    private Sprite _OffSpr;

    private bool m_IsOn = true;

    protected override void Init()
    {
        base.Init();

        ChangeStatus(GameRecordData.Instance.HapticOn);
    }

    private void ChangeStatus(bool on)
    {
        m_IsOn = on;
        GameRecordData.Instance.HapticOn = m_IsOn;

        _IconImg.sprite = m_IsOn ? _OnSpr : _OffSpr;
    }

    protected override void OnClick()
    {
        base.OnClick();

        ChangeStatus(!m_IsOn);
    }
}

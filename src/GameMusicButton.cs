/*
 * Toggles background music. Each change is written to the saved record and the audio manager, and
 * the icon sprite is swapped.
 */
using Zalvivia;
using UnityEngine;
using UnityEngine.UI;

public class GameMusicButton : GameUINormalButton
{
    [SerializeField] private Image _IconImg;
    [SerializeField] private Sprite _OnSpr;
    [SerializeField] private Sprite _OffSpr;

    private bool m_IsOn=true;

    protected override void Init()
    {
        base.Init();
        // Loads the saved setting on start, overriding the true default of m_IsOn.
        ChangeStatus(GameRecordData.Instance.MusicOn);
    }

    private void ChangeStatus(bool on)
    {
        m_IsOn = on;
        GameRecordData.Instance.MusicOn = m_IsOn;
        GameAudioManager.Instantiate.MusicIsOn = m_IsOn;
        _IconImg.sprite = m_IsOn ? _OnSpr : _OffSpr;
    }

    protected override void OnClick()
    {
        base.OnClick();
        ChangeStatus(!m_IsOn);
    }
}

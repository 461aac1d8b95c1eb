/*
 * Shows the tool won from the lottery. The tool level is the current max tool level plus the prize
 * count. The popup fills in the tool's icon, name, description and gold figures, and plays a
 * pop-in and particle effects. Pressing OK closes it and then invokes OnPopupClose.
 */
using System;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;
using Zalvivia;
using UnityEngine;
using UnityEngine.UI;

public class GameLotteryToolPopup : GamePopupBase
{
    [SerializeField] private GameUINormalButton m_OKBtn;
    [SerializeField] private Image m_Icon;
    [SerializeField] private Text m_NameTxt;
    [SerializeField] private Text m_IntroductionTxt;
    [SerializeField] private Text m_BreakGlodTxt;
    [SerializeField] private Text m_SecondGlodTxt;


    [SerializeField] private ParticleSystem m_ConfettiParticle;
    [SerializeField] private ParticleSystem m_RaiseParticle;

    public Action OnPopupClose;

    private ToolItemBaseData m_ToolData;

    public static GameLotteryToolPopup Create(Transform parent,LotteryGLDData lotteryData)
    {
        GameLotteryToolPopup tInst = GameLoadTool.Instantiate<GameLotteryToolPopup>("Lottery/GameLotteryToolPopup", parent, GameLoadTool.TransStayOption.Non);
        tInst.InitData(lotteryData);
        return tInst;
    }

    private void InitData(LotteryGLDData lotteryData)
    {
        // The level is not clamped here. It is looked up directly in the tool table.
        int tToolLevel = GameToolRecordData.Instantiate.CurToolMaxLevel + lotteryData.count;
        m_ToolData = GameGLDData.Instantiate.ToolItemDatas.GetToolBaseData(tToolLevel);
        m_Icon.sprite = Resources.Load<Sprite>(m_ToolData.IconPath);
        m_NameTxt.text = string.Format("Lv.{0} {1}", m_ToolData.ToolLevel, m_ToolData.ToolName);
        m_IntroductionTxt.text = m_ToolData.Description;
        // Gold values are stored as strings and parsed as BigInteger, so a malformed entry throws
        // here.
        m_BreakGlodTxt.text = GameData.Instance.GetNumStr(BigInteger.Parse(m_ToolData.BreakOnceGlod));
        m_SecondGlodTxt.text = string.Format("{0}/秒", GameData.Instance.GetNumStr(BigInteger.Parse(m_ToolData.GoldPerSecond)));
        m_OKBtn.OnUINormalBtnClick = OnOKBtnClick;

        // The icon starts at zero scale and tweens to full size over 0.3 s with an overshooting
        // ease.
        m_Icon.transform.localScale = Vector3.zero;
        LeanTween.scale(m_Icon.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
        m_ConfettiParticle.Play();
        m_RaiseParticle.Play();

        GameSoundData tSoundData = GameSoundData.Instantiate;

        GameAudioManager.Instantiate.PlaySfx(tSoundData.Common_Unlock, false, true);
    }

    /// <summary>
    /// Closes first and then runs the callback, so the reward is granted after the popup is gone.
    /// </summary>
    private void OnOKBtnClick()
    {
        base.OnCloseButtonClick();
        if (OnPopupClose != null)
        {
            OnPopupClose();
        }
    }
}

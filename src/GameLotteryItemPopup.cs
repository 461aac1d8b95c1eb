/*
 * Shows the prize won from the lottery. InitData fills the icon and both text lines according to
 * the prize type, pops the icon in, plays both particle systems and the unlock sound. The OK
 * button closes the popup and then invokes OnPopupClose.
 */
using Zalvivia;
using UnityEngine;
using UnityEngine.UI;

public class GameLotteryItemPopup : GamePopupBase
{
    [SerializeField]
    private GameUINormalButton m_OKBtn;

    [SerializeField]
    private Image m_Icon;
    [SerializeField]
    private GameObject m_IconCountObj;

    [SerializeField]
    private Text m_IntroductionTxt_001;

    [SerializeField]
    private Text m_IntroductionTxt_002;

    [SerializeField]
    private ParticleSystem m_ConfettiParticle, m_RaiseParticle;

    /// <summary>
    /// Invoked only from the OK button, after closing; it may be left null.
    /// </summary>
    public System.Action OnPopupClose = null;

    private LotteryGLDData m_LotteryData = null;

    public static GameLotteryItemPopup Create(Transform parent, LotteryGLDData lotteryData)
    {
        GameLotteryItemPopup gameLotteryItemPopup = GameLoadTool.Instantiate<GameLotteryItemPopup>("Lottery/GameLotteryItemPopup", parent);

        gameLotteryItemPopup.InitData(lotteryData);

        return gameLotteryItemPopup;
    }

    private void InitData(LotteryGLDData lotteryData)
    {
        m_LotteryData = lotteryData;
        m_Icon.sprite = Resources.Load<Sprite>(m_LotteryData.IconPath);
        m_Icon.SetNativeSize();

        m_IntroductionTxt_001.text = m_LotteryData.Description_001;

        switch (lotteryData.Type)
        {
            case LotteryType.Coin:
                {
                    // Uses BigInteger so large gold amounts do not overflow. For example, 1500 × 3
                    // = 4500, which is passed to GetNumStr for display.
                    System.Numerics.BigInteger lotteryNum = GameGlodRecordData.Instantiate.MinSpeedGlod * lotteryData.count;
                    string lotteryStr = GameData.Instance.GetNumStr(lotteryNum);
                    m_IntroductionTxt_002.text = string.Format("{0} {1}", m_LotteryData.Description_002, lotteryStr);
                }
                break;
            case LotteryType.Gem:
                {
                    // Formatting with an empty string leaves the description followed by a single
                    // space.
                    m_IntroductionTxt_002.text = string.Format("{0} {1}", m_LotteryData.Description_002, "");
                }
                break;
            default:
                {
                    m_IntroductionTxt_002.text = m_LotteryData.Description_002;
                }
                break;
        }

        m_OKBtn.OnUINormalBtnClick = OnOKBtnClick;



        // The count object stays visible only for Speed prizes.
        if (m_LotteryData.Type != LotteryType.Speed)
        {
            m_IconCountObj.SetActive(false);
        }

        // Starts at zero so the ease-out-back tween grows the icon into view with a slight
        // overshoot.
        m_Icon.transform.localScale = Vector3.zero;
        LeanTween.scale(m_Icon.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);

        m_ConfettiParticle.Play();
        m_RaiseParticle.Play();
        GameAudioManager.Instantiate.PlaySfx(GameSoundData.Instantiate.Common_Unlock);
    }

    private void OnOKBtnClick()
    {
        OnCloseButtonClick();

        if (OnPopupClose != null)
        {
            OnPopupClose();
        }
    }
}

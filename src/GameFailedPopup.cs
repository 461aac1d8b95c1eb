/*
 * Shows the game-over popup with a five-second countdown. The player can revive with a heart, or
 * with a reward video when no hearts are left, and can restart early once the countdown reaches 3.
 * At 0 the countdown restarts the game on its own. Revival, restart and countdown all end in
 * OnCloseButtonClick, whose m_PopupClose flag lets the popup close only once.
 */
using Zalvivia;
using UnityEngine;
using UnityEngine.UI;

public class GameFailedPopup : GamePopupBase
{
    [SerializeField]
    private Text m_CutTimeTxt;

    [SerializeField]
    private Image m_FillImg;

    [SerializeField]
    private GameRevivalButton m_RevivalBtn;

    [SerializeField]
    private GameUINormalButton m_RestartBtn;


    private GameControl m_GameControl;

    private int m_UniqueId;

    /// <summary>
    /// Init switches this to RV when the heart count is zero or below.
    /// </summary>
    private RevivalType m_RevivalType = RevivalType.Heart;
    /// <summary>
    /// Seconds shown in the text; the countdown compares it with the rounded-up tween value so the
    /// text changes only when the whole second changes.
    /// </summary>
    private int m_CurTimeCut = 5;
    /// <summary>
    /// Set on the first close; the click and ad handlers check it, so a video result that arrives
    /// after the countdown has closed the popup does nothing.
    /// </summary>
    private bool m_PopupClose = false;

    /// <summary>
    /// Sent with the video request and with tracking, and compared against the result's rvItemId.
    /// </summary>
    private readonly string m_RvKey = "看视频复活";

    public static GameFailedPopup Create(Transform parent)
    {
        GameFailedPopup gameFailedPopup = GameLoadTool.Instantiate<GameFailedPopup>("Failed/GameFailedPopup", parent);

        gameFailedPopup.Init();

        return gameFailedPopup;
    }

    protected override void Init()
    {
        base.Init();

        if (GameHeartRecordData.Instantiate.Heart <= 0)
        {
            m_RevivalType = RevivalType.RV;
        }

        // Passes true when the button should show heart revival and false when it should show
        // video revival.
        m_RevivalBtn.SetStatus(m_RevivalType == RevivalType.Heart);

        m_GameControl = FindObjectOfType<GameControl>();

        m_RevivalBtn.OnUINormalBtnClick = OnRevivalBtnClick;
        m_RestartBtn.OnUINormalBtnClick = OnRestartBtnClick;

        m_CutTimeTxt.text = m_CurTimeCut.ToString();
        // Hidden until the countdown reaches 3.
        m_RestartBtn.gameObject.SetActive(false);

        // Tweens from 5 to 0 over 5 seconds. The id is kept so OnRestartBtnClick can cancel the
        // tween.
        m_UniqueId = LeanTween.value(gameObject, 5, 0, 5).setOnUpdate((float value) =>
        {
            m_FillImg.fillAmount = value / 5f;
            // For example, a value of 4.3 rounds up to 5 and the text does not change, while 3.9
            // rounds up to 4 and the text becomes "4".
            int tSecond = (int)System.Math.Ceiling(value);
            if (m_CurTimeCut != tSecond)
            {
                m_CurTimeCut = tSecond;
                m_CutTimeTxt.text = m_CurTimeCut.ToString();

                if (m_CurTimeCut == 3)
                {
                    m_RestartBtn.gameObject.SetActive(true);
                }
                else if (m_CurTimeCut == 0)
                {
                    // The game restarts before the close, which sets m_PopupClose.
                    m_GameControl.Restart();

                    OnCloseButtonClick();
                }
            }
        }).uniqueId;

        GameAnalysisTool.TrackPlayMiniGameFailueEvent();
    }

    private void OnRevivalBtnClick()
    {
        if (m_PopupClose)
        {
            return;
        }
        switch (m_RevivalType)
        {
            case RevivalType.Heart:
                {
                    GameHeartRecordData.Instantiate.RecordHeart(1);
                    m_GameControl.Revival();
                    OnCloseButtonClick();
                }
                break;
            case RevivalType.RV:
                {
                    // When no video is ready, only the tip is shown and the popup stays open.
                    if (DrasaNex.NorsalixAdsManager.Instance.IsRvReady)
                    {
                        GameAnalysisTool.TrackRVRequestEvent(m_RvKey);

                        // Subscribed per request and removed in the handler; removed first too,
                        // so a second tap before the result keeps one subscription.
                        NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
                        NorsalixEvents.rewardVideoResultEvent += OnRvResultEvent;
                        DrasaNex.NorsalixAdsManager.Instance.ShowRewardVideo(new AdsItemData(m_RvKey, 1));
                    }
                    else
                    {
                        GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_not_ready"));
                    }
                }
                break;

            default:
                break;
        }
    }

    private void OnRvResultEvent(AdsItemData pData, bool pRes)
    {
        // The handler is removed before any check, so each subscription handles at most one
        // result.
        NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;

        if (pData.rvItemId != m_RvKey)
        {
            return;
        }
        // The countdown may have restarted the game while the video played.
        if (m_PopupClose)
        {
            return;
        }

        // When the video fails, the popup stays open so the player can try again or wait for the
        // countdown.
        if (pRes)
        {
            m_GameControl.Revival();
            OnCloseButtonClick();
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_play_failed"));
        }
    }

    private void OnRestartBtnClick()
    {
        if (m_PopupClose)
        {
            return;
        }

        // Cancels the countdown so it cannot restart the game a second time at 0. An id of 0 marks
        // the tween as already cancelled.
        if (m_UniqueId != 0)
        {
            LeanTween.cancel(gameObject, m_UniqueId);
            m_UniqueId = 0;
        }

        m_GameControl.Restart();
        OnCloseButtonClick();
    }

    public override void OnCloseButtonClick()
    {
        if (m_PopupClose)
        {
            return;
        }

        m_PopupClose = true;
        base.OnCloseButtonClick();
    }
}

using System;
using UnityEngine;

/// <summary>
/// Opened by tapping a super gift box: the open button gives one plain gift box, a rewarded video
/// gives four. OnSuperGiftPopupClose receives whether the video was watched.
/// </summary>
public class GameSuperGiftPopup : GamePopupBase
{
    [SerializeField]
    private GameUINormalButton m_OpenBtn;
    [SerializeField]
    private GameUINormalButton m_RVBtn;

    public Action<bool> OnSuperGiftPopupClose;

    private readonly string m_RvKey = "超级礼盒看视频获得四个礼盒";
    private bool m_WatchRv = false;
    private bool m_PopupClose = false;

    public static GameSuperGiftPopup Create(Transform parent)
    {
        GameSuperGiftPopup popup = GameLoadTool.Instantiate<GameSuperGiftPopup>("Gift/GameSuperGiftPopup", parent, GameLoadTool.TransStayOption.Non);
        popup.Init();
        return popup;
    }

    protected override void Init()
    {
        base.Init();
        m_OpenBtn.OnUINormalBtnClick = OnCloseButtonClick;
        m_RVBtn.OnUINormalBtnClick = OnRVBtnClick;
    }

    private void OnRVBtnClick()
    {
        if (DrasaNex.NorsalixAdsManager.Instance.IsRvReady)
        {
            GameAnalysisTool.TrackRVRequestEvent(m_RvKey);
            NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
            NorsalixEvents.rewardVideoResultEvent += OnRvResultEvent;
            DrasaNex.NorsalixAdsManager.Instance.ShowRewardVideo(new AdsItemData(m_RvKey, 1));
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_not_ready"));
        }
    }

    private void OnRvResultEvent(AdsItemData pData, bool pRes)
    {
        NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
        if (pData.rvItemId != m_RvKey)
        {
            return;
        }
        if (pRes)
        {
            m_WatchRv = true;
            OnCloseButtonClick();
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_play_failed"));
        }
    }

    /// <summary>
    /// One-shot, so the boxes are handed out once; the callback runs before the base close.
    /// </summary>
    public override void OnCloseButtonClick()
    {
        if (m_PopupClose)
        {
            return;
        }
        m_PopupClose = true;
        if (OnSuperGiftPopupClose != null)
        {
            OnSuperGiftPopupClose(m_WatchRv);
        }
        base.OnCloseButtonClick();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
    }
}

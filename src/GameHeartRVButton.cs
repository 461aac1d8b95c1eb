/*
 * A button that grants two extra hearts for watching a rewarded video, and shows a localized tip
 * instead when no video is ready.
 */
using UnityEngine;
using DrasaNex;
using utils;

public class GameHeartRVButton : GameUINormalButton
{
    private const int OnceHeartCount = 2;
    readonly string m_RvKey = "看视频获得复活X2";

    protected override void OnClick()
    {
        if (NorsalixAdsManager.Instance.IsRvReady)
        {
            GameAnalysisTool.TrackRVRequestEvent(m_RvKey);
            // Removing the handler before adding it keeps a single subscription, even if the
            // button is clicked several times before a result arrives.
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
        // The handler unsubscribes before the key check, so any result, even one for another video
        // key, ends this button's listening.
        NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
        if (pData.rvItemId != m_RvKey) { return; }
        
        if (pRes)
        {
            // 增加复活次数
            GameHeartRecordData.Instantiate.AddHeart(OnceHeartCount);
            Debug.LogError("购买成功！！！");
        }
        else
        {
            // 提示失败
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_play_failed"));
        }
        
    }
}

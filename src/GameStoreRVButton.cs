/*
 * Store button that gives a tool for watching a rewarded video. A click first requires
 * CheckHaveToolView to pass, then requests the video if one is ready, or else shows a not-ready
 * tip. A successful result for this button's key generates a tool view of the stored tool level
 * and shows a success tip.
 */
using DrasaNex;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 做道具购买按钮
/// </summary>
public class GameStoreRVButton : GameStoreButtonBase
{
    /// <summary>
    /// 道具数据
    /// </summary>
    private ToolItemBaseData m_Data;

    private readonly string m_RvKey = "商店看视频买锤子";

    public static GameStoreRVButton Create(Transform parent, ToolItemBaseData data)
    {
        var consumeObj = GameLoadTool.Instantiate<GameStoreRVButton>("Store/GameStoreRVButton", parent, GameLoadTool.TransStayOption.Non);
        consumeObj.InitData(data);
        return consumeObj;
    }

    /// <summary>
    /// 初始化消费按钮数据
    /// </summary>
    private void InitData(ToolItemBaseData data)
    {
        m_Data = data;
    }

    protected override void OnClick()
    {
        if (!CheckHaveToolView())
        {
            return;
        }
        if (DrasaNex.NorsalixAdsManager.Instance.IsRvReady)
        {
            GameAnalysisTool.TrackRVRequestEvent(m_RvKey);
            // Removing the handler before adding it keeps a single subscription across repeated
            // clicks.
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
        // Detaches before the key check, so any result ends the listening for this request.
        NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
        if (pData.rvItemId != m_RvKey)
        {
            return;
        }
        if (pRes)
        {
            m_MixtureGameControl.GenerateToolView(m_Data.ToolLevel, MixtureToolBtnType.Type_Tool, true);
            GameTipManage.Instance.CreateTipPopup("购买成功！");
        }
        else
        {
            GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_play_failed"));
        }
    }
}

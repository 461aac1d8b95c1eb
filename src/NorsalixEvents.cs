using System;
using UnityEngine.EventSystems;

/// <summary>
/// SDK与界面之间的全局事件。Every event starts with an empty handler, so raising one with no
/// listener does nothing.
/// </summary>
public static class NorsalixEvents
{
    #region 激励视频
    //激励视频播放结果（数据，是否获得奖励）
    public static Action<AdsItemData, bool> rewardVideoResultEvent = (d, r) => { };
    //激励视频可用状态变化
    public static Action refreshRvStatusEvent = () => { };
    public static Action RvShowedEvent = () => { };
    public static Action RvClickEvent = () => { };
    #endregion

    #region Banner
    public static Action BannerShowEvent = () => { };
    public static Action BannerClickEvent = () => { };
    public static Action BannerClosedEvent = () => { };
    public static Action BannerFailedEvent = () => { };
    #endregion

    #region 插屏和全屏广告
    public static Action PageAdsShowedEvent = () => { };
    public static Action PageAdsClickdEvent = () => { };
    //全屏广告播放结果（数据，是否看完）
    public static Action<AdsItemData, bool> fullScreenAdsResultAc = (d, r) => { };
    public static Action FullScreenAdsShowedEvent = () => { };
    public static Action FullScreenAdsClickdEvent = () => { };
    public static Action FullScreenAdsSkipEvent = () => { };
    #endregion

    #region 界面
    //商店物品需要刷新（购买、恢复购买、奖励之后）
    public static Action refreshStoreItemEvent = () => { };
    //按钮点击，参数为按钮名字
    public static Action<string> uiButtonClickEvent = (n) => { };

    private static EventSystem m_TouchEventSystem;

    /// <summary>
    /// 界面触摸开关：关闭时停用当前EventSystem，界面不再响应点击
    /// </summary>
    public static bool enableUiTouch
    {
        get { return m_TouchEventSystem == null || m_TouchEventSystem.enabled; }
        set
        {
            if (EventSystem.current != null)
            {
                m_TouchEventSystem = EventSystem.current;
            }
            if (m_TouchEventSystem != null)
            {
                m_TouchEventSystem.enabled = value;
            }
        }
    }
    #endregion
}

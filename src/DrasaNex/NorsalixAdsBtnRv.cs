/*
 * A button that plays a rewarded video ad: it shows EnableUi or DisableUi depending on whether an
 * ad is ready, refreshing at Start and on each refreshRvStatusEvent. A click records the ad place,
 * sends an analytics event and requests the ad under RvKey, or shows a not-ready tip. Results come
 * back through rewardVideoResultEvent and are routed to OnRewardAc, then a store refresh on reward
 * or a failure tip otherwise.
 */
using System;
using UnityEngine;

namespace DrasaNex
{
    public class NorsalixAdsBtnRv : NorsalixCommButtonView
    {
        public NorsalixAdsManager adsManager { get { return NorsalixAdsManager.Instance; } }
        public NorsalixDialogManager dialogManager { get { return NorsalixDialogManager.Instance; } }
        #region 公开属性
        //可用ui
        public GameObject EnableUi;
        //不可用ui
        public GameObject DisableUi;
        //类型
        public string RvKey = "DebugRvBtn";

        //领取奖励的回调
        public Action<bool> OnRewardAc = (f) =>
        {
            //激励视频播放是否成功
        };
        //埋点
        public string AnalysisKey = "";
        #endregion
        // Start is called before the first frame update
        void Start()
        {
            UpdateUis();
            NorsalixEvents.rewardVideoResultEvent += OnRvResultEvent;
            NorsalixEvents.refreshRvStatusEvent += UpdateUis;
        }

        /// <summary>
        /// The events are static, so the handlers must be removed here or the destroyed button
        /// would keep receiving calls.
        /// </summary>
        private void OnDestroy()
        {
            NorsalixEvents.rewardVideoResultEvent -= OnRvResultEvent;
            NorsalixEvents.refreshRvStatusEvent -= UpdateUis;
        }

        void UpdateUis()
        {
            bool isOn = adsManager.IsRvReady;
            if (EnableUi != null)
            {
                EnableUi.SetActive(isOn);
            }
            if (DisableUi != null)
            {
                DisableUi.SetActive(!isOn);
            }
        }
        /// <summary>
        /// 点击播放激励视频
        /// </summary>
        public override void OnBtnClickEvent()
        {
            base.OnBtnClickEvent();
            // Set before the readiness check, so the place is recorded even when no ad is shown.
            NorsalixAnalysisManager.Instance.CurRvAdPlace = AnalysisKey;
            if (NorsalixAdsManager.Instance.IsRvReady)
            {
                //埋点
                var info = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "当前位置", NorsalixAnalysisManager.Instance.CurRvAdPlace}
                };
                NorsalixAnalysisManager.Instance.SendEventByDic("激励视频展示请求", info);

                adsManager.ShowRewardVideo(new AdsItemData(RvKey, 1));
            }
            else
            {
                //打开弹窗提示
                GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_not_ready"));
            }
        }

        void OnRvResultEvent(AdsItemData pData, bool isReward)
        {
            // Every live button hears each result, so only results requested under this button's
            // RvKey are handled; buttons sharing a key all react.
            if (pData.rvItemId != RvKey)
            {
                return;
            }
            // The caller's callback runs before the store refresh or failure tip.
            OnRewardAc.Invoke(isReward);
            if (isReward)
            {
                NorsalixEvents.refreshStoreItemEvent.Invoke();
            }
            else
            {
                GameTipManage.Instance.CreateTipPopup(GameLocalization.Get("txt_rv_tip_play_failed"));
            }
        }
    }
}

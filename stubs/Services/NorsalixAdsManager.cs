// Stand-in for the ad service (rewarded video, interstitial/page, full-screen and banner ads)
// behind DrasaNex.NorsalixAdsManager. There is no ad network: every ad asked for is shown at once
// and reported through NorsalixEvents as shown and completed, so the reward paths run.
using UnityEngine;

namespace DrasaNex
{
    public class NorsalixAdsManager
    {
        private static NorsalixAdsManager m_Instance;

        public static NorsalixAdsManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new NorsalixAdsManager();
                }
                return m_Instance;
            }
        }

        public bool EnableRv { get; set; } = true;
        public bool EnableFullScreenAd { get; set; } = true;
        public bool ShouldShowBanner { get; set; }

        public bool IsRvReady { get { return EnableRv; } }
        public bool IsFuScAdsReady { get { return EnableFullScreenAd; } }
        public bool IsPageAdsReady { get { return true; } }
        // Ads finish at once, so none is ever playing.
        public bool IsPlayingAds { get { return false; } }

        public void ShowRewardVideo(AdsItemData data)
        {
            Debug.Log("Ads: rewarded video " + data.rvItemId + " shown");
            NorsalixEvents.RvShowedEvent();
            NorsalixEvents.rewardVideoResultEvent(data, true);
        }

        public void ShowFullScreenAds(AdsItemData data)
        {
            Debug.Log("Ads: full-screen ad " + data.rvItemId + " shown");
            NorsalixEvents.FullScreenAdsShowedEvent();
            NorsalixEvents.fullScreenAdsResultAc(data, true);
        }

        public void ShowPageAds()
        {
            Debug.Log("Ads: page ad shown");
            NorsalixEvents.PageAdsShowedEvent();
        }

        public void ShowBanner()
        {
            Debug.Log("Ads: banner shown");
            NorsalixEvents.BannerShowEvent();
        }
    }
}

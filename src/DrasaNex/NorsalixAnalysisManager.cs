/*
 * Sends game analytics events to a list of back-ends built on first access. The Instance getter
 * creates the holder object, adds the manager and runs InitAnalysis before returning, so even the
 * first event reaches an initialized back-end. Every send goes through the list in order, and
 * EndAnalysis closes each back-end the same way.
 */
using System.Collections.Generic;
using NorsalixAnalysis;
using UnityEngine;

namespace DrasaNex
{
    /// <summary>
    /// 统计管理
    /// Created on first use, kept across scenes; starts the analytics SDKs and passes every event
    /// on to them. The Cur*AdPlace values are the placements the ad events are counted for.
    /// </summary>
    public class NorsalixAnalysisManager : MonoBehaviour
    {
        private static NorsalixAnalysisManager m_Instance;

        public static NorsalixAnalysisManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    GameObject tObj = new GameObject("NorsalixAnalysisManager");
                    // Without this, a scene load would destroy the back-ends, and the next
                    // Instance call would build and initialize a second set.
                    DontDestroyOnLoad(tObj);
                    m_Instance = tObj.AddComponent<NorsalixAnalysisManager>();
                    // Runs inside the getter, before m_Instance is handed out, so callers never
                    // see a manager with an empty list.
                    m_Instance.InitAnalysis();
                }
                return m_Instance;
            }
        }

        private readonly List<NorsalixAnalysisBase> m_Analysis = new List<NorsalixAnalysisBase>();

        //当前激励视频位置
        public string CurRvAdPlace { get; set; } = "";
        //当前Banner位置
        public string CurBannerAdPlace { get; set; } = "";
        //当前插屏位置
        public string CurPageAdPlace { get; set; } = "";
        //当前全屏广告位置
        public string CurFullScreenAdPlace { get; set; } = "";

        private void InitAnalysis()
        {
            // The back-end is a component on the manager's own object, so it lives and dies with
            // the manager.
            m_Analysis.Add(gameObject.AddComponent<GameTalkingDataControl>());
            foreach (NorsalixAnalysisBase tAnalysis in m_Analysis)
            {
                tAnalysis.InitAnalysis();
            }
        }

        #region 发送事件
        public void SendEvent(string pKey)
        {
            foreach (NorsalixAnalysisBase tAnalysis in m_Analysis)
            {
                // The log flag is read on every send, so changing it in GlobalSettingData affects
                // the very next event.
                tAnalysis.SendEvent(pKey, GlobalSettingData.Instance.EnableAnalysisLog);
            }
        }

        public void SendEventByDic(string pKey, Dictionary<string, string> pDic)
        {
            foreach (NorsalixAnalysisBase tAnalysis in m_Analysis)
            {
                tAnalysis.SendEventByDic(pKey, pDic, GlobalSettingData.Instance.EnableAnalysisLog);
            }
        }

        /// <summary>
        /// 结束统计，GameManager销毁时调用
        /// </summary>
        public void EndAnalysis()
        {
            foreach (NorsalixAnalysisBase tAnalysis in m_Analysis)
            {
                tAnalysis.EndAnalysis();
            }
        }
        #endregion
    }
}

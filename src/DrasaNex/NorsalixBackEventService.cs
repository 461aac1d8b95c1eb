using System.Collections.Generic;
using UnityEngine;

namespace DrasaNex
{
    /// <summary>
    /// 返回键服务
    /// Reads the back key each frame and offers it to the listeners, newest first, until one returns
    /// true. Created on first use and kept across scenes.
    /// </summary>
    public class NorsalixBackEventService : MonoBehaviour
    {
        private static NorsalixBackEventService m_Instance;

        public static NorsalixBackEventService Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    GameObject tObj = new GameObject("NorsalixBackEventService");
                    DontDestroyOnLoad(tObj);
                    m_Instance = tObj.AddComponent<NorsalixBackEventService>();
                }
                return m_Instance;
            }
        }

        private readonly List<IBackEventLister> m_Listeners = new List<IBackEventLister>();

        #region 监听
        public void AddListener(IBackEventLister pListener)
        {
            m_Listeners.Remove(pListener);
            m_Listeners.Add(pListener);
        }

        public void RemoveListener(IBackEventLister pListener)
        {
            m_Listeners.Remove(pListener);
        }
        #endregion

        #region 每帧检查
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ProcessBackKey();
            }
        }

        private void ProcessBackKey()
        {
            // Destroyed listeners (a closed scene's objects) are dropped first.
            m_Listeners.RemoveAll(l => l is Object && (Object)l == null);
            // A copy, since a listener may remove itself while handling the key.
            List<IBackEventLister> tListeners = new List<IBackEventLister>(m_Listeners);
            for (int i = tListeners.Count - 1; i >= 0; i--)
            {
                if (tListeners[i].ProcessBackKeyEvent())
                {
                    break;
                }
            }
        }
        #endregion
    }
}

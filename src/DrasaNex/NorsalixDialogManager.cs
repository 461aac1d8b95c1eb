using System.Collections.Generic;
using UnityEngine;

namespace DrasaNex
{
    /// <summary>
    /// 弹窗管理
    /// Opens dialog prefabs from Resources under the object tagged "PopupParent" and keeps the open
    /// ones. Each open dialog listens to the back key; the newest one gets it first.
    /// </summary>
    public class NorsalixDialogManager
    {
        private static NorsalixDialogManager m_Instance;

        public static NorsalixDialogManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new NorsalixDialogManager();
                }
                return m_Instance;
            }
        }

        private readonly List<NorsalixPopupBase> m_Dialogs = new List<NorsalixPopupBase>();

        /// <summary>
        /// 是否有打开的弹窗
        /// </summary>
        public bool hasPopup
        {
            get
            {
                m_Dialogs.RemoveAll(d => d == null);
                return m_Dialogs.Count > 0;
            }
        }

        /// <summary>
        /// 创建弹窗
        /// </summary>
        /// <param name="pPath">Resources下的弹窗预制体路径</param>
        /// <param name="pPlayAnim">是否播放弹出动画</param>
        public GameObject CreateNewDialog(string pPath, bool pPlayAnim = true)
        {
            Transform tParent = GameObject.FindWithTag("PopupParent").transform;
            GameObject tObj = Object.Instantiate(Resources.Load<GameObject>(pPath), tParent, false);
            NorsalixPopupBase tPopup = tObj.GetComponent<NorsalixPopupBase>();
            if (tPopup != null)
            {
                tPopup.playAnim = pPlayAnim;
                m_Dialogs.Add(tPopup);
                NorsalixBackEventService.Instance.AddListener(tPopup);
            }
            return tObj;
        }

        /// <summary>
        /// 弹窗关闭时移除
        /// </summary>
        public void RemoveDialog(NorsalixPopupBase pPopup)
        {
            if (m_Dialogs.Remove(pPopup))
            {
                NorsalixBackEventService.Instance.RemoveListener(pPopup);
            }
        }
    }
}

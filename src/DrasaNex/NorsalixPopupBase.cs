using UnityEngine;

namespace DrasaNex
{
    /// <summary>
    /// 弹窗基类
    /// Dialogs are opened by NorsalixDialogManager.CreateNewDialog, which also enters them in the
    /// back-key order. Buttons below the dialog report their names to ClickChildBtn.
    /// </summary>
    public class NorsalixPopupBase : MonoBehaviour, IBackEventLister
    {
        //打开时是否播放弹出动画，由CreateNewDialog设置
        [HideInInspector]
        public bool playAnim = true;

        private bool m_Closed;

        #region 启动和销毁
        void Start()
        {
            ProcessStart();
        }

        void OnDestroy()
        {
            // Also covers dialogs destroyed with their scene, not through DestroyPopup.
            NorsalixDialogManager.Instance.RemoveDialog(this);
        }
        #endregion

        #region 弹窗处理
        /// <summary>
        /// 子类重载，初始化界面；子类先调用基类
        /// </summary>
        public virtual void ProcessStart()
        {
            if (playAnim)
            {
                // Unscaled time, so the dialog still opens while timeScale is 0.
                transform.localScale = Vector3.one * 0.5f;
                LeanTween.scale(gameObject, Vector3.one, 0.2f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeOutBack);
            }
        }

        /// <summary>
        /// 关闭弹窗，只生效一次
        /// </summary>
        public virtual void ClosePopup()
        {
            if (m_Closed)
            {
                return;
            }
            m_Closed = true;
            DestroyPopup();
        }

        /// <summary>
        /// 销毁弹窗；离开弹窗列表后hasPopup立即不再计入
        /// </summary>
        public virtual void DestroyPopup()
        {
            NorsalixDialogManager.Instance.RemoveDialog(this);
            Destroy(gameObject);
        }

        /// <summary>
        /// 返回键关闭弹窗并拦截该事件
        /// </summary>
        public virtual bool ProcessBackKeyEvent()
        {
            ClosePopup();
            return true;
        }

        /// <summary>
        /// 子按钮点击，pName为按钮名字
        /// </summary>
        public virtual void ClickChildBtn(string pName)
        {
            if (pName == "CloseBtn")
            {
                ClosePopup();
            }
        }
        #endregion
    }
}

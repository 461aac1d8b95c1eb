/*
 * A UI button that opens either the privacy policy page or the terms of service page through
 * GamePolicyPopup. Which page it opens depends on the type chosen in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DrasaNex
{
    /// <summary>
    /// 打开隐私政策或服务条款页面
    /// </summary>
    public class GameSystemServiceBtn : NorsalixCommButtonView
    {
        enum SystemBtnType
        {
            PrivacyPolicy,
            Service
        }

        [SerializeField]
        private SystemBtnType m_CurBtnType;

        #region 按钮事件
        /// <summary>
        /// 处理点击后的逻辑
        /// </summary>
        public override void OnBtnClickEvent()
        {
            base.OnBtnClickEvent();

            // The base click handling always runs first. The inspector-set type then picks the
            // page, and any other value opens nothing.
            switch (m_CurBtnType)
            {
                case SystemBtnType.PrivacyPolicy:
                    GamePolicyPopup.OpenPolicyPage();
                    break;
                case SystemBtnType.Service:
                    GamePolicyPopup.OpenServicePage();
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}

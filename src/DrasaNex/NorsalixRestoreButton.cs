/*
 * A restore-purchases button that hides itself at start when running on Android. Clicking it runs
 * only the base button handling.
 */
using UnityEngine;


namespace DrasaNex
{
    /// <summary>
    /// 恢复购买
    /// </summary>
    public class NorsalixRestoreButton : NorsalixCommButtonView
    {
        #region 启动
        /// <summary>
        /// 安卓平台下隐藏
        /// </summary>
        void Start()
        {
            this.gameObject.SetActive(Application.platform != RuntimePlatform.Android);
        }
        #endregion

        #region 按钮事件
        /// <summary>
        /// 子类重载，处理点击后的逻辑
        /// </summary>
        public override void OnBtnClickEvent()
        {
            base.OnBtnClickEvent();
        }
        #endregion
    }
}

using UnityEngine;


namespace DrasaNex
{
    /// <summary>
    /// 重置iAP
    /// </summary>
    public class NorsalixGodButton : NorsalixCommButtonView
    {

        #region 启动
        /// <summary>
        /// 仅调试模式下显示
        /// </summary>
        void Start()
        {
            // Hidden unless in debug mode. Start runs once, so changing isDebugMode later does not
            // show it.
            this.gameObject.SetActive(GlobalSettingData.Instance.isDebugMode);
        }
        #endregion

        #region 按钮事件
        /// <summary>
        /// 子类重载，处理点击后的逻辑
        /// </summary>
        public override void OnBtnClickEvent()
        {
            base.OnBtnClickEvent();
            GameData.Instance.SaveSettingData();
            foreach (var kv in GameData.Instance.GetStoreProductsDic)
            {
            }
            // Store views listening to this event redraw, including NorsalixLockStateHelper.
            NorsalixEvents.refreshStoreItemEvent();
        }
        #endregion


    }
}

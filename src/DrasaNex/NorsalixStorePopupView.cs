/*
 * A popup that pops in by scaling a wrapper from zero when it starts. On request it shrinks away
 * and then destroys its GameObject. It listens for named button clicks from Awake until OnDestroy,
 * and subclasses can add start and destroy steps through ProcessStart and ProcessDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrasaNex
{
    public class NorsalixStorePopupView : MonoBehaviour
    {
        public bool handleDisappear = true;
        public bool ignoreTimeScale = true;

        public GameObject scaleParent;
        public GameObject uiParent;
        public GameObject restoreButton;

        #region 加载和卸载
        void Awake()
        {
            NorsalixEvents.uiButtonClickEvent += ProcessNameButtonClickEvent;
        }

        void OnDestroy()
        {
            NorsalixEvents.uiButtonClickEvent -= ProcessNameButtonClickEvent;

            ProcessDestroy();
        }
        protected virtual void ProcessDestroy() { }
        #endregion

        #region 行为处理
        void Start()
        {
            ProcessStart();
        }

        protected virtual void ProcessStart()
        {
            if (GameData.Instance.resetPopupPos)
            {
                scaleParent.transform.position = uiParent.transform.position;
            }

            // By default reparenting keeps uiParent's world placement. Once uiParent is a child,
            // scaling scaleParent scales the whole popup.
            uiParent.transform.SetParent(scaleParent.transform);

            // The popup starts at zero scale before a 0.4-second ease-out-back pop-in.
            // ignoreTimeScale lets the tween run while Time.timeScale is 0.
            scaleParent.transform.localScale = Vector3.zero;
            restoreButton.SetActive(false);
            AppearSelfView();

        }
        #endregion

        #region 动画
        /// <summary>
        /// 淡入弹出界面
        /// </summary>
        private void AppearSelfView()
        {
            LeanTween.scale(scaleParent, Vector3.one, 0.4f).setIgnoreTimeScale(ignoreTimeScale).setEase(LeanTweenType.easeOutBack);
        }

        /// <summary>
        /// 消失弹出界面
        /// </summary>
        public void DisappearPopupView()
        {
            // When handleDisappear is false, this call does nothing.
            if (handleDisappear)
            {
                DisappearSelfView();
            }
        }

        /// <summary>
        /// 淡出弹出界面
        /// </summary>
        private void DisappearSelfView()
        {
            // Destroying the GameObject at the end of the shrink triggers OnDestroy, which
            // unsubscribes and then runs ProcessDestroy.
            LeanTween.scale(scaleParent, Vector3.zero, 0.4f).setIgnoreTimeScale(ignoreTimeScale).setEase(LeanTweenType.easeInBack).setOnComplete(DestroySelf);
        }

        /// <summary>
        /// 销毁弹出界面
        /// </summary>
        public void DestroySelf()
        {
            Destroy(this.gameObject);
        }
        #endregion

        #region UI事件
        /// <summary>
        /// 处理按键点击消息
        /// </summary>
        /// <param name="pName"></param>
        private void ProcessNameButtonClickEvent(string pName)
        {
            switch (pName)
            {
                case "RestoreButton":
                    break;
            }
        }
        #endregion
    }
}

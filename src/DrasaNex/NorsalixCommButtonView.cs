using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DrasaNex
{
    /// <summary>
    /// 通用按钮
    /// A click runs OnBtnClickEvent: it raises OnClickAc and NorsalixEvents.uiButtonClickEvent with
    /// the button's name, then hands the name to the nearest ClickChildBtn(string) above the button
    /// (a dialog or GameManager), which decides what the button does.
    /// </summary>
    public class NorsalixCommButtonView : MonoBehaviour, IPointerClickHandler
    {
        //点击回调
        public Action OnClickAc;

        public void OnPointerClick(PointerEventData eventData)
        {
            OnBtnClickEvent();
        }

        #region 按钮事件
        /// <summary>
        /// 子类重载，处理点击后的逻辑；子类先调用基类
        /// </summary>
        public virtual void OnBtnClickEvent()
        {
            if (OnClickAc != null)
            {
                OnClickAc();
            }
            NorsalixEvents.uiButtonClickEvent(gameObject.name);
            SendClickToParent();
        }

        /// <summary>
        /// Only the nearest parent that has ClickChildBtn(string) gets the name; classes declare it
        /// without a common base (NorsalixPopupBase, GameManager), so it is found by name.
        /// </summary>
        private void SendClickToParent()
        {
            for (Transform tParent = transform.parent; tParent != null; tParent = tParent.parent)
            {
                foreach (MonoBehaviour tBehaviour in tParent.GetComponents<MonoBehaviour>())
                {
                    MethodInfo tMethod = tBehaviour.GetType().GetMethod("ClickChildBtn", new Type[] { typeof(string) });
                    if (tMethod != null)
                    {
                        tMethod.Invoke(tBehaviour, new object[] { gameObject.name });
                        return;
                    }
                }
            }
        }
        #endregion
    }
}

/*
 * A debug button whose text is blanked at start. A rapid run of taps starts a five-second
 * on-screen countdown and then forces a native crash through Unity's Utils.ForceCrash. The crash
 * category is picked at random from four.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.Diagnostics;

namespace DrasaNex
{
    /// <summary>
    /// 强制崩溃
    /// </summary>
    public class NorsalixCrashButton : NorsalixCommButtonView
    {
        //点击次数
        public int TapCount = 6;
        //一定时间内超过次数达到后触发强制崩溃
        public float DurationCount = 0.8f;

        //计时
        private float m_TimeCount;
        //计数
        private int m_Count;

        #region 启动
        /// <summary>
        /// 清空按钮文字
        /// </summary>
        void Start()
        {
            GetComponent<Text>().text = "";
        }
        #endregion

        #region 点击按钮事件
        /// <summary>
        /// 子类重载，处理点击后的逻辑
        /// </summary>
        public override void OnBtnClickEvent()
        {
            base.OnBtnClickEvent();

            Debug.LogError("NorsalixCrashView " + m_Count);
            //点击在时间阈值内[m_TimeCount,m_TimeCount+DurationCount)
            if (m_TimeCount > Time.time)
            {
                // Each tap inside the window extends the deadline by DurationCount from now. Taps
                // therefore only need to be that close to the previous one, not all fit in one
                // span.
                m_TimeCount = Time.time + DurationCount;
                m_Count++;
                //点击超过TapCount次后触发强制崩溃
                if (m_Count > TapCount)
                {
                    // The first tap resets the count to 0. With TapCount 6, the crash starts on
                    // the eighth tap in a row, when the count reaches 7.
                    StartCoroutine(ProcessCrash());
                }
            }
            else
            {
                //计时重置
                m_TimeCount = Time.time + DurationCount;
                m_Count = 0;
            }
        }
        #endregion

        #region 触发强制崩溃
        /// <summary>
        /// 触发强制崩溃
        /// </summary>
        /// <returns></returns>
        IEnumerator ProcessCrash()
        {
            // Disabling the EventSystem blocks UI input for the countdown. This object's Text
            // shows the chosen category and the seconds left.
            EventSystem.current.enabled = false;
            Text tText = GetComponent<Text>();
            ForcedCrashCategory[] tCategories = { ForcedCrashCategory.Abort, ForcedCrashCategory.AccessViolation, ForcedCrashCategory.FatalError, ForcedCrashCategory.PureVirtualFunction };
            ForcedCrashCategory tCate = tCategories[Random.Range(0, tCategories.Length)];
            for (int i = 5; i > 0; i--)
            {
                tText.text = string.Format("即将强制崩溃！原因：{0} 倒计时：{1}", tCate, i);
                yield return new WaitForSeconds(1);
            }
            // In the editor the countdown runs but no crash follows.
            if (!Application.isEditor)
            {
                Utils.ForceCrash(tCate);
            }
        }
        #endregion
    }
}

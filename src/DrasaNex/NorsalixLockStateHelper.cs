/*
 * Shows the lock state of an item from its LockStateData. Every panel is hidden first, and the
 * price panel is shown again only for a priced, not yet unlocked type-0 item. The resulting type
 * is kept in curLockType, where -1 means unlocked. After InitLockData, the display refreshes
 * whenever the reward-video status or store item events fire, and OnDestroy removes both
 * subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrasaNex
{
    public class NorsalixLockStateHelper : MonoBehaviour
    {
        #region 属性和变量
        public LockStateData lockData;

        public GameObject iapPanel;
        public GameObject pricePanel;
        public Text priceText;

        public GameObject rvUi;

        protected int curLockType;


        /// <summary>
        /// 初始化解锁条件UI
        /// </summary>
        /// <param name="pTarget"></param>
        /// <param name="pLockData"></param>
        /// <returns></returns>
        public NorsalixLockStateHelper AddLockStateHelper(GameObject pTarget, LockStateData pLockData)
        {
            // Adds a fresh component to pTarget and sets only its data. It neither refreshes the
            // UI nor subscribes to the events; InitLockData does both.
            NorsalixLockStateHelper tLock = pTarget.AddComponent<NorsalixLockStateHelper>();
            tLock.lockData = pLockData;
            return tLock;
        }

        /// <summary>
        /// 上锁类型
        /// </summary>
        public int lockType { get { return curLockType; } }
        #endregion

        #region 加载和清理
        /// <summary>
        /// 加载
        /// </summary>
        void Start()
        {
        }

        /// <summary>
        /// 销毁
        /// </summary>
        void OnDestroy()
        {
            NorsalixEvents.refreshRvStatusEvent -= UpdateLockState;
            NorsalixEvents.refreshStoreItemEvent -= UpdateLockState;
        }
        #endregion

        #region 外部方法
        /// <summary>
        /// 初始化UI
        /// </summary>
        public virtual void InitLockData(LockStateData pLockData)
        {
            lockData = pLockData;
            // The UI refreshes before subscribing. pLockData must be non-null, because
            // UpdateLockState reads it without a check.
            UpdateLockState();
            //添加通知
            NorsalixEvents.refreshRvStatusEvent += UpdateLockState;
            NorsalixEvents.refreshStoreItemEvent += UpdateLockState;
        }


        /// <summary>
        /// 判断是否已经解锁
        /// </summary>
        /// <returns></returns>
        public virtual bool IsLocked()
        {
            // Missing data counts as unlocked. Otherwise only -1 means unlocked, so types 1 and 2,
            // which UpdateLockState leaves unchanged, count as locked.
            if (lockData == null)
            {
                return false;
            }

            return !(curLockType == -1);
        }
        #endregion

        #region 内部处理
        /// <summary>
        /// 更新Ui显示
        /// 子类可重载
        /// </summary>
        protected virtual void UpdateLockState()
        {
            SetUiActive(iapPanel, false);
            SetUiActive(pricePanel, false);
            SetUiActive(rvUi, false);
            SetPriceText();

            curLockType = lockData.lockType;
            switch (lockData.lockType)
            {
                case 0:
                    // Example: with price 50 and a uniqId missing from tempUnlockedList, the price
                    // panel shows "50" and the type stays 0 (locked). With price 0, or an id
                    // already in the list, the type becomes -1 and all panels stay hidden.
                    if (lockData.price > 0 && !GameData.Instance.tempUnlockedList.Contains(lockData.uniqId))
                    {
                        SetUiActive(pricePanel, true);
                        SetPriceText();
                        break;
                    }
                    else
                    {
                        curLockType = -1;
                    }

                    break;
                case 1:
                case 2:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 隐藏或显示Ui元素
        /// </summary>
        /// <param name="pUi"></param>
        /// <param name="pActive"></param>
        private void SetUiActive(GameObject pUi, bool pActive)
        {
            // The null check lets any panel reference stay unassigned in the inspector.
            if (pUi == null)
            {
                return;
            }

            pUi.SetActive(pActive);
        }
        /// <summary>
        /// 设置价格
        /// </summary>
        private void SetPriceText()
        {
            if (priceText == null)
            {
                return;
            }
            priceText.text = lockData.price.ToString();
        }

        /// <summary>
        /// 尝试立即解锁
        /// </summary>
        public virtual void TryUnlock()
        {
            switch (curLockType)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
            }
        }
        #endregion
    }
}

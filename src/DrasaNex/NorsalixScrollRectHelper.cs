/*
 * Snaps a ScrollRect's content so that one child sits on this object's pivot. InitScroll must run
 * first: it fetches the ScrollRect and its content, sets the item range, and jumps straight to the
 * start item. When a drag ends, the nearest child is picked and Update eases the content toward
 * it. MovePos steps by a relative count. Each new target also invokes curItemChangeAc with the
 * index.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DrasaNex
{
    public class NorsalixScrollRectHelper : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IEndDragHandler
    {
        private enum CheckAxis
        {
            Hor,
            Ver
        }

        private ScrollRect scrollRect;

        private Vector3 curPos;

        private Transform gridTrans;

        private int curIndex;
        
        private int maxIndex = 10;

        private bool checkSpeed;

        public int getCurIndex
        {
            get { return curIndex; }
        }

        public float limitSpeed = 200f;

        public Action<int> curItemChangeAc = (int f) => { };


        void Start()
        {
        }

        void Update()
        {
            if(scrollRect == null || !checkSpeed)
            {
                return;
            }

            // Each frame closes a deltaTime*10 share of the remaining gap, about a sixth at 60
            // fps. The content snaps exactly once the squared distance drops below 0.00005.
            gridTrans.position = Vector3.Lerp(gridTrans.position, curPos, Time.deltaTime * 10);
            if(Vector3.SqrMagnitude(gridTrans.position - curPos) < 0.00005f)
            {
                gridTrans.position = curPos;
                checkSpeed = false;
            }
        }
        
        #region 初始化
        /// <summary>
        /// pIndex is used as given, so it must be a valid child index.
        /// </summary>
        public void InitScroll(int pIndex = 0)
        {
            scrollRect = this.GetComponent<ScrollRect>();
            gridTrans = scrollRect.content;
            maxIndex = gridTrans.childCount - 1;
            curIndex = pIndex;
            CalculatePos();
            gridTrans.position = curPos;
        }
        #endregion

        #region 拖动事件
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Easing stops so the content follows the drag instead of being pulled back.
            checkSpeed = false;
        }
        #endregion

        #region 滑动事件
        public void OnEndDrag(PointerEventData eventData)
        {
            scrollRect.OnEndDrag(eventData);

            // Inertia and velocity are cleared so that only the easing in Update moves the content
            // after release. Inertia stays off afterward.
            scrollRect.inertia = false;
            scrollRect.velocity = Vector2.zero;

            checkSpeed = true;
            // Squared distances: any child beats the start value, so the nearest one is picked
            // however far it lies from the pivot; with no children the content eases back to the
            // previous target.
            float minValue = float.MaxValue;
            Vector3 mid = transform.TransformPoint(Vector3.zero);
            int minIndex = -1;
            for (int i = 0; i < (maxIndex + 1); i++)
            {
                float tempValue = Vector3.SqrMagnitude(gridTrans.GetChild(i).position - mid);
                if (tempValue < minValue)
                {
                    minValue = tempValue;
                    minIndex = i;
                }
            }

            if (minIndex >= 0)
            {
                curIndex = minIndex;
                CalculatePos();
                checkSpeed = true;
            }
        }
        #endregion

        #region 切换
        public void MovePos(int pIndex)
        {
            // Steps from the current item and clamps. At index 3 in 0..4, MovePos(2) lands on 4
            // and MovePos(-5) lands on 0.
            curIndex = Mathf.Clamp(curIndex + pIndex, 0, maxIndex);
            CalculatePos();
            checkSpeed = true;
        }
        #endregion

        #region 切换
        /// <summary>
        /// Sets the target so the chosen child lands on the pivot. With pivot x 0, child x 300 and
        /// content x 100, the target is x -200. The callback fires on every call, even when the
        /// index has not changed.
        /// </summary>
        private void CalculatePos()
        {
            Vector3 itemPos = gridTrans.GetChild(curIndex).position;
            Vector3 mid = transform.TransformPoint(Vector3.zero);
            curPos = gridTrans.position + mid - itemPos;

            if (curItemChangeAc != null)
            {
                curItemChangeAc(curIndex);
            }
        }
        #endregion
    }
}

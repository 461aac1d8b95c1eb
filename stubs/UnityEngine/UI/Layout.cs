// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine): LayoutGroup, GridLayoutGroup (lays out its active children each frame,
// from the upper left, row by row), RectOffset and ScrollRect (a drag moves the content).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] private RectOffset m_Padding = new RectOffset();

        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }

        // Unity lays out before drawing, after the scripts' LateUpdate; the next tap sees it either way.
        private void LateUpdate() { SetLayout(); }

        protected abstract void SetLayout();

        protected List<RectTransform> ActiveChildren()
        {
            var tList = new List<RectTransform>();
            for (int i = 0; i < transform.childCount; i++)
                if (transform.GetChild(i) is RectTransform tChild && tChild.gameObject.activeSelf) tList.Add(tChild);
            return tList;
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] private Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] private Vector2 m_Spacing = Vector2.zero;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }

        // As many cells across as the width holds (at least one), starting at the padded upper-left corner; each child
        // gets the cell's size, its pivot placed in the cell.
        protected override void SetLayout()
        {
            if (!(transform is RectTransform tSelf)) return;
            Rect tRect = tSelf.rect;
            RectOffset tPad = padding ?? new RectOffset();
            float tStepX = m_CellSize.x + m_Spacing.x, tStepY = m_CellSize.y + m_Spacing.y;
            int tAcross = tStepX <= 0 ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt((tRect.width - tPad.horizontal + m_Spacing.x + 0.001f) / tStepX));
            List<RectTransform> tChildren = ActiveChildren();
            for (int i = 0; i < tChildren.Count; i++)
            {
                RectTransform tChild = tChildren[i];
                tChild.sizeDelta = m_CellSize;
                float tX = tRect.xMin + tPad.left + tStepX * (i % tAcross) + m_CellSize.x * tChild.pivot.x;
                float tY = tRect.yMax - tPad.top - tStepY * (i / tAcross) - m_CellSize.y * (1f - tChild.pivot.y);
                tChild.localPosition = new Vector3(tX, tY, tChild.localPosition.z);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private bool m_Inertia = true;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
        public Vector2 velocity { get; set; }

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        // The UI camera maps one pixel to one world unit, so the content follows the pointer by its screen delta.
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive() || m_Content == null) return;
            Vector2 tDelta = eventData.delta;
            m_Content.position += new Vector3(m_Horizontal ? tDelta.x : 0f, m_Vertical ? tDelta.y : 0f, 0f);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}

namespace UnityEngine
{
    [System.Serializable]
    public class RectOffset
    {
        [SerializeField] private int m_Left;
        [SerializeField] private int m_Right;
        [SerializeField] private int m_Top;

        public RectOffset() { }

        public int left { get { return m_Left; } set { m_Left = value; } }
        public int top { get { return m_Top; } set { m_Top = value; } }
        public int horizontal { get { return m_Left + m_Right; } }
    }
}

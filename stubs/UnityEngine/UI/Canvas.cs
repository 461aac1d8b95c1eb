// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): Canvas, CanvasGroup, RectTransformUtility and the UI geometry the event system and the driver share.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        [SerializeField] private bool m_OverrideSorting;
        [SerializeField] private int m_SortingOrder;
        private Camera m_Camera;

        public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
        public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : (Vector2)worldPoint;
        }

        // The rect lies around the object's world position as its pivot says and measures sizeDelta times the lossy scale;
        // the camera maps one world unit to one pixel, so only the centre goes through it.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null) return false;
            Vector2 tCentre = WorldToScreenPoint(cam, rect.TransformPoint(rect.rect.center));
            Vector3 tScale = UIGeometry.LossyScale(rect);
            float tHalfW = Mathf.Abs(rect.sizeDelta.x * tScale.x) / 2f, tHalfH = Mathf.Abs(rect.sizeDelta.y * tScale.y) / 2f;
            return Mathf.Abs(screenPoint.x - tCentre.x) <= tHalfW && Mathf.Abs(screenPoint.y - tCentre.y) <= tHalfH;
        }
    }
}

namespace UnityEngine.UI
{
    // Shared by EventSystem.RaycastAll and the Driver.
    internal static class UIGeometry
    {
        // Camera of the object's canvas: the first Canvas above with a worldCamera, else Camera.main, else none (world = screen).
        public static Camera EventCamera(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas tCanvas = t.GetComponent<Canvas>();
                if (tCanvas != null && tCanvas.worldCamera != null) return tCanvas.worldCamera;
            }
            return Camera.main;
        }

        // The centre of the object's rect (its position when it has none).
        public static Vector2 ScreenPosition(GameObject go)
        {
            Vector3 tCentre = go.transform is RectTransform tRect ? tRect.TransformPoint(tRect.rect.center) : go.transform.position;
            return RectTransformUtility.WorldToScreenPoint(EventCamera(go), tCentre);
        }

        public static Vector3 LossyScale(Transform t)
        {
            Vector3 tScale = Vector3.one;
            for (; t != null; t = t.parent)
                tScale = new Vector3(tScale.x * t.localScale.x, tScale.y * t.localScale.y, tScale.z * t.localScale.z);
            return tScale;
        }

        public static bool IsUnder(Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (t == root) return true;
            return false;
        }

        // Sorting order of the nearest canvas that overrides sorting, else of the outermost canvas.
        public static int SortingOrder(GameObject go)
        {
            int tOrder = 0;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas tCanvas = t.GetComponent<Canvas>();
                if (tCanvas == null) continue;
                if (tCanvas.overrideSorting) return tCanvas.sortingOrder;
                tOrder = tCanvas.sortingOrder;
            }
            return tOrder;
        }

        // As Graphic.Raycast: every enabled CanvasGroup up the chain must block raycasts; the walk stops after a group
        // that ignores its parents or at a canvas that overrides sorting.
        public static bool GroupsBlockRaycasts(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup tGroup = t.GetComponent<CanvasGroup>();
                if (tGroup != null && tGroup.enabled)
                {
                    if (!tGroup.blocksRaycasts) return false;
                    if (tGroup.ignoreParentGroups) return true;
                }
                Canvas tCanvas = t.GetComponent<Canvas>();
                if (tCanvas != null && tCanvas.overrideSorting) return true;
            }
            return true;
        }

        // Active scene objects in drawing order: roots in creation order, each followed by its children in sibling order.
        public static List<GameObject> DrawOrder()
        {
            var tList = new List<GameObject>();
            foreach (GameObject tGo in EngineLoop.AllGameObjects)
                if (tGo != null && tGo.transform.parent == null && tGo != EngineLoop.AssetRoot) AddActive(tGo.transform, tList);
            return tList;
        }

        private static void AddActive(Transform t, List<GameObject> list)
        {
            if (!t.gameObject.activeSelf) return;
            list.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++) AddActive(t.GetChild(i), list);
        }

        public static string PathOf(Transform t)
        {
            string tPath = t.name;
            for (t = t.parent; t != null; t = t.parent) tPath = t.name + "/" + tPath;
            return tPath;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine.EventSystems): EventSystem (current, RaycastAll over the UI Graphics), UIBehaviour, input modules, RaycastResult.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public abstract class BaseInputModule : UIBehaviour { }
    public class StandaloneInputModule : BaseInputModule { }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public int depth;
        public int sortingOrder;
        public override string ToString() { return "Name: " + gameObject; }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        // The newest enabled EventSystem; null when every one is disabled or inactive.
        public static EventSystem current
        {
            get
            {
                for (int i = s_Systems.Count - 1; i >= 0; i--)
                {
                    if (s_Systems[i] == null) { s_Systems.RemoveAt(i); continue; }
                    if (s_Systems[i].isActiveAndEnabled) return s_Systems[i];
                }
                return null;
            }
            set { if (value != null) { s_Systems.Remove(value); s_Systems.Add(value); } }
        }

        public EventSystem() { s_Systems.Add(this); }

        private void OnEnable() { current = this; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            raycastResults.AddRange(RaycastAt(eventData.position, null));
        }

        // Active, enabled raycast-target Graphics whose rect holds the point and whose CanvasGroups block raycasts,
        // topmost first (higher canvas sorting order, then later in drawing order). Objects under ignore are skipped.
        internal static List<RaycastResult> RaycastAt(Vector2 screenPoint, GameObject ignore)
        {
            var tHits = new List<RaycastResult>();
            int tDepth = 0;
            foreach (GameObject tGo in UIGeometry.DrawOrder())
            {
                tDepth++;
                if (ignore != null && UIGeometry.IsUnder(tGo.transform, ignore.transform)) continue;
                foreach (Graphic tGraphic in tGo.GetComponents<Graphic>())
                {
                    if (!tGraphic.enabled || !tGraphic.raycastTarget) continue;
                    if (!RectTransformUtility.RectangleContainsScreenPoint(tGraphic.transform as RectTransform, screenPoint, UIGeometry.EventCamera(tGo))) continue;
                    if (!UIGeometry.GroupsBlockRaycasts(tGo)) continue;
                    tHits.Add(new RaycastResult { gameObject = tGo, depth = tDepth, sortingOrder = UIGeometry.SortingOrder(tGo) });
                    break;
                }
            }
            tHits.Sort((a, b) => a.sortingOrder != b.sortingOrder ? b.sortingOrder.CompareTo(a.sortingOrder) : b.depth.CompareTo(a.depth));
            return tHits;
        }
    }
}

// Stands in for UnityEngine.EventSystems.EventSystem: UI raycasts over screen-space graphics, and a tap's click.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        // The active EventSystem of the scene.
        public static EventSystem current
        {
            get
            {
                foreach (EventSystem es in FindObjectsOfType<EventSystem>())
                    if (es.isActiveAndEnabled) return es;
                return null;
            }
        }

        // Active graphics that take raycasts, under an enabled screen-space canvas, whose screen rect holds the
        // point; topmost first: higher canvas sorting order, then later in hierarchy order.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<(Graphic g, int order, List<int> path)>();
            Vector2 p = eventData.position;
            foreach (Graphic g in FindObjectsOfType<Graphic>())
            {
                if (!g.isActiveAndEnabled || !g.raycastTarget || g.rectTransform == null) continue;
                Canvas canvas = g.canvas;
                if (canvas == null || !canvas.isActiveAndEnabled || canvas.renderMode == RenderMode.WorldSpace) continue;
                Vector3[] c = new Vector3[4];
                g.rectTransform.GetWorldCorners(c);
                float minX = Mathf.Min(c[0].x, c[2].x), maxX = Mathf.Max(c[0].x, c[2].x);
                float minY = Mathf.Min(c[0].y, c[2].y), maxY = Mathf.Max(c[0].y, c[2].y);
                if (p.x < minX || p.x > maxX || p.y < minY || p.y > maxY) continue;
                hits.Add((g, canvas.sortingOrder, HierarchyPath(g.transform)));
            }
            hits.Sort((a, b) => a.order != b.order ? b.order.CompareTo(a.order) : ComparePaths(b.path, a.path));
            foreach (var h in hits) raycastResults.Add(new RaycastResult { gameObject = h.g.gameObject });
        }

        // A tap clicks the Button on the topmost hit or its nearest parent that has one.
        internal static void Tap(Vector2 screenPoint)
        {
            EventSystem es = current;
            if (es == null) return;
            var ped = new PointerEventData(es) { position = screenPoint };
            var hits = new List<RaycastResult>();
            es.RaycastAll(ped, hits);
            if (hits.Count == 0) return;
            for (Transform t = hits[0].gameObject.transform; t != null; t = t.parent)
            {
                Button b = t.GetComponent<Button>();
                if (b != null)
                {
                    b.OnPointerClick(ped);
                    return;
                }
            }
        }

        // Sibling indices from the root down; roots are in the order the scene made them.
        static List<int> HierarchyPath(Transform t)
        {
            var path = new List<int>();
            for (; t.parent != null; t = t.parent) path.Insert(0, t.GetSiblingIndex());
            path.Insert(0, Engine.Objects.IndexOf(t.gameObject));
            return path;
        }

        static int ComparePaths(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++)
                if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }
    }
}

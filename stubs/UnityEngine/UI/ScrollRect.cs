// Stands in for UnityEngine.UI.ScrollRect: moves its content up and down inside its own rect, the view, by
// normalized position; no dragging.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Vertical = true;

        public RectTransform content { set { m_Content = value; } }
        public bool vertical { set { m_Vertical = value; } }

        // 0 when the content's bottom edge sits on the view's bottom edge, 1 when its top sits on the view's top.
        public float verticalNormalizedPosition
        {
            set
            {
                if (m_Content == null) return;
                float vMin, vMax, cMin, cMax;
                Extent(transform as RectTransform, out vMin, out vMax);
                Extent(m_Content, out cMin, out cMax);
                float hidden = (cMax - cMin) - (vMax - vMin);
                Vector3 p = m_Content.position;
                p.y += (vMin - value * hidden) - cMin;
                m_Content.position = p;
            }
        }

        static void Extent(RectTransform rt, out float min, out float max)
        {
            Vector3[] corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            min = Mathf.Min(corners[0].y, corners[1].y);
            max = Mathf.Max(corners[0].y, corners[1].y);
        }
    }
}

// Stands in for UnityEngine.Renderer: nothing is drawn; it keeps whether it is enabled, and bounds is an empty box
// at the transform, since nothing here has a size to draw.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
}

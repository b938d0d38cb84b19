// Stands in for UnityEngine.Renderer: nothing is drawn; it keeps whether it is enabled, and bounds gives the world
// box of its local box (localBounds), which nothing here sets, so it stays empty.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public virtual Bounds localBounds { get; }

        // The local box scaled by the lossy scale and placed at the transform (rotation ignored).
        public Bounds bounds
        {
            get
            {
                Bounds local = localBounds;
                Vector3 s = transform.lossyScale;
                Vector3 p = transform.position;
                Vector3 c = new Vector3(p.x + local.center.x * s.x, p.y + local.center.y * s.y, p.z + local.center.z * s.z);
                Vector3 size = new Vector3(Mathf.Abs(local.size.x * s.x), Mathf.Abs(local.size.y * s.y), Mathf.Abs(local.size.z * s.z));
                return new Bounds(c, size);
            }
        }
    }
}

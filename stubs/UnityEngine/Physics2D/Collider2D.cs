// Stands in for UnityEngine.Collider2D: an axis-aligned box in world space that Physics2D checks for contacts.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] Vector2 m_Offset;
        [SerializeField] bool m_IsTrigger;

        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        // The shape's size in local space; the box collider gives its size.
        internal virtual Vector2 LocalSize { get { return Vector2.zero; } }

        // The body on this object or the nearest parent.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // World box: the offset and size scaled by the lossy scale around the transform's position (rotation ignored).
        public Bounds bounds
        {
            get
            {
                Vector3 p = transform.position;
                Vector3 s = transform.lossyScale;
                Vector2 size = LocalSize;
                Vector3 center = new Vector3(p.x + m_Offset.x * s.x, p.y + m_Offset.y * s.y, p.z);
                return new Bounds(center, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }

        public bool IsTouching(Collider2D collider)
        {
            return Physics2D.AreTouching(this, collider);
        }
    }
}

// Stands in for UnityEngine.BoxCollider2D: a Collider2D with a box size.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size { set { m_Size = value; } }

        internal override Vector2 LocalSize { get { return m_Size; } }
    }
}

// Stands in for UnityEngine.Collision2D: what OnCollisionEnter2D is told about the other side of a contact.
namespace UnityEngine
{
    public class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            collider = other;
            rigidbody = other.attachedRigidbody;
        }

        // The other side's collider.
        public Collider2D collider { get; private set; }
        public Rigidbody2D rigidbody { get; private set; }

        // The other side's body object when it has one, else its collider's object.
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
    }
}

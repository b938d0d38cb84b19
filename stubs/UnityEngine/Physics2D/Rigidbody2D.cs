// Stands in for UnityEngine.Rigidbody2D: a plain 2D body moved by Physics2D.Simulate.
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_GravityScale = 1f;
        [SerializeField] float m_Drag;
        [SerializeField] bool m_IsKinematic;

        Vector2 _velocity;
        Vector2 _force;

        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public float gravityScale { set { m_GravityScale = value; } }
        public float drag { set { m_Drag = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public Vector2 velocity { get { return _velocity; } set { _velocity = value; } }

        // A kinematic body is moved by its scripts only, so forces do nothing to it.
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (m_IsKinematic) return;
            if (mode == ForceMode2D.Impulse) _velocity += force / m_Mass;
            else _force += force;
        }

        // The force is given in the body's local space; only its rotation turns it.
        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force)
        {
            Vector3 f = transform.rotation * new Vector3(relativeForce.x, relativeForce.y, 0f);
            AddForce(new Vector2(f.x, f.y), mode);
        }

        // One step: v += (g * gravityScale + F / m) dt, then linear drag, then the transform moves by v dt.
        internal Vector3 prevPosition;

        internal void Step(float dt, Vector2 gravity)
        {
            prevPosition = transform.position;
            if (m_IsKinematic) { _force = Vector2.zero; return; }
            _velocity += (gravity * m_GravityScale + _force / m_Mass) * dt;
            _velocity *= 1f / (1f + dt * m_Drag);
            _force = Vector2.zero;
            transform.position += new Vector3(_velocity.x * dt, _velocity.y * dt, 0f);
        }
    }
}

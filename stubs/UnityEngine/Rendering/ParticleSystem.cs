// Stands in for UnityEngine.ParticleSystem: no particles; it keeps its settings and when it was played. A
// playing system is alive until a non-looping one has run its duration. With playOnAwake it plays each time its
// object becomes active, as Unity's does.
namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    [RequireComponent(typeof(ParticleSystemAutoPlay))]
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] bool m_EnableEmission = true;

        bool _playing;
        float _startTime;

        public bool playOnAwake { get { return m_PlayOnAwake; } }
        public bool enableEmission { set { m_EnableEmission = value; } }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps._playing = true;
                ps._startTime = Time.time;
            }
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
                if (ps._playing && (ps.m_Loop || Time.time - ps._startTime < ps.m_Duration)) return true;
            return false;
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }

    // Starts the particle system on its object when the object becomes active (the engine's messages reach
    // MonoBehaviours only).
    internal class ParticleSystemAutoPlay : MonoBehaviour
    {
        void OnEnable()
        {
            ParticleSystem ps = GetComponent<ParticleSystem>();
            if (ps != null && ps.playOnAwake) ps.Play(false);
        }
    }
}

// Stands in for UnityEngine.AudioClip: a named sound of some length; no samples are kept.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        AudioClip() { }

        public float length { get; }
    }
}

// Stands in for UnityEngine.AudioClip: a named sound of some length; no samples are kept.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        AudioClip() { }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }
}

// Stands in for UnityEngine.ParticleSystemRenderer: the renderer every particle system carries; its local box
// stays empty.
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer { }
}

// Stands in for UnityEngine.ParticleSystemRenderer: the renderer every particle system carries; its local box
// is set by the scene builder.
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer { }
}

// Stands in for UnityEngine.ParticleSystemRenderer: the renderer every particle system carries; its box is the
// renderer's empty one.
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer { }
}

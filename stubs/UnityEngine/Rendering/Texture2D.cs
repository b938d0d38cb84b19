// Stands in for UnityEngine.Texture2D: the type only; no size or pixels are kept.
namespace UnityEngine
{
    public class Texture2D : Object
    {
    }
}

// Stands in for UnityEngine.Sprite: the type only, for the images that hold one; no pixels or size are kept.
namespace UnityEngine
{
    public class Sprite : Object
    {
        Sprite() { }
    }
}

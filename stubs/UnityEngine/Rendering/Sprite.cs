// Stands in for UnityEngine.Sprite: a rect with a pivot and pixels per unit, which give its size in world units.
// No pixels are kept.
namespace UnityEngine
{
    public class Sprite : Object
    {
        Sprite() { }

        public Rect rect { get; }
        // In pixels from the rect's lower left corner, as Unity gives it.
        public Vector2 pivot { get; }
        public float pixelsPerUnit { get; }

        // Local box around the pivot, in world units.
        public Bounds bounds
        {
            get
            {
                Vector2 size = new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit);
                Vector2 center = new Vector2((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit);
                return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0f));
            }
        }
    }
}

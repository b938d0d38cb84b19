// Stands in for UnityEngine.Sprite: a rect of a texture with a pivot and pixels per unit, which give its size in
// world units. No pixels are kept.
namespace UnityEngine
{
    public class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        // In pixels from the rect's lower left corner, as Unity gives it.
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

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

        // The pivot is given normalized (0..1 over the rect).
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
            };
        }
    }
}

// Stands in for UnityEngine.Texture2D: a texture's size only; no pixels are kept.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }
    }
}

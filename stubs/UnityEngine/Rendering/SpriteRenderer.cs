// Stands in for UnityEngine.SpriteRenderer: holds its color; its box is the renderer's empty one.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField] Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }
}

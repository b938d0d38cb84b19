// Stands in for UnityEngine.SpriteRenderer: holds its color; its box is its sprite's (none is set here).
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }

        public override Bounds localBounds
        {
            get { return m_Sprite != null ? m_Sprite.bounds : base.localBounds; }
        }
    }
}

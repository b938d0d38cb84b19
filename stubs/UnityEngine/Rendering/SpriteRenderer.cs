// Stands in for UnityEngine.SpriteRenderer: holds its sprite and color; its box is the sprite's.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }

        public override Bounds localBounds
        {
            get { return m_Sprite != null ? m_Sprite.bounds : base.localBounds; }
            set { base.localBounds = value; }
        }
    }
}

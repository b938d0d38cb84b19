// Stands in for UnityEngine.UI.Image: holds its sprite and fill amount; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { set { m_Sprite = value; } }
        public float fillAmount { set { m_FillAmount = Mathf.Clamp01(value); } }
    }
}

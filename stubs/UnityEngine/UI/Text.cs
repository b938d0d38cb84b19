// Stands in for UnityEngine.UI.Text: holds its string and alignment; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public TextAnchor alignment { set { m_Alignment = value; } }
    }
}

// Stands in for UnityEngine.UI.Text: keeps the string (and, from Graphic, the colour) that the
// code sets; null is kept as "", as in Unity.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] [TextArea] private string m_Text = "";

        protected Text() { }

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}

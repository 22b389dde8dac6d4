// Stands in for UnityEngine.UI.Graphic and MaskableGraphic: the base of Text and Image. Keeps its
// colour in a serialized field, so a clone keeps it; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        protected Graphic() { }

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        // Sizes the RectTransform to the graphic's own pixel size; with no art here there is no
        // size to take, so it changes nothing.
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
        protected MaskableGraphic() { }
    }
}

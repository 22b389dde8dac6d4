// Stands in for UnityEngine.UI.ScrollRect: keeps its content and the vertical normalized position
// the code sets (1 is the top, 0 the bottom). No scrolling or layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private float m_VerticalNormalizedPosition = 1f;

        protected ScrollRect() { }

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = value; }
        }
    }
}

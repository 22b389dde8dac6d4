// Stands in for UnityEngine.UI.CanvasScaler: keeps the width/height match (0 width, 1 height) that
// the code sets for the screen's shape; nothing is scaled.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] [Range(0, 1)] private float m_MatchWidthOrHeight;

        protected CanvasScaler() { }

        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
    }
}

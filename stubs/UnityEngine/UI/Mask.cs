// Stands in for UnityEngine.UI.Mask: a component the code switches on and off (enabled); nothing
// is clipped.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Mask : UIBehaviour
    {
        protected Mask() { }
    }
}

// Stands in for UnityEngine.EventSystems' event data: BaseEventData and PointerEventData with the
// members the code reads (button) and what PointerInput fills in for a touch (pointerPress,
// pointerEnter). A touch or a left mouse click gives InputButton.Left.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData() { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData() { button = InputButton.Left; }

        public InputButton button { get; set; }

        // The object that took the press (the down handler, or the click handler when no object
        // has a down handler) and the object the pointer is over.
        public GameObject pointerPress { get; set; }
        public GameObject pointerEnter { get; set; }
    }
}

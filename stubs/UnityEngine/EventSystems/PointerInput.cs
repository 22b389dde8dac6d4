// The host's touch on the UI, standing in for what Unity's EventSystem and input module do when a
// finger touches an object and lifts again. Press sends pointer-enter to the object and its
// parents, then pointer-down to the nearest object (the touched one or a parent) with a down
// handler. Release sends pointer-up to the object that took the press, pointer-click to it if it
// is also the nearest click handler of the object under the finger, then pointer-exit, as Unity
// does on a touch screen. Handlers on disabled components or inactive objects get nothing; an
// exception in a handler is logged (Host.Guard) and the rest still run, as in Unity. No raycast
// is made: the host names the object.
using System;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        // The touch between Press and Release (one finger).
        static PointerEventData _touch;

        // A tap: Press then Release on the same object. True if any down, up or click handler
        // got a call.
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool got = Press(go);
            return Release(go) || got;
        }

        // The finger goes down on go (hold it by calling Release later, frames apart).
        public static bool Press(GameObject go)
        {
            if (_touch != null) Release(null);
            if (go == null || !go.activeInHierarchy) return false;
            var data = new PointerEventData();
            data.button = PointerEventData.InputButton.Left;
            data.pointerEnter = go;
            _touch = data;

            for (Transform t = go.transform; t != null; t = t.parent)
                Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));

            GameObject down = ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            data.pointerPress = down != null ? down : GetEventHandler<IPointerClickHandler>(go);
            return down != null;
        }

        // The finger lifts over go (null: lifted over nothing, as when the object went away).
        public static bool Release(GameObject go)
        {
            var data = _touch;
            _touch = null;
            if (data == null) return false;

            bool got = Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            GameObject over = go != null && go.activeInHierarchy ? go : null;
            if (data.pointerPress != null && data.pointerPress == GetEventHandler<IPointerClickHandler>(over))
                got |= Execute<IPointerClickHandler>(data.pointerPress, h => h.OnPointerClick(data));

            GameObject entered = data.pointerEnter;
            data.pointerPress = null;
            data.pointerEnter = null;
            for (Transform t = entered != null ? entered.transform : null; t != null; t = t.parent)
                Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
            return got;
        }

        // Whether go itself has an enabled component that takes a click, a down or an up, so the
        // host can list what is there to touch.
        public static bool HasHandler(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            return CanHandle<IPointerClickHandler>(go) || CanHandle<IPointerDownHandler>(go) || CanHandle<IPointerUpHandler>(go);
        }

        // Typing into an InputField and leaving it: the text changes and onEndEdit gets it.
        public static bool Type(GameObject go, string text)
        {
            if (go == null || !go.activeInHierarchy) return false;
            InputField[] fields = go.GetComponents<InputField>();
            if (fields.Length == 0) return false;
            InputField field = fields[0];
            if (!field.IsActive() || !field.IsInteractable()) return false;
            field.text = text;
            field.onEndEdit.Invoke(field.text);
            return true;
        }

        static bool ShouldSend(Component c)
        {
            var b = c as Behaviour;
            return b == null || b.isActiveAndEnabled;
        }

        static bool CanHandle<T>(GameObject go) where T : class, IEventSystemHandler
        {
            foreach (Component c in go.GetComponents<Component>())
                if (c is T && ShouldSend(c)) return true;
            return false;
        }

        // The nearest object, go or a parent, with an enabled handler of T.
        static GameObject GetEventHandler<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                if (CanHandle<T>(t.gameObject)) return t.gameObject;
            return null;
        }

        static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            GameObject target = GetEventHandler<T>(go);
            if (target != null) Execute(target, call);
            return target;
        }

        // Calls every enabled handler of T on go; true if there was one.
        static bool Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            if (go == null) return false;
            bool any = false;
            foreach (Component c in go.GetComponents<Component>())
            {
                T handler = c as T;
                if (handler == null || !ShouldSend(c)) continue;
                any = true;
                Host.Guard(() => call(handler));
            }
            return any;
        }
    }
}

// The host program: loads the first scene, runs frames of 1/60 s and passes on what the player
// types (see the README): tree, click PATH, press PATH, call PATH METHOD, type PATH TEXT, key NAME,
// touch X Y, release, wait SECONDS, quit.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Drives the game from text commands; every command that acts on the game then advances it by
    /// one Frame, so the next tree already shows the effect.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// One step of game time, about 0.0167 s; wait passes it to Host.Run as the step size.
        /// </summary>
        public const float Frame = 1f / 60f;

        // The object that `press` holds the pointer down on, until `release`.
        static GameObject _pressed;

        public static int Main(string[] args)
        {
            // The order matters: scene table, first scene, then one Frame, so the first command
            // meets a scene that has already stepped once.
            SceneTable.Register();
            Host.LoadFirstScene();
            Host.Step(Frame);
            string line;
            // The loop ends when the game asks to quit, when input runs out (ReadLine returns
            // null) or on a quit line; blank lines are skipped without echo.
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                // Each command is echoed with a "> " prefix before its own output, so the
                // transcript pairs commands with what they printed.
                Console.WriteLine("> " + line);
                Console.Write(Run(line));
            }
            Host.End();
            return 0;
        }

        /// Carries out one command and returns what it prints beside the game's own log.
        public static string Run(string line)
        {
            // Splitting into at most two parts keeps every space inside the argument, so paths
            // with spaces reach the commands whole; a bare "tree" gets arg "".
            var parts = line.Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "tree":
                    return Tree();
                case "click":
                {
                    // click and press report a missing path before touching input; a found object
                    // that nothing handles still gets the frame step.
                    var go = Host.FindPath(arg);
                    if (go == null) return "no object at " + arg + "\n";
                    bool handled = PointerInput.Click(go);
                    Host.Step(Frame);
                    return handled ? "" : "nothing at " + arg + " takes a click\n";
                }
                case "press":
                {
                    var go = Host.FindPath(arg);
                    if (go == null) return "no object at " + arg + "\n";
                    bool handled = PointerInput.Press(go);
                    // The object is remembered even when nothing took the press, so the next
                    // release goes to the same object.
                    _pressed = go;
                    Host.Step(Frame);
                    return handled ? "" : "nothing at " + arg + " takes a press\n";
                }
                case "type":
                {
                    // A path may hold spaces: it is the shortest start of the line, up to a space,
                    // that names an object; the text is the rest.
                    for (int cut = arg.IndexOf(' '); cut > 0; cut = arg.IndexOf(' ', cut + 1))
                    {
                        // For "Menu/Name Box Bob" the loop first tries "Menu/Name"; if that names
                        // nothing it tries "Menu/Name Box" and types "Bob" into it.
                        var go = Host.FindPath(arg.Substring(0, cut));
                        if (go == null) continue;
                        bool typed = PointerInput.Type(go, arg.Substring(cut + 1));
                        Host.Step(Frame);
                        return typed ? "" : "no input field at " + arg.Substring(0, cut) + "\n";
                    }
                    // With no space the line has no text and gets the usage; otherwise no prefix
                    // matched and the error names only the first word.
                    return arg.IndexOf(' ') < 0 ? "usage: type PATH TEXT\n" : "no object at " + arg.Substring(0, arg.IndexOf(' ')) + "\n";
                }
                case "call":
                {
                    // The method is the last word and the path is everything before it, so "call
                    // Menu/Play Button Open" calls Open on "Menu/Play Button".
                    int cut = arg.LastIndexOf(' ');
                    if (cut < 0) return "usage: call PATH METHOD\n";
                    string result = Call(arg.Substring(0, cut).Trim(), arg.Substring(cut + 1).Trim());
                    Host.Step(Frame);
                    return result;
                }
                case "key":
                    if (!Input.PressKey(arg)) return "no key " + arg + "\n";
                    Host.Step(Frame);
                    return "";
                case "touch":
                {
                    var xy = arg.Split(' ');
                    float x, y;
                    // Both numbers parse with the invariant culture, so "0.5" works whatever the
                    // machine's locale; anything but exactly two numbers gives the usage.
                    if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                        || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                        return "usage: touch X Y\n";
                    Input.SetTouch(x, y);
                    Host.Step(Frame);
                    return "";
                }
                case "release":
                    // The touch and the held pointer are both let go, and _pressed is cleared so
                    // the next press starts fresh.
                    Input.ReleaseTouch();
                    PointerInput.Release(_pressed);
                    _pressed = null;
                    Host.Step(Frame);
                    return "";
                case "wait":
                {
                    float s;
                    // The seconds parse with the invariant culture and go to Host.Run with Frame;
                    // no extra single step follows.
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) return "usage: wait SECONDS\n";
                    Host.Run(s, Frame);
                    return "";
                }
                default:
                    return "unknown command " + parts[0] + "\n";
            }
        }

        /// <summary>
        /// Looks through the object's MonoBehaviours in order and calls the first public instance
        /// method of that exact name; later components with the same method are not called.
        /// </summary>
        static string Call(string path, string method)
        {
            var go = Host.FindPath(path);
            if (go == null) return "no object at " + path + "\n";
            foreach (var c in go.GetComponents<MonoBehaviour>())
            {
                // Type.EmptyTypes restricts the match to the parameterless overload, so a method
                // that needs arguments counts as absent.
                var m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (m == null) continue;
                object result = null;
                Host.Guard(() => { result = m.Invoke(c, null); });
                // A method returning IEnumerator is started as a coroutine on its own component,
                // so its body runs over the following frames instead of only being created.
                var routine = result as System.Collections.IEnumerator;
                if (routine != null) c.StartCoroutine(routine);
                return "";
            }
            return "no public method " + method + " on " + path + "\n";
        }

        /// The active objects of the scene, with the text each Text shows and [button] beside each button.
        public static string Tree()
        {
            var sb = new StringBuilder();
            foreach (var root in Host.Roots()) Print(root, 0, sb);
            return sb.ToString();
        }

        static void Print(GameObject go, int depth, StringBuilder sb)
        {
            // An inactive object hides its whole subtree, since its children are never visited.
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name);
            // The second and later children of one name are told apart as the paths take them.
            var parent = go.transform.parent;
            if (parent != null)
            {
                // With siblings "Item", "Label", "Item", the third counts two matching names up to
                // its own index and prints as "Item#2"; the first stays plain "Item".
                int nth = 0;
                for (int i = 0; i <= go.transform.GetSiblingIndex(); i++)
                    if (parent.GetChild(i).name == go.name) nth++;
                if (nth > 1) sb.Append('#').Append(nth);
            }
            // Only the first Text and the first Button are shown, and a disabled Text is left out.
            var texts = go.GetComponents<Text>();
            var text = texts.Length > 0 ? texts[0] : null;
            if (text != null && text.enabled) sb.Append(" \"").Append(text.text).Append('"');
            var buttons = go.GetComponents<Button>();
            var button = buttons.Length > 0 ? buttons[0] : null;
            if (button != null) sb.Append(button.interactable ? " [button]" : " [button, off]");
            else if (PointerInput.HasHandler(go)) sb.Append(" [button]");
            sb.Append('\n');
            for (int i = 0; i < go.transform.childCount; i++) Print(go.transform.GetChild(i).gameObject, depth + 1, sb);
        }
    }
}

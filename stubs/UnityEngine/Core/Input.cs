// Stand-in for UnityEngine.Input: the keys, mouse and touches that the host sets for a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Clear, Return, Pause, Escape, Space, Exclaim, DoubleQuote, Hash, Dollar, Ampersand, Quote,
        LeftParen, RightParen, Asterisk, Plus, Comma, Minus, Period, Slash,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon, Semicolon, Less, Equals, Greater, Question, At, LeftBracket, Backslash, RightBracket, Caret, Underscore, BackQuote,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        static bool _touching, _began, _ended;
        static Vector2 _pos, _lastPos;

        public static bool multiTouchEnabled { get; set; }
        /// <summary>
        /// Always true in this stub, whatever the device.
        /// </summary>
        public static bool touchSupported { get { return true; } }
        public static bool anyKey { get { return _held.Count > 0 || _touching; } }
        public static bool anyKeyDown { get { return _down.Count > 0 || _began; } }
        public static Vector3 mousePosition { get { return new Vector3(_pos.x, _pos.y, 0f); } }
        /// <summary>
        /// Always zero in this stub, since scrolling is not modelled, unlike Unity.
        /// </summary>
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }

        // ---- what the host sets ----

        /// Presses a key for one frame, by its KeyCode name ("Escape", "A") or its character ("=", "[+]").
        public static bool PressKey(string name)
        {
            KeyCode k;
            if (!TryKey(name, out k)) return false;
            _down.Add(k);
            _held.Add(k);
            return true;
        }

        /// Puts the finger (touch 0 and mouse button 0) down at a screen point, or moves it there.
        public static void SetTouch(float x, float y)
        {
            if (!_touching) { _began = true; _lastPos = new Vector2(x, y); }
            _touching = true;
            _pos = new Vector2(x, y);
        }

        public static void ReleaseTouch()
        {
            if (_touching) _ended = true;
            _touching = false;
        }

        internal static void EndFrame()
        {
            foreach (var k in _down) _up.Add(k);
            _down.Clear();
            // Held keys are cleared every frame, so GetKey is true only on the frame of PressKey;
            // in Unity it stays true while the key is down.
            _held.Clear();
            if (_up.Count > 0 && _down.Count == 0) { }
            _began = false;
            _ended = false;
            _lastPos = _pos;
        }

        internal static void Clear()
        {
            _down.Clear(); _held.Clear(); _up.Clear();
            _touching = _began = _ended = false;
            _pos = _lastPos = Vector2.zero;
        }

        static readonly Dictionary<string, KeyCode> _chars = new Dictionary<string, KeyCode>
        {
            { "=", KeyCode.Equals }, { "-", KeyCode.Minus }, { "[+]", KeyCode.KeypadPlus }, { "[-]", KeyCode.KeypadMinus },
            { "[", KeyCode.LeftBracket }, { "]", KeyCode.RightBracket }, { "\\", KeyCode.Backslash }, { "space", KeyCode.Space },
            { "escape", KeyCode.Escape }, { "return", KeyCode.Return }, { "enter", KeyCode.Return }, { "backspace", KeyCode.Backspace },
            { ".", KeyCode.Period }, { ",", KeyCode.Comma }, { "/", KeyCode.Slash }, { ";", KeyCode.Semicolon }, { "'", KeyCode.Quote },
            { "`", KeyCode.BackQuote }, { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }
        };

        static bool TryKey(string name, out KeyCode k)
        {
            if (_chars.TryGetValue(name.ToLowerInvariant(), out k)) return true;
            if (name.Length == 1 && char.IsDigit(name[0])) { k = KeyCode.Alpha0 + (name[0] - '0'); return true; }
            return Enum.TryParse(name, true, out k);
        }

        // ---- what the game reads ----

        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        public static bool GetKey(KeyCode key) { return _held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }

        /// <summary>
        /// An unknown key name gives false here, whereas Unity throws an ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string name) { KeyCode k; return TryKey(name, out k) && _down.Contains(k); }
        public static bool GetKey(string name) { KeyCode k; return TryKey(name, out k) && _held.Contains(k); }
        public static bool GetKeyUp(string name) { KeyCode k; return TryKey(name, out k) && _up.Contains(k); }

        /// <summary>
        /// Only button 0 is modelled, and every other button is always false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && _began; }
        public static bool GetMouseButton(int button) { return button == 0 && _touching; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _ended; }
        /// <summary>
        /// These always return fixed values: no button or axis is ever active, and undefined names
        /// do not throw as they do in Unity.
        /// </summary>
        public static bool GetButtonDown(string name) { return false; }
        public static float GetAxis(string name) { return 0f; }
        public static float GetAxisRaw(string name) { return 0f; }

        public static int touchCount { get { return _touching || _ended ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
            var phase = _began ? TouchPhase.Began : _ended ? TouchPhase.Ended : _pos != _lastPos ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { fingerId = 0, position = _pos, rawPosition = _pos, deltaPosition = _pos - _lastPos, deltaTime = Time.deltaTime, tapCount = 1, phase = phase };
        }

        public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
    }
}

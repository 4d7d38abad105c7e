// Stand-in for Unity's UnityEngine.Input and KeyCode: state that the host side sets for each frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public int fingerId; public Vector2 position; public Vector2 deltaPosition; public TouchPhase phase; public int tapCount; }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), prev = new HashSet<KeyCode>(), nextHeld = new HashSet<KeyCode>(), pulses = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>(), prevButtons = new HashSet<string>(), nextButtons = new HashSet<string>(), buttonPulses = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;
        public static bool multiTouchEnabled = true;
        public static bool simulateMouseWithTouches = true;
        public static string inputString = "";
        public static string[] joystickNames = new string[0];
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { return default; }

        internal static void Reset()
        {
            held.Clear(); prev.Clear(); nextHeld.Clear(); pulses.Clear();
            buttons.Clear(); prevButtons.Clear(); nextButtons.Clear(); buttonPulses.Clear(); axes.Clear();
            mousePosition = Vector3.zero; mouseScrollDelta = Vector2.zero; inputString = "";
        }
        internal static void BeginFrame()
        {
            prev.Clear(); prev.UnionWith(held); held.Clear(); held.UnionWith(nextHeld); held.UnionWith(pulses); pulses.Clear();
            prevButtons.Clear(); prevButtons.UnionWith(buttons); buttons.Clear(); buttons.UnionWith(nextButtons); buttons.UnionWith(buttonPulses); buttonPulses.Clear();
        }
        internal static void EndFrame() { mouseScrollDelta = Vector2.zero; inputString = ""; }

        /// <summary>Host side: holds or releases a key from the next frame on.</summary>
        public static void HostSetKey(KeyCode key, bool down) { if (down) nextHeld.Add(key); else nextHeld.Remove(key); }
        /// <summary>Host side: presses a key for the next frame only.</summary>
        public static void HostPressKey(KeyCode key) { pulses.Add(key); }
        public static void HostSetButton(string name, bool down) { if (down) nextButtons.Add(name); else nextButtons.Remove(name); }
        public static void HostPressButton(string name) { buttonPulses.Add(name); }
        public static void HostSetAxis(string name, float value) { axes[name] = value; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !prev.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && prev.Contains(key); }
        public static bool GetKey(string name) { return System.Enum.TryParse(name, true, out KeyCode k) && GetKey(k); }
        public static bool GetKeyDown(string name) { return System.Enum.TryParse(name, true, out KeyCode k) && GetKeyDown(k); }
        public static bool GetKeyUp(string name) { return System.Enum.TryParse(name, true, out KeyCode k) && GetKeyUp(k); }
        public static bool GetButton(string name) { return buttons.Contains(name); }
        public static bool GetButtonDown(string name) { return buttons.Contains(name) && !prevButtons.Contains(name); }
        public static bool GetButtonUp(string name) { return !buttons.Contains(name) && prevButtons.Contains(name); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0f; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static bool anyKey { get { return held.Count > 0 || buttons.Count > 0; } }
        public static bool anyKeyDown { get { return held.Any(k => !prev.Contains(k)) || buttons.Any(b => !prevButtons.Contains(b)); } }
        public static string[] GetJoystickNames() { return joystickNames; }
        public static void ResetInputAxes() { axes.Clear(); }
    }
}

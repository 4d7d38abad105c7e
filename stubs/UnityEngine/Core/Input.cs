// Stand-in for Unity's UnityEngine.Input and KeyCode: state that the host side sets for each frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, D = 100, S = 115, W = 119, X, Z = 122,
        Keypad2 = 258, Keypad4 = 260, Keypad6 = 262, Keypad8 = 264,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End, PageUp, PageDown,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        Mouse0 = 323, Mouse1,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), prev = new HashSet<KeyCode>(), nextHeld = new HashSet<KeyCode>(), pulses = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>(), prevButtons = new HashSet<string>(), buttonPulses = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;
        public static bool multiTouchEnabled = true;
        public static string inputString = "";
        public static string[] joystickNames = new string[0];

        internal static void Reset()
        {
            held.Clear(); prev.Clear(); nextHeld.Clear(); pulses.Clear();
            buttons.Clear(); prevButtons.Clear(); buttonPulses.Clear(); axes.Clear();
            mousePosition = Vector3.zero; mouseScrollDelta = Vector2.zero; inputString = "";
        }
        internal static void BeginFrame()
        {
            prev.Clear(); prev.UnionWith(held); held.Clear(); held.UnionWith(nextHeld); held.UnionWith(pulses); pulses.Clear();
            prevButtons.Clear(); prevButtons.UnionWith(buttons); buttons.Clear(); buttons.UnionWith(buttonPulses); buttonPulses.Clear();
        }
        internal static void EndFrame() { mouseScrollDelta = Vector2.zero; inputString = ""; }

        /// <summary>Host side: holds or releases a key from the next frame on.</summary>
        public static void HostSetKey(KeyCode key, bool down) { if (down) nextHeld.Add(key); else nextHeld.Remove(key); }
        /// <summary>Host side: presses a key for the next frame only.</summary>
        public static void HostPressKey(KeyCode key) { pulses.Add(key); }
        public static void HostPressButton(string name) { buttonPulses.Add(name); }
        public static void HostSetAxis(string name, float value) { axes[name] = value; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !prev.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && prev.Contains(key); }
        public static bool GetButton(string name) { return buttons.Contains(name); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0f; }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static bool anyKeyDown { get { return held.Any(k => !prev.Contains(k)) || buttons.Any(b => !prevButtons.Contains(b)); } }
        public static string[] GetJoystickNames() { return joystickNames; }
        public static void ResetInputAxes() { axes.Clear(); }
    }
}

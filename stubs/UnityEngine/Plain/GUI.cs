// Stand-in for Unity's immediate-mode GUI, GUIStyle, GUIStyleState, RectOffset and GUISkin (plain: nothing is drawn; the host clicks buttons by label).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) { return UnityHost.TakeGuiClick(text); }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public sealed class GUISkin : ScriptableObject { }

    public static partial class UnityHost
    {
        static readonly List<string> guiClicks = new List<string>();

        // The next GUI.Button with this label (during OnGUI) returns true, once.
        public static void ClickGuiButton(string label) { lock (guiClicks) guiClicks.Add(label); }
        internal static bool TakeGuiClick(string label) { lock (guiClicks) return guiClicks.Remove(label); }
    }
}

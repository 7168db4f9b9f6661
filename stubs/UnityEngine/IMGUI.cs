// Stands in for Unity's IMGUI (GUI, GUILayout, GUIStyle, GUISkin, TextEditor): what OnGUI draws goes to the text screen, `click LABEL` presses a button.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        private static readonly List<string> _drawn = new List<string>();
        internal static List<string> _lastDrawn = new List<string>();
        internal static string _pendingClick;
        public static GUISkin skin { get; } = new GUISkin();

        internal static void Reset()
        {
            _drawn.Clear();
            _lastDrawn = new List<string>();
            _pendingClick = null;
        }

        internal static void BeginPass()
        {
            _drawn.Clear();
        }

        // A pending click is for the pass after the command: pressed or not, it ends with it.
        internal static void EndPass()
        {
            _lastDrawn = new List<string>(_drawn);
            _pendingClick = null;
            _clicked = false;
        }

        private static bool _clicked;

        internal static bool HasButton(string label)
        {
            return _lastDrawn.Contains(Line("button", label));
        }

        private static string Line(string kind, string text)
        {
            return "GUI " + kind + " \"" + text + "\"";
        }

        internal static void Draw(string kind, string text)
        {
            _drawn.Add(Line(kind, text));
        }

        internal static bool Press(string text)
        {
            Draw("button", text);
            if (_pendingClick != null && _pendingClick == text && !_clicked)
            {
                _clicked = true;
                return true;
            }
            return false;
        }

        public static void Box(Rect position, string text) => Draw("box", text);
        public static void Label(Rect position, string text) => Draw("label", text);
        public static bool Button(Rect position, string text) => Press(text);
        public static bool Button(Rect position, string text, GUIStyle style) => Press(text);

        /// <summary>
        /// Nothing can be typed here, so the field always returns the text it was given, unlike
        /// Unity, which returns the edited text.
        /// </summary>
        public static string TextField(Rect position, string text)
        {
            Draw("field", text);
            return text;
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// These layout calls place nothing: areas, rows and scroll views are ignored, and
        /// BeginScrollView hands back the position it was given, so only what is drawn is recorded.
        /// </summary>
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;
        public static void EndScrollView() { }
        public static void Label(string text) => GUI.Draw("label", text);
        public static bool Button(string text) => GUI.Press(text);
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            normal.textColor = other.normal.textColor;
            hover.textColor = other.hover.textColor;
            active.textColor = other.active.textColor;
            focused.textColor = other.focused.textColor;
        }

        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle button { get; set; } = new GUIStyle();
    }

    // Nothing here reads the clipboard: copying keeps nothing.
    public class TextEditor
    {
        public string text { get; set; } = string.Empty;

        public void SelectAll()
        {
        }

        public void Copy()
        {
        }
    }
}

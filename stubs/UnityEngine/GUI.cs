// Stands in for the engine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin): nothing is drawn and no button is ever pressed; the labels asked for in the current frame are kept.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("PluginUtility.Tests")]

namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>Labels asked for since the last frame began, in order (the stand-in's screen).</summary>
        internal static readonly List<KeyValuePair<Rect, string>> drawn_labels = new List<KeyValuePair<Rect, string>>();

        public static GUISkin skin { get; set; } = new GUISkin();

        public static void Label(Rect position, string text) { drawn_labels.Add(new KeyValuePair<Rect, string>(position, text)); }
        public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { return false; }
        /// <summary>
        /// The text comes back unchanged because no input is ever handled. Unity returns the string
        /// as the user has edited it.
        /// </summary>
        public static string TextField(Rect position, string text) { return text; }
        public static string TextField(Rect position, string text, GUIStyle style) { return text; }
        public static string TextArea(Rect position, string text) { return text; }
        public static string TextArea(Rect position, string text, GUIStyle style) { return text; }
        public static void Box(Rect position, string text) { }

        internal static void begin_frame() { drawn_labels.Clear(); }

        internal static void reset()
        {
            drawn_labels.Clear();
            skin = new GUISkin();
            GUIUtility.systemCopyBuffer = string.Empty;
        }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        /// <summary>
        /// GUILayout labels are dropped rather than added to drawn_labels, unlike GUI.Label in this
        /// stub. Unity draws both.
        /// </summary>
        public static void Label(string text) { }
        public static void Label(string text, GUIStyle style) { }
    }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            font = other.font;
            fixedHeight = other.fixedHeight;
            contentOffset = other.contentOffset;
            alignment = other.alignment;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
        }

        public int fontSize { get; set; }
        public Font font { get; set; }
        public float fixedHeight { get; set; }
        public Vector2 contentOffset { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public sealed class GUISkin
    {
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle box { get; set; } = new GUIStyle();
    }


    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }
}

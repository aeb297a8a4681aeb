// Stand-in for the Unity engine (a whole engine: a plain stand-in): immediate-mode GUI. Drawing draws
// nothing; GUI.Button returns true in the frame in which a left mouse click lies inside its rect.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    [Serializable]
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;

        /// <summary>No font is rendered: a character is taken as half the font size wide and a line as 1.2 sizes high.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            float size = fontSize > 0 ? fontSize : 13f;
            var text = content == null ? "" : content.text ?? "";
            return new Vector2(text.Length * size * 0.5f, size * 1.2f);
        }
    }

    public class GUIContent
    {
        public string text;
        public static GUIContent none { get { return new GUIContent(""); } }
        public GUIContent(string text) { this.text = text; }
    }

    public sealed class GUISkin
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle();
    }

    public sealed class Event
    {
        public static Event current { get; internal set; }
        public Vector2 mousePosition;
    }

    public static class GUI
    {
        public static Color color = Color.white, backgroundColor = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static GUISkin skin = new GUISkin();
        static readonly Stack<Vector2> groups = new Stack<Vector2>();

        internal static void BeginFrame()
        {
            groups.Clear();
            matrix = Matrix4x4.identity;
            var m = Input.mousePosition;
            Event.current = new Event { mousePosition = new Vector2(m.x, Screen.height - m.y) };
        }

        /// <summary>Whether this frame's left click falls inside the rect, in the current group and GUI matrix.</summary>
        static bool Clicked(Rect position)
        {
            if (!Input.GetMouseButtonDown(0) || Event.current == null) return false;
            Vector2 p = matrix.inverse.MultiplyPoint3x4(Event.current.mousePosition);
            foreach (var g in groups) p -= g;
            return position.Contains(p);
        }

        /// <summary>
        /// Label, Box and DrawTexture draw nothing here, whereas Unity renders them to the screen.
        /// </summary>
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, Texture image) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        /// <summary>
        /// This reports a click in the frame the left button goes down inside the rect, while
        /// Unity's GUI.Button returns true when a press on the button is released over it.
        /// </summary>
        public static bool Button(Rect position, string text) { return Clicked(position); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(position); }
        /// <summary>
        /// Groups here only shift the point that button clicks are tested against, while Unity also
        /// clips drawing to the group rect.
        /// </summary>
        public static void BeginGroup(Rect position) { groups.Push(new Vector2(position.x, position.y)); }
        public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }
    }

    public static class GUILayout
    {
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
    }

    public sealed class GUILayoutOption { }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            var pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
            GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }
}

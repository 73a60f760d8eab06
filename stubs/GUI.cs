// Engine stand-in (Unity is not rebuilt): the immediate-mode GUI. Nothing is drawn: each control is kept in
// GUI.drawn with its place on the screen, and a click of the host's mouse answers as Unity's controls would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    [Serializable]
    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
        /// <summary>
        /// Any style name gives a fresh default style here, where Unity looks the name up in the
        /// current skin.
        /// </summary>
        public static implicit operator GUIStyle(string styleName) => new GUIStyle();
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
    }

    public class GUIDrawn
    {
        public string kind, text;
        public Rect rect;
        public float value, angle;
    }

    public static class GUI
    {
        public static readonly List<GUIDrawn> drawn = new List<GUIDrawn>();
        internal static bool clickTaken;
        static readonly GUISkin defaultSkin = new GUISkin();
        static GUISkin current;
        public static GUISkin skin { get => current ?? defaultSkin; set => current = value; }
        public static Matrix4x4 matrix = Matrix4x4.identity;

        // Draws a control; true when it takes this frame's click.
        static bool Draw(string kind, Rect r, string text, float value, out Vector2 clickAt)
        {
            Vector3 corner = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0));
            float sx = new Vector3(matrix[0, 0], matrix[1, 0], 0).magnitude, sy = new Vector3(matrix[0, 1], matrix[1, 1], 0).magnitude;
            Rect screen = new Rect(corner.x, corner.y, r.width * sx, r.height * sy);
            float angle = (float)(Math.Atan2(matrix[1, 0], matrix[0, 0]) * 180 / Math.PI);
            drawn.Add(new GUIDrawn { kind = kind, rect = screen, text = text, value = value, angle = angle });
            Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            clickAt = new Vector2((mouse.x - screen.x) / screen.width, (mouse.y - screen.y) / screen.height);
            // A label, a box or a texture takes no click.
            if (kind == "Label" || kind == "Box" || kind == "DrawTexture") return false;
            // A press of the mouse button counts as the click here, while Unity's GUI.Button
            // reports its click when the button is released over it.
            if (clickTaken || !Input.GetMouseButtonDown(0) || !screen.Contains(mouse)) return false;
            return clickTaken = true;
        }

        static string Name(Texture t) => t == null ? string.Empty : t.name;

        public static void Label(Rect r, string text) => Draw("Label", r, text, 0, out _);
        public static void Label(Rect r, string text, GUIStyle style) => Draw("Label", r, text, 0, out _);
        public static void Label(Rect r, Texture image) => Draw("Label", r, Name(image), 0, out _);
        public static void Label(Rect r, Texture image, GUIStyle style) => Draw("Label", r, Name(image), 0, out _);
        public static void Box(Rect r, Texture image) => Draw("Box", r, Name(image), 0, out _);
        public static void DrawTexture(Rect r, Texture image) => Draw("DrawTexture", r, Name(image), 0, out _);
        public static bool Button(Rect r, string text) => Draw("Button", r, text, 0, out _);
        public static bool Toggle(Rect r, bool value, string text) => Draw("Toggle", r, text, value ? 1 : 0, out _) ? !value : value;

        /// <summary>
        /// xCount is ignored: the pick comes from the height of the click alone, as if each text
        /// had its own row, whereas Unity lays the texts out in xCount columns.
        /// </summary>
        public static int SelectionGrid(Rect r, int selected, string[] texts, int xCount) =>
            Draw("SelectionGrid", r, string.Join(" ", texts), selected, out Vector2 at) ? Math.Min((int)(at.y * texts.Length), texts.Length - 1) : selected;

        public static float HorizontalSlider(Rect r, float value, float left, float right) =>
            Draw("HorizontalSlider", r, string.Empty, value, out Vector2 at) ? left + (right - left) * Mathf.Clamp01(at.x) : value;
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivot) =>
            GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-(Vector3)pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
    }
}

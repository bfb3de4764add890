// Stand-in for the Unity engine's immediate-mode GUI: nothing is drawn; GUI.Label prints its text.
// Not Unity's code; only the members this project calls.
using System;

namespace UnityEngine {
    public class GUIContent {
        public static GUIContent none = new GUIContent();
    }

    public class GUIStyle {
        public static GUIStyle none = new GUIStyle();
        public GUIStyle() { }
        public GUIStyle(string styleName) { }
    }

    public sealed class GUILayoutOption {
    }

    public static class GUI {
        public static Color backgroundColor = Color.white;
        public static void Box(Rect position, GUIContent content, GUIStyle style) { }
        public static void Label(Rect position, string text) { Console.WriteLine(text); }
    }

    public static class GUILayout {
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(string style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
    }

    public static class GUILayoutUtility {
        /// <summary>
        /// This always returns the fixed rect (0, 0, 300, 20). Unity returns the rect of the last
        /// control that GUILayout placed.
        /// </summary>
        public static Rect GetLastRect() { return new Rect(0f, 0f, 300f, 20f); }
    }
}

// Stand-in for the Unity engine: the immediate-mode GUI as text only. A text field gives back what the
// host typed, a button is pressed by the host, a label is recorded for the host to read.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle label { get; } = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
    }

    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            if (EngineHost.s_typed == null) return text;
            string typed = EngineHost.s_typed;
            EngineHost.s_typed = null;
            return typed;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            if (EngineHost.s_pressed != text) return false;
            EngineHost.s_pressed = null;
            return true;
        }

        public static void Label(string text, params GUILayoutOption[] options) { EngineHost.Labels.Add(text); }
    }
}

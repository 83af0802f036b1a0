// Stand-in for the Unity engine: Time, Debug, Application, Screen, Input, Resources and the assets it
// loads (TextAsset, AudioClip, Texture2D), coroutine yields and RequireComponent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_time, s_deltaTime;
        internal static int s_frameCount;
        public static float time { get { return s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static int frameCount { get { return s_frameCount; } }
    }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>
        /// Always true here, as in the editor, while a release player gives false.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Application.Write(message, LogType.Log); }
        public static void LogWarning(object message) { Application.Write(message, LogType.Warning); }
        public static void LogError(object message) { Application.Write(message, LogType.Error); }
        public static void LogException(Exception exception) { Application.Write(exception, LogType.Exception); }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void ClearLogListeners() { logMessageReceived = null; }

        internal static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(text);
            // Only exceptions carry a stack trace here, while Unity passes one for other messages
            // as well.
            string stack = message is Exception e ? e.StackTrace ?? string.Empty : string.Empty;
            logMessageReceived?.Invoke(text, stack, type);
        }

        /// <summary>A folder of the user's, created when missing; the host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                // The folder name is fixed here, where Unity builds it from the project's company
                // and product names.
                string path = EngineHost.PersistentDataPath ?? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity3d", "pet");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only sets a flag for the host, where Unity closes the player.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }

        /// <summary>
        /// Records the address for the host instead of opening it.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get { return EngineHost.ScreenWidth; } }
        public static int height { get { return EngineHost.ScreenHeight; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static int touchCount { get { return EngineHost.s_touches.Length; } }
        public static Touch GetTouch(int index) { return EngineHost.s_touches[index]; }
        public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }
        public static bool GetKey(KeyCode key) { return EngineHost.HeldKeys.Contains(key); }
    }

    public class TextAsset : Object
    {
        readonly string m_text;
        public TextAsset(string text) { m_text = text; }
        public string text { get { return m_text; } }
        public override string ToString() { return m_text; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public enum TextureFormat { RGB24 = 3 }

    /// <summary>A texture with a size only: there is no renderer to read pixels from.</summary>
    public class Texture2D : Object
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
        public int width { get; private set; }
        public int height { get; private set; }
        /// <summary>
        /// Both are empty here, while Unity copies screen pixels into the texture and uploads them.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    /// <summary>Reads the Resources folder beside the running assembly: text files as TextAssets, WAV
    /// files as AudioClips and placeholder files (.prefab) as empty GameObjects of that name.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                Object asset;
                if (!s_cache.TryGetValue(file, out asset))
                {
                    asset = Read(file);
                    if (asset == null) continue;
                    asset.name = Path.GetFileName(path);
                    s_cache[file] = asset;
                }
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
                    return go.GetComponent(systemTypeInstance);
            }
            return null;
        }

        static Object Read(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt": case ".json": case ".csv": case ".bytes": case ".xml":
                    return new TextAsset(File.ReadAllText(file));
                case ".wav":
                    return new AudioClip { length = WavSeconds(File.ReadAllBytes(file)) };
                case ".prefab":
                    // The placeholder holds only a Transform, where a Unity prefab brings its
                    // saved components and children.
                    return new GameObject(Path.GetFileNameWithoutExtension(file), true);
            }
            return null;
        }

        /// <summary>The length of a PCM WAV from its fmt and data chunks.</summary>
        static float WavSeconds(byte[] b)
        {
            int byteRate = 0, data = 0;
            for (int i = 12; i + 8 <= b.Length; )
            {
                string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
                int size = BitConverter.ToInt32(b, i + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(b, i + 16);
                if (id == "data") data = size;
                i += 8 + size + (size & 1);
            }
            return byteRate > 0 ? (float)data / byteRate : 0f;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal object m_wait;
        internal int m_yieldFrame;
        internal float m_until;
        internal bool m_done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string m_scene;
        internal float m_progress;
        internal bool m_isDone;
        public float progress { get { return m_progress; } }
        public bool isDone { get { return m_isDone; } }
        public bool allowSceneActivation { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Takes one type only, while Unity's attribute also has constructors for two and three.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

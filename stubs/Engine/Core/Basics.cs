// Stand-ins for the engine's small static services: Time (fixed frames of 1/60 s), Application
// (scene loading, data folder, URLs logged), Screen (set by the host), Debug (printed), Resources,
// Handheld (calls logged), GUI.Label (printed when its text changes), attributes and enums.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class Time
    {
        const float Frame = 1f / 60f;
        static float levelStart;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelStart; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float maximumDeltaTime { get; } = 1f / 3f;

        internal static void Reset() { time = deltaTime = realtimeSinceStartup = levelStart = 0f; timeScale = 1f; frameCount = 0; }
        /// <summary>
        /// Each frame adds exactly 1/60 s, to realtimeSinceStartup as well, where Unity measures
        /// the real time that has passed.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            realtimeSinceStartup += Frame;
            deltaTime = Frame * timeScale;
            time += deltaTime;
        }
        internal static void LevelLoaded() { levelStart = time; }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;
        public static string persistentDataPath { get { return Engine.DataPath; } }
        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
        /// <summary>
        /// Only logs the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Engine.Log("open url: " + url); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 640;
        public static int height { get; private set; } = 960;
        public static float dpi { get; private set; } = 320f;
        internal static void Set(int w, int h, float d) { width = w; height = h; dpi = d; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log("Log: " + message); }
        public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
        public static void LogError(object message) { Engine.Log("Error: " + message); }
        public static void LogException(Exception e) { Engine.Log("Exception: " + e); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Resources
    {
        /// <summary>
        /// Unloads nothing and returns a bare operation, where Unity frees assets that nothing
        /// references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public enum AndroidActivityIndicatorStyle { Small = 2 }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { Engine.Log("handheld: indicator style " + style); }
        public static void StartActivityIndicator() { Engine.Log("handheld: indicator on"); }
        public static void StopActivityIndicator() { Engine.Log("handheld: indicator off"); }
    }

    public enum TextAnchor { MiddleCenter = 4 }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        static readonly Dictionary<string, string> shown = new Dictionary<string, string>();
        internal static void Reset() { shown.Clear(); }
        /// <summary>
        /// Logs the text only when it changes at that position, instead of drawing it on every call
        /// as Unity does.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            string key = position.x.ToString(CultureInfo.InvariantCulture) + "," + position.y.ToString(CultureInfo.InvariantCulture);
            if (shown.TryGetValue(key, out var old) && old == text) return;
            shown[key] = text;
            Engine.Log("GUI: " + text);
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    [Flags]
    public enum HideFlags { HideInHierarchy = 1, HideInInspector = 2 }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            o.name = type.Name;
            // Calls OnEnable but not Awake, which Unity also calls on a new ScriptableObject.
            var m = type.GetMethod("OnEnable", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (m != null) Messages.Invoke(o, m, null);
            return o;
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public struct LayerMask
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        /// <summary>The host fills the layer table from the game's layer names.</summary>
        public static void SetLayerName(int layer, string name) { names[layer] = name; }
        /// <summary>
        /// Knows only the names passed to SetLayerName, so a built-in layer such as Default gives
        /// -1 until the host sets it, unlike Unity.
        /// </summary>
        public static int NameToLayer(string layerName) { foreach (var kv in names) if (kv.Value == layerName) return kv.Key; return -1; }
    }
}

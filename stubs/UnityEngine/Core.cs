// The engine's stand-in (not Unity): time, logging, saved preferences, resources, the application,
// input, cameras, canvases, animators, assets and IMGUI, with only the members the project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Player.Now; } }
        public static float deltaTime { get { return Player.FrameTime; } }
        /// <summary>
        /// Returns the simulated clock, unlike Unity, where it counts real seconds since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
    }

    public static class Debug
    {
        internal static List<string> Lines = new List<string>();

        public static void Log(object message) { Write(Convert.ToString(message)); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }

        static void Write(string line)
        {
            lock (Lines)
                Lines.Add(line);
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Kept in a file under the user's home, as Unity does on Linux; UNITY_PLAYERPREFS names another file.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "DefaultCompany", Application.productName, "prefs");
            }
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            // Writes the file on every set, whereas Unity writes only on PlayerPrefs.Save or on
            // quitting.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>
    /// Loads Resources/NAME.json beside the build output into a new instance of the type, once.
    /// </summary>
    public static class Resources
    {
        internal static Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Loaded.TryGetValue(path, out Object asset))
                return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
                return null;
            asset = (Object)Read(JsonNode.Parse(File.ReadAllText(file)), systemTypeInstance);
            asset.name = Path.GetFileName(path);
            return Loaded[path] = asset;
        }

        static object Read(JsonNode node, Type type)
        {
            if (node == null)
                return null;
            if (type.IsEnum)
                return node.GetValueKind() == JsonValueKind.String ? Enum.Parse(type, node.GetValue<string>()) : Enum.ToObject(type, node.GetValue<int>());
            if (type.IsPrimitive || type == typeof(string))
                return node.Deserialize(type);
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<object> items = node.AsArray().Select(n => Read(n, element)).ToList();
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                    array.SetValue(items[i], i);
                return type.IsArray ? array : Activator.CreateInstance(type, array);
            }
            object value = Activator.CreateInstance(type);
            Player.InitSerialized(value, 0);
            foreach (KeyValuePair<string, JsonNode> pair in node.AsObject())
            {
                if (value is Object o && pair.Key == "name")
                {
                    o.name = pair.Value.GetValue<string>();
                    continue;
                }
                FieldInfo f = Player.SerializedFields(type).FirstOrDefault(x => x.Name == pair.Key);
                f?.SetValue(value, Read(pair.Value, f.FieldType));
            }
            return value;
        }
    }

    public static class Application
    {
        internal static Action<string, object[]> Page;
        /// <summary>
        /// A fixed name here; Unity returns the name from the player settings.
        /// </summary>
        public static string productName { get { return "Game"; } }

        /// <summary>
        /// Opens no browser: logs the URL.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        /// <summary>
        /// Logs the call and hands it to the web page's stand-in that the host set.
        /// </summary>
        public static void ExternalCall(string functionName, params object[] args)
        {
            Debug.Log($"ExternalCall: {functionName}({string.Join(", ", args)})");
            Page?.Invoke(functionName, args);
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes, unlike Unity, which reports the actual screen or window.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        public static Camera current { get { return main; } }

        /// <summary>
        /// World units map to pixels one to one.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class CanvasRenderer : Component
    {
        [NonSerialized] float m_Alpha = 1;
        public void SetAlpha(float alpha) { m_Alpha = alpha; }
        public float GetAlpha() { return m_Alpha; }
    }

    public struct AnimatorStateInfo
    {
        public float length { get { return 0.5f; } }
    }

    /// <summary>
    /// Keeps its parameters; no animation plays, and every state lasts half a second.
    /// </summary>
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out bool v) && v; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        public Material[] materials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) { return random.Next(minInclusive, maxExclusive); }
        /// <summary>
        /// Max is never returned here, since NextDouble stays below 1; Unity's float Range can
        /// return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive); }
    }

    /// <summary>
    /// Draws nothing.
    /// </summary>
    public static class GUI
    {
        public static Color color = Color.white;
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }

        /// <summary>
        /// True in the frame after the host pressed this label.
        /// </summary>
        public static bool Button(string text) { return text == Player.GuiPressing; }
    }

    public class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

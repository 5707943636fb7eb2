// Stand-in for the Unity engine (UnityEngine): Time, Input, Resources, PlayerPrefs, Debug, attributes and device services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, realtime;
        internal static bool inFixed;
        const float Frame = 1f / 60f;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        public static float time => (float)timeD;
        /// <summary>
        /// Every frame in this stub lasts exactly 1/60 s, scaled by timeScale, so deltaTime outside
        /// fixed steps never varies; Unity measures how long each frame actually took.
        /// </summary>
        public static float deltaTime => inFixed ? fixedDeltaTime : Frame * timeScale;

        internal static void BeginFrame() { frameCount++; realtime += Frame; timeD += Frame * timeScale; }
        internal static void Reset() { timeD = realtime = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; inFixed = false; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304, LeftControl = 306,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => mouse[button];
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];

        // Stand-in: the host presses and releases keys and mouse buttons between frames.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            else if (!pressed) held.Remove(key);
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (mouse[button] == pressed) return;
            mouse[button] = pressed;
            if (pressed) mouseDown[button] = true; else mouseUp[button] = true;
        }

        internal static void EndFrame() { down.Clear(); Array.Clear(mouseDown); Array.Clear(mouseUp); }
        internal static void Reset() { EndFrame(); held.Clear(); Array.Clear(mouse); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1280 by 720 in this stub; Unity reports the size of the
        /// current window or display.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        // Folder of the data files: Load<TextAsset>(path) reads <Folder>/<path>.json|.txt|.bytes.
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        // Stand-in: registers an asset built in code under a resource path such as "Audios/jump".
        public static void Register(string path, Object asset)
        {
            if (string.IsNullOrEmpty(asset.name)) asset.name = Path.GetFileName(path);
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (assets.TryGetValue(path, out var a) && type.IsInstanceOfType(a)) return a;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (var ext in new[] { ".json", ".txt", ".bytes" })
            {
                var file = Path.Combine(Folder, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var prefix = path.TrimEnd('/') + "/";
            var list = assets.Where(p => (path == "" || p.Key.StartsWith(prefix)) && p.Value is T).Select(p => (T)p.Value).ToList();
            var dir = Path.Combine(Folder, path);
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir).OrderBy(f => f))
                    list.Add((T)(Object)new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) });
            return list.ToArray();
        }

    }

    // In memory, or in the file the host names (Load), as Unity keeps them on disk; Engine.Reset keeps them, DeleteAll clears them.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string file;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
        // The file holds each key's value under its type: {"RateMyGame":{"int":1}}.
        public static void Save()
        {
            if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(prefs.ToDictionary(p => p.Key,
                p => new Dictionary<string, object> { [p.Value is int ? "int" : p.Value is float ? "float" : "string"] = p.Value })));
        }

        // Stand-in: the host names the file Save() writes and loads what it holds; null keeps the prefs in memory only.
        public static void Load(string path)
        {
            file = path;
            prefs.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (var p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
            {
                var v = p.Value.EnumerateObject().Single();
                prefs[p.Name] = v.Name == "int" ? v.Value.GetInt32() : v.Name == "float" ? v.Value.GetSingle() : v.Value.GetString();
            }
        }
    }

    public static class Debug
    {
        public static readonly List<string> Lines = new List<string>();
        static void Write(string line) { Lines.Add(line); Console.Out.WriteLine(line); }
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        /// <summary>
        /// Warnings, errors and exceptions go to the same list and console in this stub and differ
        /// only by a text prefix; Unity logs them with their own log type and does not add the
        /// prefix.
        /// </summary>
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception e) => Write("Exception: " + e);
        // Nothing is drawn: there is no renderer.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }
    }

    public static class SystemInfo
    {
        // A stable id of this machine (settable for tests).
        public static string deviceUniqueIdentifier { get; set; } = Convert.ToHexString(
            SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        // A device service: the stand-in only records the movies asked for.
        public static readonly List<string> Played = new List<string>();
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Played.Add(path);
            return true;
        }
    }

    // Fields only, as Unity's JsonUtility (public ones; properties are left out).
    public static class JsonUtility
    {
        /// <summary>
        /// Unlike Unity's JsonUtility, this stub does not write or read private fields marked
        /// SerializeField, and it still includes public fields marked NonSerialized.
        /// </summary>
        static JsonSerializerOptions Options(bool indented) => new JsonSerializerOptions
        {
            IncludeFields = true, WriteIndented = indented,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    ti =>
                    {
                        if (ti.Kind != JsonTypeInfoKind.Object) return;
                        for (int i = ti.Properties.Count - 1; i >= 0; i--)
                            if (ti.Properties[i].AttributeProvider is PropertyInfo) ti.Properties.RemoveAt(i);
                        // Like Unity's serializer, a string field missing from the text reads as empty.
                        ti.OnDeserialized = o =>
                        {
                            foreach (var f in o.GetType().GetFields())
                                if (f.FieldType == typeof(string) && f.GetValue(o) == null) f.SetValue(o, "");
                        };
                    },
                },
            },
        };
        static readonly JsonSerializerOptions plain = Options(false), pretty = Options(true);

        public static string ToJson(object obj, bool prettyPrint = false) =>
            obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : plain);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, plain);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

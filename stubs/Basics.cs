// Stand-in for the Unity engine's static services (not here): time, input, screen, application,
// PlayerPrefs kept in a file of the data folder, Resources read from Assembly-CSharp/Resources, and
// the engine's Mathf and Random.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Internal in this stub, so scripts cannot read it, unlike Unity, where Time.deltaTime is
        /// public.
        /// </summary>
        internal static float deltaTime { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches => Engine.Touches;
    }

    /// <summary>A portrait phone screen, 1080 by 1920; the host may set another size.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed model name in this stub; Unity reports the real device's model.
        /// </summary>
        public static string deviceModel => "Stand-in Phone";
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log: " + message);
    }

    public static class Application
    {
        public static bool isEditor => false;
        public static string persistentDataPath => Path.GetFullPath(Engine.DataPath);
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        /// <summary>
        /// This stub only prints the address, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("url: " + url);
    }

    public static class PlayerPrefs
    {
        class Values
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Values values = new Values();
        static string FilePath => Path.Combine(Engine.DataPath, "prefs.json");

        internal static void Load() =>
            values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Values>(File.ReadAllText(FilePath)) : new Values();

        static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(values));

        public static int GetInt(string key) => values.Ints.TryGetValue(key, out var v) ? v : 0;
        public static string GetString(string key) => values.Strings.TryGetValue(key, out var v) ? v : "";
        public static bool HasKey(string key) => values.Ints.ContainsKey(key) || values.Strings.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            values.Strings.Remove(key);
            values.Ints[key] = value;
            // Each set rewrites the whole file at once in this stub; Unity keeps changes in memory
            // until PlayerPrefs.Save or a normal quit.
            Save();
        }

        public static void SetString(string key, string value)
        {
            values.Ints.Remove(key);
            values.Strings[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            values = new Values();
            Save();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>The asset named after the file (images, sounds, texts), or null where there is none.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!loaded.TryGetValue(path, out var asset))
            {
                var dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
                var file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
                if (file == null) return null;
                switch (Path.GetExtension(file))
                {
                    case ".wav": asset = new AudioClip(File.ReadAllBytes(file)); break;
                    case ".png": asset = new Sprite(); break;
                    default: asset = new TextAsset(File.ReadAllText(file)); break;
                }
                asset.name = Path.GetFileName(path);
                loaded[path] = asset;
            }
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public static class Mathf
    {
        // Halves round to the even number, as the engine does.
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>The top is left out.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);

        /// <summary>
        /// NextDouble stays below one, so max itself is never returned here, while Unity's float
        /// Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }
}

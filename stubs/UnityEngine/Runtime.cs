// Stand-in for UnityEngine's static services the scripts use: Time, Application, QualitySettings,
// Input, PlayerPrefs (kept in a JSON file), JsonUtility (handed on to Newtonsoft.Json) and the
// coroutine yields WaitForSeconds and AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Set by Quit: the host ends its run.</summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit() => quitRequested = true;
    }

    public static class QualitySettings
    {
        static int level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;

        public static int GetQualityLevel() => level;
    }

    public enum KeyCode { LeftShift }

    /// <summary>Reads what the host's keyboard holds; the host sets it.</summary>
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> buttons = new HashSet<string>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);

        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    /// <summary>Typed values in one JSON file, so a save lasts between runs; Unity's defaults for a missing key.</summary>
    public static class PlayerPrefs
    {
        class Entry { public char Kind; public string Value; }

        static Dictionary<string, Entry> entries;
        static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "game-standin", "PlayerPrefs.json");

        /// <summary>The file the prefs live in; the host may point it elsewhere (tests use their own).</summary>
        public static string FilePath
        {
            get => path;
            set { path = value; entries = null; }
        }

        static Dictionary<string, Entry> Entries
        {
            get
            {
                if (entries == null)
                    entries = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(path)) : new Dictionary<string, Entry>();
                return entries;
            }
        }

        static void Set(string key, char kind, string value)
        {
            Entries[key] = new Entry { Kind = kind, Value = value };
            Save();
        }

        static string Get(string key, char kind) => Entries.TryGetValue(key, out Entry e) && e.Kind == kind ? e.Value : null;

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonConvert.SerializeObject(Entries));
        }

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value);

        public static int GetInt(string key) => Get(key, 'i') is string s ? int.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : 0;
        public static float GetFloat(string key) => Get(key, 'f') is string s ? float.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : 0f;
        public static string GetString(string key) => Get(key, 's') ?? "";

        public static bool HasKey(string key) => Entries.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Entries.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Entries.Clear();
            Save();
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>While activation is held, progress stops at 0.9 and isDone stays false.</summary>
    public class AsyncOperation
    {
        internal string sceneName;

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }
}

// Stand-in for UnityEngine.PlayerPrefs: typed values by key, kept in memory and, once the host has
// chosen a file with Open, loaded from and saved to that JSON file.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        /// <summary>
        /// Stand-in only: keeps the values in this JSON file from now on and loads it; a missing file is
        /// a new player (no values).
        /// </summary>
        public static void Open(string path)
        {
            PlayerPrefs.path = path;
            values.Clear();
            if (!File.Exists(path)) return;
            var file = JsonSerializer.Deserialize<PrefsFile>(File.ReadAllText(path));
            if (file == null) return;
            if (file.ints != null) foreach (var kv in file.ints) values[kv.Key] = kv.Value;
            if (file.floats != null) foreach (var kv in file.floats) values[kv.Key] = kv.Value;
            if (file.strings != null) foreach (var kv in file.strings) values[kv.Key] = kv.Value;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { values[key] = value; }

        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }

        public static void DeleteAll() { values.Clear(); }

        /// <summary>Writes the values to the file chosen with Open; with none chosen they stay in memory only.</summary>
        public static void Save()
        {
            if (string.IsNullOrEmpty(path)) return;
            var file = new PrefsFile();
            foreach (var kv in values)
            {
                if (kv.Value is int i) file.ints[kv.Key] = i;
                else if (kv.Value is float f) file.floats[kv.Key] = f;
                else file.strings[kv.Key] = (string)kv.Value;
            }
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            var temp = path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(file, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, path, true);
        }

        /// <summary>A value stored under another type reads as the default, as in Unity.</summary>
        static T Get<T>(string key, T defaultValue)
        {
            return values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        }

        class PrefsFile
        {
            public SortedDictionary<string, int> ints { get; set; } = new SortedDictionary<string, int>();
            public SortedDictionary<string, float> floats { get; set; } = new SortedDictionary<string, float>();
            public SortedDictionary<string, string> strings { get; set; } = new SortedDictionary<string, string>();
        }
    }
}

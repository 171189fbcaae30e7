// Stand-in for the Unity engine: PlayerPrefs, kept in memory and in playerprefs.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Typed like Unity's: a key holds an int, a float or a string, and reading it as another type gives the
    /// default. Loaded from the file on first use (again when persistentDataPath changes); Save writes it.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                string file = FilePath;
                if (values == null || loadedFrom != file) Load(file);
                return values;
            }
        }

        static void Load(string file)
        {
            values = new Dictionary<string, object>();
            loadedFrom = file;
            if (!File.Exists(file)) return;
            try
            {
                var stored = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file));
                foreach (var entry in stored)
                    values[entry.Key] = entry.Value[0] == "int" ? int.Parse(entry.Value[1], CultureInfo.InvariantCulture)
                        : entry.Value[0] == "float" ? float.Parse(entry.Value[1], CultureInfo.InvariantCulture)
                        : (object)entry.Value[1];
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
            {
                Debug.LogWarning("PlayerPrefs file " + file + " could not be read: " + e.Message);
            }
        }

        /// <summary>Forgets the in-memory values without saving, so the file is read again on next use.</summary>
        internal static void Unload() { values = null; loadedFrom = null; }

        public static void Save()
        {
            var stored = new Dictionary<string, string[]>();
            foreach (var entry in Values)
                stored[entry.Key] = entry.Value is int i ? new[] { "int", i.ToString(CultureInfo.InvariantCulture) }
                    : entry.Value is float f ? new[] { "float", f.ToString("R", CultureInfo.InvariantCulture) }
                    : new[] { "string", (string)entry.Value };
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(stored));
        }

        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
    }
}

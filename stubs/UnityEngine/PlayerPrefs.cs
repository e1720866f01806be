// Stand-in for the Unity engine's PlayerPrefs (not the real engine): int and string values
// kept in PlayerPrefs.json in Application.persistentDataPath, read on first use in that folder.
// Every change is written to the file at once (as if Save were called each time).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PlayerPrefs, this stub has no SetFloat, GetFloat, DeleteKey or DeleteAll.
    /// </summary>
    public static class PlayerPrefs
    {
        sealed class Entry { public string Type { get; set; } public string Value { get; set; } }
        static Dictionary<string, Entry> s_Values;
        static string s_Folder;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, Entry> Values
        {
            get
            {
                string folder = Application.persistentDataPath;
                // The file is read again whenever persistentDataPath changes, so each folder holds
                // its own prefs; Unity keeps its prefs in a platform store that does not follow
                // that path.
                if (s_Values is null || s_Folder != folder)
                {
                    s_Folder = folder;
                    string file = FilePath;
                    s_Values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(file)) ?? new Dictionary<string, Entry>()
                        : new Dictionary<string, Entry>();
                }
                return s_Values;
            }
        }

        static void Set(string key, string type, string value) { Values[key] = new Entry { Type = type, Value = value }; Save(); }
        static string Get(string key, string type) => Values.TryGetValue(key, out Entry e) && e.Type == type ? e.Value : null;

        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static int GetInt(string key, int defaultValue = 0) => Get(key, "int") is string s ? int.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        public static void SetString(string key, string value) => Set(key, "string", value ?? "");
        public static string GetString(string key, string defaultValue = "") => Get(key, "string") ?? defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save()
        {
            if (s_Values is null) return;
            File.WriteAllText(Path.Combine(s_Folder, "PlayerPrefs.json"), JsonSerializer.Serialize(s_Values));
        }

        internal static void DropCache() { s_Values = null; s_Folder = null; }
    }
}

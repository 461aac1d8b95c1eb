// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in prefs.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string s_Path;
        static Dictionary<string, object> s_Data;

        static Dictionary<string, object> Data
        {
            get
            {
                // The prefs are kept in prefs.json under the save folder, unlike Unity on Android,
                // which uses the system's shared preferences.
                string path = Path.Combine(Application.SaveDir, "prefs.json");
                if (s_Data != null && path == s_Path) return s_Data;
                s_Path = path;
                s_Data = new Dictionary<string, object>();
                if (File.Exists(path))
                {
                    try
                    {
                        using var doc = JsonDocument.Parse(File.ReadAllText(path));
                        foreach (var section in doc.RootElement.EnumerateObject())
                            foreach (var kv in section.Value.EnumerateObject())
                                s_Data[kv.Name] = section.Name switch
                                {
                                    "int" => kv.Value.GetInt32(),
                                    "float" => kv.Value.GetSingle(),
                                    _ => (object)kv.Value.GetString(),
                                };
                    }
                    catch (Exception e) { Debug.LogError("PlayerPrefs: cannot read " + Path.GetFileName(path) + ": " + e.Message); }
                }
                return s_Data;
            }
        }

        internal static void Reload() { s_Data = null; s_Path = null; }

        /// <summary>
        /// Every Set, and DeleteAll too, writes the whole file straight away, unlike Unity, which
        /// keeps changes in memory until Save or quitting.
        /// </summary>
        public static void SetInt(string key, int value) { Data[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Data[key] = value; Save(); }
        public static void SetString(string key, string value) { Data[key] = value ?? ""; Save(); }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void DeleteAll() { Data.Clear(); Save(); }

        public static void Save()
        {
            var data = Data;
            var ints = new SortedDictionary<string, int>(StringComparer.Ordinal);
            var floats = new SortedDictionary<string, float>(StringComparer.Ordinal);
            var strings = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (var kv in data)
            {
                if (kv.Value is int i) ints[kv.Key] = i;
                else if (kv.Value is float f) floats[kv.Key] = f;
                else strings[kv.Key] = (string)kv.Value;
            }
            string json = JsonSerializer.Serialize(new Dictionary<string, object> { ["int"] = ints, ["float"] = floats, ["string"] = strings },
                new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
            Directory.CreateDirectory(Path.GetDirectoryName(s_Path));
            string tmp = s_Path + ".tmp";
            File.WriteAllText(tmp, json);
            File.Move(tmp, s_Path, true);
        }
    }
}

// Stand-in for UnityEngine (Unity's engine): PlayerPrefs in memory, or in a JSON file the host names.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_File;

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }
        public static void SetString(string key, string value) { s_Values[key] = value ?? ""; }
        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }

        // File: { "ints": {..}, "floats": {..}, "strings": {..} }
        public static void Save()
        {
            // Without a file named by the host, Save writes nothing and values live only in
            // memory, unlike Unity, which stores PlayerPrefs on disk.
            if (s_File == null) return;
            using (var stream = File.Create(s_File))
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (var section in new[] { "ints", "floats", "strings" })
                {
                    w.WriteStartObject(section);
                    foreach (var kv in s_Values)
                    {
                        if (section == "ints" && kv.Value is int) w.WriteNumber(kv.Key, (int)kv.Value);
                        else if (section == "floats" && kv.Value is float) w.WriteNumber(kv.Key, (float)kv.Value);
                        else if (section == "strings" && kv.Value is string) w.WriteString(kv.Key, (string)kv.Value);
                    }
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
        }

        internal static void SetFile(string path)
        {
            s_File = path;
            s_Values = new Dictionary<string, object>();
            if (path == null || !File.Exists(path)) return;
            using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement e;
                if (doc.RootElement.TryGetProperty("ints", out e)) foreach (var p in e.EnumerateObject()) s_Values[p.Name] = p.Value.GetInt32();
                if (doc.RootElement.TryGetProperty("floats", out e)) foreach (var p in e.EnumerateObject()) s_Values[p.Name] = p.Value.GetSingle();
                if (doc.RootElement.TryGetProperty("strings", out e)) foreach (var p in e.EnumerateObject()) s_Values[p.Name] = p.Value.GetString();
            }
        }
    }
}

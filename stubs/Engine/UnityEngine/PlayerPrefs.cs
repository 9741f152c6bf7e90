// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): float and string keys kept in a JSON file, written on Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public static string FilePath;

        static Dictionary<string, object> values;
        static string loadedPath;

        /// <summary>
        /// This stub reads and writes the file named by FilePath, else by the KNIFE_SAVE
        /// environment variable, else under the user profile; Unity keeps prefs in platform storage
        /// such as the Windows registry.
        /// </summary>
        static string CurrentPath => FilePath ?? Environment.GetEnvironmentVariable("KNIFE_SAVE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".knife", "playerprefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                string path = CurrentPath;
                if (values == null || path != loadedPath)
                {
                    values = new Dictionary<string, object>();
                    loadedPath = path;
                    if (File.Exists(path) && JsonNode.Parse(File.ReadAllText(path)) is JsonObject o)
                    {
                        Read(o, "float", n => n.GetValue<float>());
                        Read(o, "string", n => n.GetValue<string>());
                    }
                }
                return values;
            }
        }

        internal static void Unload()
        {
            values = null;
        }

        static void Read(JsonObject o, string section, Func<JsonNode, object> get)
        {
            if (o[section] is JsonObject s)
            {
                foreach (KeyValuePair<string, JsonNode> p in s)
                {
                    values[p.Key] = get(p.Value);
                }
            }
        }

        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void SetFloat(string key, float value) => Values[key] = value;

        public static void SetString(string key, string value) => Values[key] = value ?? "";

        public static void Save()
        {
            var floats = new JsonObject();
            var strings = new JsonObject();
            foreach (KeyValuePair<string, object> p in Values)
            {
                switch (p.Value)
                {
                    case float f: floats[p.Key] = f; break;
                    default: strings[p.Key] = (string)p.Value; break;
                }
            }
            var o = new JsonObject { ["float"] = floats, ["string"] = strings };
            string dir = Path.GetDirectoryName(Path.GetFullPath(loadedPath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(loadedPath, o.ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }
}

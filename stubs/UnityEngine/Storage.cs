// Stand-in for Unity's PlayerPrefs (in memory; the host keeps them in a file between launches),
// Resources (prefabs registered by the host, text and ScriptableObject files from the output's
// Resources/ folder) and JsonUtility (handed on to System.Text.Json, public fields).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>Where Save writes; the host sets it, tests leave it null.</summary>
        internal static string file;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();

        public static void Save()
        {
            // With no file set, Save writes nothing here, whereas Unity's PlayerPrefs.Save always
            // writes the preferences to the platform's store.
            if (file == null) return;
            File.WriteAllText(file, JsonSerializer.Serialize(values.ToDictionary(p => p.Key,
                p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + ":" + Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture))));
        }

        internal static void Load(string path)
        {
            file = path;
            if (!File.Exists(path)) return;
            foreach (var p in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)))
            {
                string v = p.Value.Substring(2);
                values[p.Key] = p.Value[0] == 'i' ? int.Parse(v) : p.Value[0] == 'f' ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
            }
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        static Object Load(string path, Type type)
        {
            if (Engine.prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            string text = File.ReadAllText(file);
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return (Object)JsonUtility.FromJson(text, type);
            return new TextAsset { name = Path.GetFileName(path), text = text };
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Unlike Unity's JsonUtility, which serializes fields only, System.Text.Json also writes
        /// and reads public properties, so property values appear in this JSON.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        internal static object FromJson(string json, Type type) => JsonSerializer.Deserialize(json, type, options);
    }
}

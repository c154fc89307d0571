// Stand-in for the Unity engine: PlayerPrefs, kept as a flat JSON object in persistentDataPath/PlayerPrefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    static Dictionary<string, object> cache;
    static string cacheFile;

    static Dictionary<string, object> values
    {
        get
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (cache != null && file == cacheFile)
                return cache;
            cache = new Dictionary<string, object>();
            cacheFile = file;
            if (File.Exists(file))
            {
                foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
                    cache[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.TryGetInt32(out int i) ? (object)i : p.Value.GetSingle();
            }
            return cache;
        }
    }

    internal static void Forget() => cache = null;

    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

    public static float GetFloat(string key, float defaultValue = 0f) => values.GetValueOrDefault(key) is float or int ? Convert.ToSingle(values[key]) : defaultValue;

    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

    public static void SetInt(string key, int value) => values[key] = value;

    public static void SetFloat(string key, float value) => values[key] = value;

    public static void SetString(string key, string value) => values[key] = value;

    public static bool HasKey(string key) => values.ContainsKey(key);

    public static void DeleteKey(string key) => values.Remove(key);

    /// <summary>
    /// Unity also writes preferences to disk when the application quits; nothing in this class
    /// does, so only Save writes the file, and values set without a Save are lost when Forget drops
    /// the cache.
    /// </summary>
    public static void Save()
    {
        string json = JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true });
        File.WriteAllText(cacheFile, json);
    }
}

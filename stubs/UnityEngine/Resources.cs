// Stand-in for the Unity engine: Resources (asset files under Resources/ beside the program), TextAsset and the JSON field reader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine;

public static class Resources
{
    static readonly Dictionary<(string, Type), Object> cache = new();

    static string root => Path.Combine(AppContext.BaseDirectory, "Resources");

    internal static void Forget() => cache.Clear();

    public static Object Load(string path) => Load(path, typeof(Object));

    public static Object Load(string path, Type type)
    {
        if (cache.TryGetValue((path, type), out Object asset))
            return asset;
        foreach (string ext in new[] { ".json", ".txt", ".png", ".jpg", ".wav", ".ogg" })
        {
            string file = Path.Combine(root, path) + ext;
            asset = File.Exists(file) ? Read(file, type) : null;
            if (type.IsInstanceOfType(asset))
                return cache[(path, type)] = asset;
        }
        return null;
    }

    public static Object[] LoadAll(string path, Type type)
    {
        string folder = Path.Combine(root, path);
        if (!Directory.Exists(folder))
            return new Object[0];
        return Directory.GetFiles(folder).Select(Path.GetFileNameWithoutExtension).Distinct().OrderBy(n => n, StringComparer.Ordinal)
            .Select(n => Load(Path.Combine(path, n), type)).Where(a => a is not null).ToArray();
    }

    /// <summary>
    /// This frees nothing and returns an operation that is already done; Unity unloads unused
    /// assets over later frames.
    /// </summary>
    public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

    static Object Read(string file, Type type)
    {
        string name = Path.GetFileNameWithoutExtension(file);
        string ext = Path.GetExtension(file);
        if (ext == ".png" || ext == ".jpg")
        {
            var texture = new Texture2D(0, 0) { name = name };
            texture.LoadImage(File.ReadAllBytes(file));
            return texture;
        }
        // The audio file's bytes are never read, so the clip carries only its name, unlike a clip
        // imported by Unity.
        if (ext == ".wav" || ext == ".ogg")
            return new AudioClip { name = name };
        var text = new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
        if (ext == ".txt" || type == typeof(TextAsset))
            return text;
        JsonElement json = JsonDocument.Parse(text.text).RootElement;
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || (type == typeof(Object) && json.ValueKind == JsonValueKind.Object && json.TryGetProperty("components", out _)))
        {
            GameObject prefab = Prefab(json, null);
            return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type))
        {
            var asset = (ScriptableObject)Serialization.Value(json, type, null);
            asset.name = json.TryGetProperty("name", out _) ? asset.name : name;
            return asset;
        }
        return text;
    }

    /// <summary>A prefab asset {"name", "active", "components": [{"$type", fields}], "children": [...]}; not in the scene.</summary>
    static GameObject Prefab(JsonElement json, Transform parent)
    {
        var go = new GameObject(json.TryGetProperty("name", out JsonElement v) ? v.GetString() : "GameObject", false);
        go.active = !json.TryGetProperty("active", out v) || v.GetBoolean();
        go.transform.SetParent(parent);
        foreach (JsonElement c in json.TryGetProperty("components", out v) ? v.EnumerateArray() : default)
        {
            Type type = Serialization.FindType(c.GetProperty("$type").GetString(), typeof(Component));
            Serialization.Read(c, go.components.Find(x => x.GetType() == type) ?? go.AddComponent(type));
        }
        foreach (JsonElement c in json.TryGetProperty("children", out v) ? v.EnumerateArray() : default)
            Prefab(c, go.transform);
        return go;
    }
}

public class TextAsset : Object
{
    public byte[] bytes { get; internal set; }

    public string text => Encoding.UTF8.GetString(bytes);
}

internal static class Serialization
{
    static readonly Dictionary<Type, FieldInfo[]> fields = new();
    static readonly Dictionary<(string, Type), Type> types = new();

    internal static FieldInfo[] Fields(Type type)
    {
        if (fields.TryGetValue(type, out FieldInfo[] found))
            return found;
        var list = new List<FieldInfo>();
        for (Type t = type; t != null; t = t.BaseType)
        {
            list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f =>
                !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
        }
        return fields[type] = list.ToArray();
    }

    internal static Type FindType(string name, Type baseType)
    {
        if (types.TryGetValue((name, baseType), out Type found))
            return found;
        // Only the engine and the assemblies built on it can hold such a type.
        found = AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => a == typeof(Object).Assembly || (!a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine")))
            .SelectMany(a => a.GetTypes()).FirstOrDefault(t => (t.Name == name || t.FullName == name) && baseType.IsAssignableFrom(t));
        return types[(name, baseType)] = found;
    }

    internal static void Read(JsonElement json, object target)
    {
        foreach (FieldInfo f in Fields(target.GetType()))
        {
            if (json.TryGetProperty(f.Name, out JsonElement v))
                f.SetValue(target, Value(v, f.FieldType, f.GetValue(target)));
        }
    }

    /// <summary>A Resources path may stand for an engine object; "$type" picks a ScriptableObject subclass.</summary>
    internal static object Value(JsonElement json, Type type, object current)
    {
        if (json.ValueKind == JsonValueKind.Null)
            return null;
        if (type.IsPrimitive || type == typeof(string))
            return json.Deserialize(type);
        if (type.IsEnum)
            return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt64());
        if (type.IsArray)
        {
            Array array = Array.CreateInstance(type.GetElementType(), json.GetArrayLength());
            int i = 0;
            foreach (JsonElement item in json.EnumerateArray())
                array.SetValue(Value(item, type.GetElementType(), null), i++);
            return array;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (IList)Activator.CreateInstance(type);
            foreach (JsonElement item in json.EnumerateArray())
                list.Add(Value(item, type.GetGenericArguments()[0], null));
            return list;
        }
        if (typeof(Object).IsAssignableFrom(type) && json.ValueKind == JsonValueKind.String)
            return Resources.Load(json.GetString(), type);
        if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
            return current;
        Type actual = json.TryGetProperty("$type", out JsonElement n) ? FindType(n.GetString(), type) : type;
        // Any class or struct is built and filled here; Unity serializes a custom class or struct
        // that is not an engine object only when it is marked Serializable.
        object obj = type.IsValueType && current != null ? current : Activator.CreateInstance(actual, true);
        if (obj is Object asset && json.TryGetProperty("name", out n))
            asset.name = n.GetString();
        Read(json, obj);
        return obj;
    }
}

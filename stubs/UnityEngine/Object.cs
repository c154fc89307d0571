// Stand-in for the Unity engine: Object (name, destruction, finding, copying), ScriptableObject and the field attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; } = "";

    public static void Destroy(Object obj) => Host.destroys.Add(obj);

    public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);

    public static Object FindObjectOfType(Type type) => Host.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components)
        .FirstOrDefault(c => type.IsInstanceOfType(c) && (c is not Behaviour b || b.enabled));

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? ((Component)target).gameObject;
        go.transform.root.gameObject.kept = true;
    }

    public static Object Instantiate(Object original)
    {
        if (original is not GameObject && original is not Component)
        {
            Object copy = original is ScriptableObject ? ScriptableObject.CreateInstance(original.GetType()) : (Object)original.MemberwiseClone();
            CopyFields(original, copy, null);
            copy.name = original.name + "(Clone)";
            return copy;
        }
        GameObject source = original as GameObject ?? ((Component)original).gameObject;
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        Host.hold++;
        GameObject root = CloneTree(source, null, map);
        foreach (KeyValuePair<object, object> pair in map)
        {
            if (pair.Key is Component)
                CopyFields(pair.Key, pair.Value, map);
        }
        Host.hold--;
        root.name = source.name + "(Clone)";
        root.transform.localPosition = source.transform.position;
        root.transform.localRotation = source.transform.rotation;
        Host.Refresh(root);
        return (Object)map[original];
    }

    static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
    {
        var go = new GameObject(source.name) { active = source.active, tag = source.tag };
        go.transform.SetParent(parent);
        map[source] = go;
        map[source.transform] = go.transform;
        foreach (Component c in source.components)
        {
            if (c is Transform)
                continue;
            var copy = (Component)Activator.CreateInstance(c.GetType(), true);
            go.Attach(copy);
            if (c is Behaviour b)
                ((Behaviour)copy).enabledFlag = b.enabledFlag;
            map[c] = copy;
        }
        foreach (Transform child in source.transform.children)
            CloneTree(child.gameObject, go.transform, map);
        return go;
    }

    static void CopyFields(object source, object target, Dictionary<object, object> map)
    {
        foreach (FieldInfo f in Serialization.Fields(source.GetType()))
            f.SetValue(target, Remap(f.GetValue(source), map));
    }

    static object Remap(object value, Dictionary<object, object> map)
    {
        if (map == null || value == null)
            return value;
        if (value is Object)
            return map.TryGetValue(value, out object copy) ? copy : value;
        Type type = value.GetType();
        if (value is Array array && typeof(Object).IsAssignableFrom(type.GetElementType()))
        {
            Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
            for (int i = 0; i < array.Length; i++)
                copy.SetValue(Remap(array.GetValue(i), map), i);
            return copy;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
        {
            var copy = (IList)Activator.CreateInstance(type);
            foreach (object item in (IList)value)
                copy.Add(Remap(item, map));
            return copy;
        }
        return value;
    }

    public static bool operator ==(Object a, Object b)
    {
        bool aNull = a is null || a.destroyed;
        bool bNull = b is null || b.destroyed;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

    public override bool Equals(object other) => (other is null || other is Object) && this == (Object)other;

    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

    /// <summary>
    /// Only the name is returned here; Unity's ToString appends the type name in parentheses.
    /// </summary>
    public override string ToString() => name;
}

public class ScriptableObject : Object
{
    public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute
{
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    internal readonly Type type;

    public RequireComponent(Type requiredComponent) => type = requiredComponent;
}

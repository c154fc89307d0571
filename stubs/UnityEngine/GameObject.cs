// Stand-in for the Unity engine: GameObject (activation, components, messages, Find).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum SendMessageOptions
{
    RequireReceiver,
    DontRequireReceiver
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal readonly bool inScene;
    internal bool active = true;
    internal bool kept;

    public GameObject() : this("New Game Object")
    {
    }

    public GameObject(string name) : this(name, true)
    {
    }

    internal GameObject(string name, bool inScene)
    {
        this.name = name;
        this.inScene = inScene;
        transform = new Transform();
        Attach(transform);
        if (inScene)
            Host.objects.Add(this);
    }

    public Transform transform { get; }

    public GameObject gameObject => this;

    public Renderer renderer => GetComponent<Renderer>();

    /// <summary>
    /// Any string is accepted here; Unity throws when the tag is not defined in the tag manager.
    /// </summary>
    public string tag { get; set; } = "Untagged";

    public bool activeSelf => active;

    public bool activeInHierarchy => active && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (active == value)
            return;
        active = value;
        Host.Refresh(this);
    }

    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

    public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

    public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        if (!includeInactive && !activeInHierarchy)
            return new T[0];
        return GetComponents<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type componentType)
    {
        foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (GetComponent(r.type) is null)
                AddComponent(r.type);
        }
        var c = (Component)Activator.CreateInstance(componentType, true);
        Attach(c);
        (c as MonoBehaviour)?.Sync();
        return c;
    }

    internal void Attach(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        if (inScene && c is MonoBehaviour mb)
            Host.behaviours.Add(mb);
    }

    public void SendMessage(string methodName) => Send(methodName, null, false, SendMessageOptions.RequireReceiver, false);

    public void SendMessage(string methodName, object value) => Send(methodName, value, true, SendMessageOptions.RequireReceiver, false);

    public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, null, false, options, false);

    public void BroadcastMessage(string methodName) => Send(methodName, null, false, SendMessageOptions.RequireReceiver, true);

    public void BroadcastMessage(string methodName, SendMessageOptions options) => Send(methodName, null, false, options, true);

    internal void Send(string methodName, object value, bool hasValue, SendMessageOptions options, bool broadcast)
    {
        MonoBehaviour[] targets = !activeInHierarchy ? new MonoBehaviour[0] : broadcast ? GetComponentsInChildren<MonoBehaviour>() : GetComponents<MonoBehaviour>();
        bool found = false;
        foreach (MonoBehaviour mb in targets)
        {
            MethodInfo m = mb.destroyed ? null : Host.FindMethod(mb.GetType(), methodName, value, hasValue);
            if (m == null)
                continue;
            found = true;
            Host.Invoke(mb, m, value);
        }
        if (!found && options == SendMessageOptions.RequireReceiver)
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }

    public static GameObject Find(string name)
    {
        string path = name.TrimStart('/');
        int slash = path.IndexOf('/');
        bool fromRoot = slash >= 0 || name.StartsWith('/');
        string first = slash < 0 ? path : path.Substring(0, slash);
        foreach (GameObject go in Host.objects)
        {
            if (go.name != first || (fromRoot && go.transform.parentT is not null))
                continue;
            Transform t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
            if (t is not null && t.gameObject.activeInHierarchy)
                return t.gameObject;
        }
        return null;
    }
}

// Stand-in for the Unity engine: its player loop, driven by the host program (scenes, frames, application messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

/// <summary>The host program's part: in Unity this is the engine's player loop. Not a Unity API.</summary>
public static class Host
{
    internal const int Outside = 0, Starting = 1, Fixed = 2, Updating = 3, Resuming = 4, EndOfFrame = 5, Destroying = 6;

    internal static readonly List<GameObject> objects = new();
    internal static readonly List<MonoBehaviour> behaviours = new();
    internal static readonly List<MonoBehaviour> starts = new();
    internal static readonly List<Coroutine> routines = new();
    internal static readonly List<Object> destroys = new();
    internal static readonly List<(Object obj, double time)> timed = new();
    static readonly Dictionary<string, Action> scenes = new();
    static readonly Dictionary<(Type, string), MethodInfo[]> methods = new();
    internal static int hold;
    internal static int phase;

    public static bool QuitRequested { get; internal set; }

    /// <summary>The builder creates the scene's objects; they get Awake and OnEnable after it returns.</summary>
    public static void RegisterScene(string name, Action build) => scenes[name] = build;

    /// <summary>
    /// The load happens at once, inside the call: the old scene's objects are destroyed and the new
    /// one is built before this returns. Unity completes a scene load only in the next frame.
    /// </summary>
    public static void LoadScene(string name) => Load(name);

    /// <summary>Start; FixedUpdate; Update; coroutines and Invokes due; end of frame; destroys; then time steps on.</summary>
    public static void Frame()
    {
        phase = Starting;
        MonoBehaviour[] queued = starts.ToArray();
        starts.Clear();
        foreach (MonoBehaviour mb in queued)
        {
            mb.startQueued = false;
            if (!mb.live || mb.destroyed || mb.started)
                continue;
            mb.started = true;
            Call(mb, "Start");
        }
        phase = Fixed;
        // FixedUpdate runs exactly once per frame here; Unity runs it zero or more times per
        // frame, according to the fixed timestep.
        Each("FixedUpdate");
        Resume();
        phase = Updating;
        Each("Update");
        phase = Resuming;
        Resume();
        phase = EndOfFrame;
        Resume();
        phase = Destroying;
        destroys.AddRange(timed.FindAll(t => Time.now >= t.time - Time.Eps).ConvertAll(t => t.obj));
        timed.RemoveAll(t => Time.now >= t.time - Time.Eps);
        while (destroys.Count > 0)
        {
            Object[] list = destroys.ToArray();
            destroys.Clear();
            Array.ForEach(list, DestroyNow);
        }
        Time.frameCount++;
        Time.now += Time.Step * Time.timeScale;
        Time.real += Time.Step;
        Input.clicked = false;
        phase = Outside;
    }

    /// <summary>Frames until that many unscaled seconds have passed; at least one.</summary>
    public static void Run(float seconds)
    {
        double end = Time.real + seconds;
        do
        {
            Frame();
        }
        while (Time.real < end - Time.Eps);
    }

    /// <summary>An application message (OnApplicationQuit, OnApplicationPause, OnApplicationFocus) to every active behaviour.</summary>
    public static void Send(string message, object value = null)
    {
        foreach (GameObject go in objects.ToArray())
            go.Send(message, value, value != null, SendMessageOptions.DontRequireReceiver, false);
    }

    /// <summary>Sets Input.mousePosition; GetMouseButtonUp(0) is true during the next frame.</summary>
    public static void Click(Vector3 screenPosition) => (Input.mousePosition, Input.clicked) = (screenPosition, true);

    /// <summary>Destroys every object (kept ones too) and forgets all state except the registered scenes.</summary>
    public static void Reset()
    {
        objects.FindAll(go => go.transform.parentT is null).ForEach(DestroyNow);
        foreach (IList list in new IList[] { objects, behaviours, starts, routines, destroys, timed })
            list.Clear();
        hold = phase = Time.frameCount = 0;
        Time.now = Time.real = 0;
        Time.timeScale = AudioListener.volume = 1f;
        Application.loadedLevelName = "";
        (Input.clicked, Input.mousePosition, Input.touches, Input.deviceOrientation) = (false, Vector3.zero, new Touch[0], DeviceOrientation.Unknown);
        QuitRequested = false;
        PlayerPrefs.Forget();
        Resources.Forget();
    }

    internal static AsyncOperation Load(string name)
    {
        if (!scenes.TryGetValue(name, out Action build))
        {
            Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            return null;
        }
        objects.FindAll(go => go.transform.parentT is null && !go.kept).ForEach(DestroyNow);
        Application.loadedLevelName = name;
        hold++;
        build();
        hold--;
        objects.FindAll(go => go.transform.parentT is null).ForEach(Refresh);
        return new AsyncOperation { isDone = true };
    }

    static void Each(string method)
    {
        foreach (MonoBehaviour mb in behaviours.ToArray())
        {
            if (mb.live && mb.started && !mb.destroyed)
                Call(mb, method);
        }
    }

    static void Resume()
    {
        foreach (Coroutine c in routines.ToArray())
        {
            if (c.Due(phase))
                c.Step();
        }
    }

    internal static void Refresh(GameObject go)
    {
        if (hold > 0 || !go.inScene)
            return;
        foreach (Component c in go.components.ToArray())
        {
            if (go.destroyed)
                return;
            (c as MonoBehaviour)?.Sync();
        }
        foreach (Transform child in go.transform.children.ToArray())
            Refresh(child.gameObject);
    }

    internal static void DestroyNow(Object obj)
    {
        if (obj is null || obj.destroyed)
            return;
        if (obj is GameObject go)
        {
            Transform[] all = go.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in all)
                Array.ForEach(t.GetComponents<MonoBehaviour>(), mb => mb.Disable());
            foreach (Transform t in all)
            {
                Array.ForEach(t.gameObject.components.ToArray(), DestroyNow);
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
            go.transform.SetParent(null);
        }
        else if (obj is Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.Disable();
                if (mb.awoken)
                    Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.gameObject.components.Remove(c);
        }
        obj.destroyed = true;
    }

    internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match) => routines.FindAll(c => ReferenceEquals(c.owner, owner) && match(c)).ForEach(c => c.Stop());

    internal static MethodInfo FindMethod(Type type, string name, object value, bool hasValue)
    {
        if (!methods.TryGetValue((type, name), out MethodInfo[] found))
        {
            var list = new List<MethodInfo>();
            for (Type t = type; t != null; t = t.BaseType)
            {
                list.AddRange(Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    m => m.Name == name && !m.ContainsGenericParameters && (m.IsPublic || t.Assembly != typeof(Host).Assembly)));
            }
            methods[(type, name)] = found = list.ToArray();
        }
        Type best = null;
        MethodInfo chosen = null;
        foreach (MethodInfo m in hasValue ? found : new MethodInfo[0])
        {
            ParameterInfo[] ps = m.GetParameters();
            Type p = ps.Length == 1 ? ps[0].ParameterType : null;
            if (p != null && (value == null ? !p.IsValueType : p.IsInstanceOfType(value)) && (best == null || (p != best && best.IsAssignableFrom(p))))
            {
                best = p;
                chosen = m;
            }
        }
        return chosen ?? Array.Find(found, m => m.GetParameters().Length == 0);
    }

    internal static object Call(MonoBehaviour mb, string method) => FindMethod(mb.GetType(), method, null, false) is MethodInfo m ? Invoke(mb, m, null) : null;

    /// <summary>As in Unity, an exception in a script is logged and the game goes on.</summary>
    internal static object Invoke(MonoBehaviour mb, MethodInfo m, object value)
    {
        object result;
        try
        {
            result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { value } : null, null);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            return null;
        }
        if (result is IEnumerator routine)
            mb.StartCoroutine(routine);
        return result;
    }
}

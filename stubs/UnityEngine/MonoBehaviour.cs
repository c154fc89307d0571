// Stand-in for the Unity engine: MonoBehaviour, coroutines and the yield instructions.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    internal bool awoken;
    internal bool started;
    internal bool startQueued;
    internal bool live;

    public bool useGUILayout { get; set; } = true;

    public static void print(object message) => Debug.Log(message);

    public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null, false);

    public Coroutine StartCoroutine(string methodName) => StartNamed(methodName, null, false);

    public Coroutine StartCoroutine(string methodName, object value) => StartNamed(methodName, value, true);

    public void StopCoroutine(string methodName) => Host.Stop(this, c => c.method == methodName);

    public void StopAllCoroutines() => Host.Stop(this, c => !c.invoke);

    /// <summary>Calls the method after that much scaled time; only destruction cancels it.</summary>
    public void Invoke(string methodName, float time) => Begin(InvokeAfter(methodName, time), null, true);

    IEnumerator InvokeAfter(string methodName, float time)
    {
        yield return new WaitForSeconds(time);
        // A name with no matching method does nothing here; Unity logs an error that the invoked
        // method couldn't be called.
        Host.Call(this, methodName);
    }

    Coroutine StartNamed(string methodName, object value, bool hasValue)
    {
        MethodInfo m = Host.FindMethod(GetType(), methodName, value, hasValue);
        if (m == null)
        {
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
        var routine = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new[] { value } : null, null);
        return Begin(routine, methodName, false);
    }

    Coroutine Begin(IEnumerator routine, string methodName, bool invoke)
    {
        if (!invoke && !gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
            return null;
        }
        var c = new Coroutine(this, routine, methodName, invoke);
        Host.routines.Add(c);
        c.Step();
        return c;
    }

    internal void Sync()
    {
        if (Host.hold > 0 || destroyed || !gameObject.inScene)
            return;
        bool active = gameObject.activeInHierarchy;
        if (active && !awoken)
        {
            awoken = true;
            Host.Call(this, "Awake");
            if (destroyed)
                return;
            active = gameObject.activeInHierarchy;
        }
        if (active && enabledFlag && !live)
        {
            live = true;
            if (!started && !startQueued)
            {
                startQueued = true;
                Host.starts.Add(this);
            }
            Host.Call(this, "OnEnable");
        }
        else if (!(active && enabledFlag) && live)
        {
            live = false;
            Host.Call(this, "OnDisable");
        }
        if (!active)
            StopAllCoroutines();
    }

    internal void Disable()
    {
        Host.Stop(this, c => true);
        if (!live)
            return;
        live = false;
        Host.Call(this, "OnDisable");
    }
}

public class YieldInstruction
{
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public sealed class WaitForEndOfFrame : YieldInstruction
{
}

public sealed class WaitForFixedUpdate : YieldInstruction
{
}

public class AsyncOperation : YieldInstruction
{
    public bool isDone { get; internal set; }
}

public sealed class Coroutine : YieldInstruction
{
    internal readonly MonoBehaviour owner;
    internal readonly string method;
    internal readonly bool invoke;
    readonly IEnumerator routine;
    readonly List<Coroutine> waiters = new();
    internal bool done;
    object wait;
    int frame;
    double until;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method, bool invoke)
    {
        (this.owner, this.routine, this.method, this.invoke) = (owner, routine, method, invoke);
    }

    internal void Step()
    {
        while (!done)
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                Stop();
                foreach (Coroutine waiter in waiters)
                    waiter.Step();
                return;
            }
            wait = routine.Current;
            if (done)
                return;
            if (wait is Coroutine c)
            {
                if (c.done)
                    continue;
                c.waiters.Add(this);
                return;
            }
            int p = Host.phase;
            bool nextFrame = wait is WaitForEndOfFrame ? p >= Host.EndOfFrame : wait is WaitForFixedUpdate ? p >= Host.Fixed : p > Host.Outside;
            frame = Time.frameCount + (nextFrame ? 1 : 0);
            if (wait is WaitForSeconds w)
                until = Time.now + w.seconds;
            return;
        }
    }

    internal bool Due(int phase)
    {
        if (done || wait is Coroutine || Time.frameCount < frame)
            return false;
        if (wait is WaitForEndOfFrame || wait is WaitForFixedUpdate)
            return phase == (wait is WaitForEndOfFrame ? Host.EndOfFrame : Host.Fixed);
        return phase == Host.Resuming && (wait is WaitForSeconds ? Time.now >= until - Time.Eps : wait is AsyncOperation a ? a.isDone : wait is not WWW www || www.isDone);
    }

    internal void Stop()
    {
        done = true;
        Host.routines.Remove(this);
    }
}

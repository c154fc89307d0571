// Stand-in for the Unity engine: AudioClip, AudioSource, AudioListener and Animation (timing only, no sound or motion).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class AudioClip : Object
{
    /// <summary>
    /// Settable here and one second by default; in Unity the length is read-only and comes from the
    /// clip's audio data.
    /// </summary>
    public float length { get; set; } = 1f;
}

public sealed class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    public float volume = 1f;
    bool playing;
    double startTime;

    public bool isPlaying => playing && clip is not null && (loop || Time.now < startTime + clip.length - Time.Eps);

    public void Play() => (playing, startTime) = (true, Time.now);

    public void Stop() => playing = false;

    public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
    {
        var go = new GameObject("One shot audio");
        go.transform.position = position;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.Play();
        Host.timed.Add((go, Time.now + clip.length));
    }
}

public sealed class AudioListener : Behaviour
{
    public static float volume { get; set; } = 1f;
}

public sealed class Animation : Behaviour
{
    readonly Dictionary<string, AnimationState> states = new();
    double endTime;

    /// <summary>
    /// An unknown name creates and stores a new state here, where Unity returns null.
    /// </summary>
    public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState();

    public bool isPlaying => Time.now < endTime - Time.Eps;

    public void Play()
    {
        endTime = Time.now;
        foreach (AnimationState s in states.Values)
            endTime = Math.Max(endTime, Time.now + (s.speed < 0f ? s.time : s.length - s.time) / Math.Abs(s.speed));
    }
}

public sealed class AnimationState
{
    public float speed = 1f;
    public float time;
    public float length = 1f;
}

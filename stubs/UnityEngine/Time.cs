// Stand-in for the Unity engine: simulated Time (a fixed step per frame, no wall clock).
namespace UnityEngine;

public static class Time
{
    internal const double Step = 0.02;
    internal const double Eps = 1e-6;
    internal static double now;
    internal static double real;

    public static int frameCount { get; internal set; }

    public static float time => (float)now;

    public static float deltaTime => (float)Step * timeScale;

    public static float fixedDeltaTime => (float)Step;

    public static float realtimeSinceStartup => (float)real;

    public static float timeScale { get; set; } = 1f;
}

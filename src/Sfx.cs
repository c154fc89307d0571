using UnityEngine;

/// <summary>
/// Sound effects: one of the clips, picked at random, while the Effects option is on.
/// </summary>
public static class Sfx
{
    public static void PlayClipAtPoint(AudioClip[] clips, Vector3 position)
    {
        if (UserPrefs.Get(UserPrefs.Options.Effects))
        {
            AudioSource.PlayClipAtPoint(ArrayUtils.RandomItem(clips), position);
        }
    }
}

/// <summary>
/// Sound effects that never overlap: a new one is skipped while the last is still playing.
/// </summary>
public static class SfxQueue
{
    private static float busyUntil;

    public static void PlayClipAtPoint(AudioClip[] clips, Vector3 position)
    {
        if (UserPrefs.Get(UserPrefs.Options.Effects) && Time.time >= busyUntil)
        {
            AudioClip clip = ArrayUtils.RandomItem(clips);
            AudioSource.PlayClipAtPoint(clip, position);
            busyUntil = Time.time + clip.length;
        }
    }
}

using UnityEngine;

/// <summary>
/// The background music: one looping source kept across scenes, silent while the Music option is off.
/// </summary>
public static class Music
{
    private static AudioSource source;

    public static void PlayMusic(AudioClip clip)
    {
        if (!source)
        {
            GameObject player = new GameObject("Music");
            Object.DontDestroyOnLoad(player);
            source = player.AddComponent<AudioSource>();
            source.loop = true;
        }
        source.clip = clip;
        if (UserPrefs.Get(UserPrefs.Options.Music))
        {
            source.Play();
        }
        else
        {
            source.Stop();
        }
    }
}

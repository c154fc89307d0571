using UnityEngine;

/// <summary>
/// The player's options, kept in PlayerPrefs; every option is on until set.
/// </summary>
public static class UserPrefs
{
    public enum Options
    {
        Accelerometer,
        Music,
        Effects
    }

    public static void Set(Options option, bool value)
    {
        PlayerPrefs.SetInt(option.ToString(), value ? 1 : 0);
    }

    public static bool Get(Options option)
    {
        return PlayerPrefs.GetInt(option.ToString(), 1) == 1;
    }
}

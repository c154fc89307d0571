/*
 * Turns an enum key into display text. The Localization asset is read once on the first call, and
 * every "Key = text" pair is cached. Lines with no "=" after the first character are skipped, and
 * a later line with the same key overwrites an earlier one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LocalizatorStrings
{
    AndGet,
    BeatYou,
    ClearData,
    ClearDataSuccess,
    ClearProgressRequest,
    DeadHeat,
    Done,
    Error,
    Exit,
    ExitRequest,
    Finish,
    GetMoreCoins,
    InProgress,
    LoadingLevel,
    LoadingNotifications,
    LoadingShadow,
    Locked,
    NoInternet,
    RemoveAds,
    UluruDescription,
    UluruUnlock,
    UluruWarning,
    Unlock,
    UnlockConditionLevel,
    UnlockLevel,
    UnlockMoreCoinsRequest,
    UnlockPackage,
    UnlockPackageAllLevelDescription,
    UnlockPackageCoinsDescription,
    UnlockPackageDescription,
    UnlockPackageLevelDescription,
    UnlockPayRequest,
    YouLose,
    YouWin
}

/// <summary>
/// The game's texts, read from Resources/Localization: one "Key = text" a line, "\n" for a line break.
/// </summary>
public static class Localizator
{
    private static Dictionary<string, string> texts;

    public static string Get(LocalizatorStrings key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            TextAsset file = (TextAsset)Resources.Load("Localization", typeof(TextAsset));
            foreach (string line in file.text.Split('\n'))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    // Trimming also drops a trailing carriage return, and the two characters \n
                    // become a line break; e.g. "Done = All\nset" gives two lines.
                    texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim().Replace("\\n", "\n");
                }
            }
        }
        // An enum name with no line in the asset throws KeyNotFoundException.
        return texts[key.ToString()];
    }
}

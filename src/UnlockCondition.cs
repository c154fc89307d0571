using System;
using UnityEngine;

/// <summary>
/// Unlocks a level or a rider part once another level is passed, or when it is bought out.
/// </summary>
[Serializable]
public class UnlockCondition
{
    public string id;
    /// <summary>
    /// The scene of the level to pass; empty when there is no condition.
    /// </summary>
    public string level;

    public bool IsInitialized
    {
        get { return !string.IsNullOrEmpty(level); }
    }

    public bool IsUnlocked
    {
        get { return IsBought || ProductInfo.Instance.GetLevel(level).IsPassed; }
    }

    public bool IsBought
    {
        get { return PlayerPrefs.GetInt("UnlockBought_" + id) == 1; }
        set { PlayerPrefs.SetInt("UnlockBought_" + id, value ? 1 : 0); }
    }

    public string GetDescription()
    {
        return string.Format(Localizator.Get(LocalizatorStrings.UnlockConditionLevel), ProductInfo.Instance.GetLevel(level).Title);
    }
}

using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's catalogue: packages with their levels, partner game links and purchases. Loaded from
/// Resources/ProductInfo.
/// </summary>
public class ProductInfo : ScriptableObject
{
    private static ProductInfo instance;

    public string mainScene;
    public PackageInfo[] packages;
    public LinkInfo[] links;
    public GSInappItem unlockAllPacks;
    public string supportUrl;
    public string fullVersionUrl;

    public static ProductInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (ProductInfo)Resources.Load("ProductInfo", typeof(ProductInfo));
                foreach (PackageInfo package in instance.packages)
                {
                    for (int i = 0; i < package.levels.Length; i++)
                    {
                        package.levels[i].package = package;
                        package.levels[i].index = i;
                    }
                }
            }
            return instance;
        }
    }

    public string GetFullVersionUrl()
    {
        return fullVersionUrl;
    }

    /// <summary>
    /// The levels the all-packs offer opens: every level that is not free.
    /// </summary>
    public int SpecialOfferLevelCounts
    {
        get { return packages.Sum(p => p.levels.Length - p.freeLevelsCount); }
    }

    /// <summary>
    /// Ads are shown until any purchase is owned.
    /// </summary>
    public bool IsShowAd
    {
        get { return !unlockAllPacks.IsBought && packages.All(p => p.unlock == null || !p.unlock.IsBought); }
    }

    public LevelInfo GetLevel(string sceneName)
    {
        return packages.SelectMany(p => p.levels).FirstOrDefault(l => l.scene == sceneName);
    }

    /// <summary>
    /// Wipes level progress and the levels unlocked with coins; purchases stay.
    /// </summary>
    public void Clear()
    {
        foreach (PackageInfo package in packages)
        {
            foreach (LevelInfo level in package.levels)
            {
                PlayerPrefs.DeleteKey("LevelUnlocked_" + level.scene);
            }
        }
        GSApp.UserProfile.Levels = new System.Collections.Generic.List<UserProfile.LevelScore>();
    }
}

[Serializable]
public class PackageInfo
{
    public string title;
    public string spriteName;
    public LevelInfo[] levels;
    public int freeLevelsCount;
    /// <summary>
    /// The purchase that opens the package; none for a package that comes with the game.
    /// </summary>
    public GSInappItem unlock;

    public bool useAllPacksUnlock
    {
        get { return ProductInfo.Instance.unlockAllPacks.IsBought; }
    }

    public bool IsBought
    {
        get { return unlock == null || unlock.IsBought; }
    }

    public int PassedLevel
    {
        get { return levels.Count(l => l.IsPassed); }
    }
}

[Serializable]
public class LevelInfo
{
    public string scene;
    public int unlockPrice = 100;
    public UnlockCondition UnlockCondition = new UnlockCondition();

    [NonSerialized]
    public PackageInfo package;
    [NonSerialized]
    public int index;
    /// <summary>
    /// The recorded ride of the opponent in a duel; null when riding alone.
    /// </summary>
    [NonSerialized]
    public ScoreInfo OpponentScore;

    public string Title
    {
        get { return package.title + " " + (index + 1); }
    }

    /// <summary>
    /// Free levels of a package, or any level of a bought package.
    /// </summary>
    public bool IsBought
    {
        get { return index < package.freeLevelsCount || package.IsBought || package.useAllPacksUnlock; }
    }

    public bool CanPlay
    {
        get
        {
            return IsBought && (index == 0 || package.levels[index - 1].IsPassed
                || PlayerPrefs.GetInt("LevelUnlocked_" + scene) == 1
                || (UnlockCondition.IsInitialized && UnlockCondition.IsUnlocked));
        }
    }

    public bool IsPassed
    {
        get { return progress != null && progress.IsPassed; }
    }

    public bool IsClearVictory
    {
        get { return progress != null && progress.IsClear; }
    }

    public float BestTime
    {
        get { return progress != null ? progress.BestTime : 0f; }
    }

    public int GetUnlockPrice()
    {
        return unlockPrice;
    }

    public static void Unlock(LevelInfo level)
    {
        PlayerPrefs.SetInt("LevelUnlocked_" + level.scene, 1);
    }

    private UserProfile.LevelScore progress
    {
        get { return GSApp.UserProfile.Levels.Find(l => l.scene == scene); }
    }
}

[Serializable]
public class LinkInfo
{
    public string title;
    public string spriteName;
    public string url;
}

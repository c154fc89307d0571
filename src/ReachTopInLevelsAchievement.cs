using System;
using UnityEngine;

/// <summary>
/// The key includes both thresholds, so each configured instance keeps its own counter.
/// </summary>
public class ReachTopInLevelsAchievement : Achievement
{
    public Int32 LevelsCount = 5;

    public Int32 MinimumTopPlace = 100;

    private Int32 CompletedLevelsCount
    {
        get
        {
            return PlayerPrefs.GetInt(GenerateKey(), 0);
        }

        set
        {
            PlayerPrefs.SetInt(GenerateKey(), value);
        }
    }

    private String GenerateKey()
    {
        // For example, LevelsCount 5 and MinimumTopPlace 100 give the key "A_5_100".
        return String.Format("A_{0}_{1}", this.LevelsCount, this.MinimumTopPlace);
    }

    /// <summary>
    /// Each level ended at the minimum place or better is counted; LevelsCount of them achieve it.
    /// </summary>
    public override Boolean Check(Int32 number)
    {
        if (number <= this.MinimumTopPlace)
        {
            CompletedLevelsCount++;
        }
        return CompletedLevelsCount >= this.LevelsCount;
    }
}

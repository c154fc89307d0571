/*
 * Recounts the passed levels in the user profile on every check and is achieved once that count
 * reaches LevelsCount, which defaults to 1.
 */
using System;

public class CompleteLevelAchievement : Achievement
{
    public Int32 LevelsCount = 1;

    public override Boolean Check()
    {
        return GetCompleteLevelCount() >= LevelsCount;
    }

    private Int32 GetCompleteLevelCount()
    {
        var count = 0;

        foreach (var level in GSApp.UserProfile.Levels)
        {
            if (level.IsPassed)
            {
                count++;
            }
        }

        return count;
    }
}

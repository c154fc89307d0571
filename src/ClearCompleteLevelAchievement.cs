/*
 * Recounts the profile levels that are both clear and passed on every check, and is achieved once
 * that count reaches LevelsCount; with the default of 1, one such level is enough.
 */
using System;

public class ClearCompleteLevelAchievement : Achievement
{
    public Int32 LevelsCount = 1;

    public override Boolean Check()
    {
        return GetClearCompleteLevelCount() >= LevelsCount;
    }

    private Int32 GetClearCompleteLevelCount()
    {
        var count = 0;

        foreach (var level in GSApp.UserProfile.Levels)
        {
            if (level.IsClear && level.IsPassed)
            {
                count++;
            }
        }

        return count;
    }
}

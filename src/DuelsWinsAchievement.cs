/*
 * Achieved once the app's duel win count reaches DuelsWinCount, which defaults to 1.
 */
using System;

public class DuelsWinsAchievement : Achievement
{
    public Int32 DuelsWinCount = 1;

    public override Boolean Check()
    {
        return GSApp.DuelsWon >= this.DuelsWinCount;
    }
}

/*
 * Achieved when the given place is MinimumTopPlace or better, for example 42 against the default
 * 100.
 */
using System;

public class ReachTopAnyAchievement : Achievement
{
    public Int32 MinimumTopPlace = 100;

    public override Boolean Check(Int32 number)
    {
        return number <= this.MinimumTopPlace;
    }
}

/*
 * Achieved once the part after the bike name's first underscore isn't Default.
 */
using System;

public class BuyBikeColorAchievement : Achievement
{
    public override Boolean Check()
    {
        return GSApp.Bike.Split('_')[1] != "Default";
    }
}

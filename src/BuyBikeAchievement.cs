/*
 * Achieved when the current bike's name, up to its first underscore, equals BikeName.
 */
using System;
using UnityEngine;

public class BuyBikeAchievement : Achievement
{
    public String BikeName;

    public override Boolean Check()
    {
        return GSApp.Bike.Split('_')[0] == this.BikeName;
    }
}

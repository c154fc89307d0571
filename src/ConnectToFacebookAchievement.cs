/*
 * Achieved once the app records that a Facebook login ever happened.
 */
using System;

public class ConnectToFacebookAchievement : Achievement
{
    public override Boolean Check()
    {
        return GSApp.HasEverLoggedInFb;
    }
}

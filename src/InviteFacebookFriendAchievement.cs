/*
 * Achieved once the app records that a friend was ever invited.
 */
using System;
using UnityEngine;

public class InviteFacebookFriendAchievement : Achievement
{
    public override Boolean Check()
    {
        return GSApp.HasEverInvitedFriend;
    }
}

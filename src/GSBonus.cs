/*
 * Track stars that announce themselves through Messenger and hide once ridden through. Each star's
 * place is a bit flag, so several places combine into one value.
 */
using System;
using UnityEngine;

[Flags]
public enum GSBonusPositions
{
    None = 0,
    First = 1,
    Second = 2,
    Third = 4
}

public static class GSBonusPositionsExtensions
{
    public static bool IsSet(this GSBonusPositions value, GSBonusPositions flag)
    {
        return (value & flag) == flag;
    }

    public static int GetFlagsCount(this GSBonusPositions value)
    {
        int count = 0;
        // Counts set bits by shifting right, e.g. First|Third = 5 = binary 101 gives 2.
        for (int bits = (int)value; bits != 0; bits >>= 1)
        {
            count += bits & 1;
        }
        return count;
    }
}

/// <summary>
/// A star on the track; collected when the bike rides through it.
/// </summary>
public class GSBonus : MonoBehaviour
{
    public GSBonusPositions Position;

    void OnTriggerEnter()
    {
        Messenger<GSBonus>.Invoke("OnBonus", this);
        gameObject.SetActive(false);
    }
}

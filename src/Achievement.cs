/*
 * Base asset for one achievement: its store IDs, a reached flag, and two check hooks that return
 * false unless a subclass overrides them.
 */
using UnityEngine;

public class Achievement : ScriptableObject
{
    public string AndroidId;

    public string iOSId;

    [HideInInspector]
    public bool IsAchieve;

    public virtual bool Check()
    {
        return false;
    }

    public virtual bool Check(int number)
    {
        return false;
    }
}

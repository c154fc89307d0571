using System.Linq;
using UnityEngine;

/// <summary>
/// One piece of the rider's outfit. The shop's parts are prefabs under Resources/RiderParts/&lt;group&gt;.
/// </summary>
public class GSRiderPart : MonoBehaviour
{
    public enum Group
    {
        Foot,
        Arm,
        Head,
        Body,
        Leg
    }

    public Group group;
    public int price;

    public static GSRiderPart[] LoadParts(Group group)
    {
        return Resources.LoadAll("RiderParts/" + group, typeof(GSRiderPart)).Cast<GSRiderPart>().ToArray();
    }

    /// <summary>
    /// The shop's prefab of this part.
    /// </summary>
    public GSRiderPart GetUIPart()
    {
        return (GSRiderPart)Resources.Load("RiderParts/" + group + "/" + name, typeof(GSRiderPart));
    }

    /// <summary>
    /// Free parts are always owned.
    /// </summary>
    public bool IsBought
    {
        get { return price == 0 || PlayerPrefs.GetInt("RiderPart_" + name) == 1; }
        set { PlayerPrefs.SetInt("RiderPart_" + name, value ? 1 : 0); }
    }

    public GSRiderPartUnlock UnlockComponent
    {
        get { return GetComponent<GSRiderPartUnlock>(); }
    }
}

/// <summary>
/// Locks a rider part until its condition is met; a buyout price above zero lets it be bought at once.
/// </summary>
public class GSRiderPartUnlock : MonoBehaviour
{
    public int BuyoutPrice;
    public UnlockCondition Unlock = new UnlockCondition();
}

using System;
using UnityEngine;

/// <summary>
/// A store purchase: opens what it unlocks and brings coins.
/// </summary>
[Serializable]
public class GSInappItem
{
    public string iosID;
    public float price;
    public int amount;

    public bool IsBought
    {
        get { return PlayerPrefs.GetInt("Bought_" + iosID) == 1; }
    }

    /// <summary>
    /// Asks the store and keeps the unlock panel told of the state; onBought runs only when paid.
    /// </summary>
    public void Purchase(Action onBought)
    {
        UIPackageUnlock panel = UI.instance.unlockPanel;
        panel.InAppInProgress();
        Billing.Purchase(iosID, delegate
        {
            PlayerPrefs.SetInt("Bought_" + iosID, 1);
            PlayerPrefs.Save();
            GSApp.Moneys += amount;
            GALocal.Purchase(iosID);
            panel.InAppComplete();
            if (onBought != null)
            {
                onBought();
            }
        }, panel.InAppError);
    }
}

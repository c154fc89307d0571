/*
 * Unlock panel for one level package, or for all packages as a special offer, that also shows
 * purchase progress. Activate clears every section through DisableAll. It then shows the
 * in-progress text if the static IsInAppInProgress flag marks a purchase as running, and otherwise
 * builds the default view. unlockOneActive decides which offer DefaultView describes;
 * ShowUnlockOne and ShowSpecialOffer set it and re-run Activate. The InApp methods replace the
 * view with a state line and update the shared flag, so a reopened panel still reports a running
 * purchase.
 */
using UnityEngine;

public class UIPackageUnlock : MonoBehaviour
{
    public GameObject unlockAll;
    public GameObject unlockOne;
    public GameObject inProgress;
    public GameObject back;

    public UILabel title;
    public UILabel labelDesc;
    public UILabel labelGoods;
    public UILabel labelState;
    public UILabel labelUluru;
    public UILabel labelUluruGoods;

    public UIButton specialOfferButton;

    /// <summary>
    /// Static, so it outlives this panel instance; InAppInProgress sets it, and InAppError and
    /// InAppComplete clear it.
    /// </summary>
    public static bool IsInAppInProgress = false;

    private bool unlockOneActive = true;

    /// <summary>
    /// Must be set before Activate while the single-package view is active, because DefaultView
    /// reads its unlock item, levels and title.
    /// </summary>
    public PackageInfo package { get; set; }

    void Activate()
    {
        title.text = Localizator.Get(LocalizatorStrings.UnlockPackage);
        DisableAll();

        if (IsInAppInProgress)
            ChangeStateText(Localizator.Get(LocalizatorStrings.InProgress));
        else
            DefaultView();
    }

    void DefaultView()
    {
        // Exactly one of the two offer groups is visible.
        unlockAll.SetActive(!unlockOneActive);
        unlockOne.SetActive(unlockOneActive);

        labelDesc.gameObject.SetActive(true);
        labelGoods.gameObject.SetActive(true);
        labelUluru.gameObject.SetActive(false);
        labelUluruGoods.gameObject.SetActive(false);
        // The special offer button appears only when ads are shown; the branches below can hide it
        // again.
        specialOfferButton.gameObject.SetActive(ProductInfo.Instance.IsShowAd);
        // set text goods to default state
        labelGoods.text = string.Empty;

        if (unlockOneActive)
        {
            GSInappItem unlock = package.unlock;
            // These two IDs get the warning layout: the normal description, goods list and special
            // offer button are swapped for the two Uluru labels, and the title becomes a warning.
            if (unlock.iosID == "tx3package5" || unlock.iosID == "tx3packageDesert")
            {
                // set custom text for Uluru package
                labelDesc.gameObject.SetActive(false);
                labelGoods.gameObject.SetActive(false);
                specialOfferButton.gameObject.SetActive(false);
                labelUluru.gameObject.SetActive(true);
                labelUluruGoods.gameObject.SetActive(true);

                title.text = Localizator.Get(LocalizatorStrings.UluruWarning);
                labelUluru.text = Localizator.Get(LocalizatorStrings.UluruDescription);
                labelUluru.text += "\n\n " + Localizator.Get(LocalizatorStrings.UluruUnlock)
                    + "\n" + Localizator.Get(LocalizatorStrings.AndGet) + ":";
                // The #,##0 format groups thousands, for example 12500 becomes 12,500 with a comma
                // separator.
                labelUluruGoods.text = "* " + string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageCoinsDescription),
                                                                unlock.amount.ToString("#,##0"));
                if (ProductInfo.Instance.IsShowAd)
                    labelUluruGoods.text += "\n* " + Localizator.Get(LocalizatorStrings.RemoveAds);
            }
            else
            {
                float price = unlock.price;
                // The price is shown with two decimals, for example 1.5 becomes 1.50.
                labelDesc.text = string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageDescription), price.ToString("0.00"));
                labelGoods.text += "- " + string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageLevelDescription),
                                    package.levels.Length - package.freeLevelsCount, package.title);
                if (ProductInfo.Instance.IsShowAd)
                    labelGoods.text += "\n- " + Localizator.Get(LocalizatorStrings.RemoveAds);
                labelGoods.text += "\n- " + string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageCoinsDescription), unlock.amount.ToString("#,##0"));

                // This ID keeps the normal layout but hides the special offer button.
                if (unlock.iosID == "tx3package6")
                {
                    specialOfferButton.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // The special offer view uses the all-packs in-app item and takes its level count from
            // SpecialOfferLevelCounts.
            GSInappItem specialInapp = ProductInfo.Instance.unlockAllPacks;
            float price = specialInapp.price;
            labelDesc.text = string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageDescription), price.ToString("0.00"));
            labelGoods.text += "- " + string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageAllLevelDescription),
                            ProductInfo.Instance.SpecialOfferLevelCounts);
            if (ProductInfo.Instance.IsShowAd)
                labelGoods.text += "\n- " + Localizator.Get(LocalizatorStrings.RemoveAds);
            
            labelGoods.text += "\n- " + string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageCoinsDescription), specialInapp.amount.ToString("#,##0"));
        }
    }

    void DisableAll()
    {
        unlockAll.SetActive(false);
        unlockOne.SetActive(false);
        inProgress.SetActive(false);

        labelUluru.gameObject.SetActive(false);
	    labelUluruGoods.gameObject.SetActive(false);
        labelDesc.gameObject.SetActive(false);
        labelGoods.gameObject.SetActive(false);
    }

    void ChangeStateText(string text)
    {
        // A null or empty text hides the progress section; any other text shows it with that text.
        if (string.IsNullOrEmpty(text))
            inProgress.SetActive(false);
        else
        {
            inProgress.SetActive(true);
            labelState.text = text;
        }
    }

    private void BuyAll()
    {
        // BackAfterBuying is passed as the purchase callback, so the panel navigates away only
        // when Purchase calls it.
        ProductInfo.Instance.unlockAllPacks.Purchase(BackAfterBuying);
    }

    private void BuyOne()
    {
        GALocal.BuyPackageCount(package.title);
        
        if (package.title == "Xtreme")
        {
            GALocal.FlurryClick("Extreme world pop up click unlock");
        }
            
        package.unlock.Purchase(null);
        // The single-package purchase gets a null callback, and the panel navigates back at once
        // without waiting for the result.
        Back();
    }

    void BackAfterBuying()
    {
        // In the main scene with a back panel set, the panel returns to it; otherwise the main
        // menu is loaded.
        if (Application.loadedLevelName == ProductInfo.Instance.mainScene && back != null)
            UI.instance.ShowPanel(back);
        else
            UI.instance.LoadMainMenu();
    }

    public void Back()
    {
        // Leaving the single offer goes to back or the main menu, while leaving the special offer
        // only switches back to the single offer.
        if (unlockOneActive)
        {
            if (Application.loadedLevelName == ProductInfo.Instance.mainScene)
                UI.instance.ShowPanel(back);
            else
                UI.instance.LoadMainMenu();
        }
        else
            ShowUnlockOne();
    }

    void ShowUnlockOne()
    {
        unlockOneActive = true;
        Activate();
    }

    void ShowSpecialOffer()
    {
        unlockOneActive = false;
        Activate();
    }

    public void InAppError(string error)
    {
        DisableAll();
        ChangeStateText(Localizator.Get(LocalizatorStrings.Error));
        IsInAppInProgress = false;
    }

    public void InAppInProgress()
    {
        DisableAll();
        ChangeStateText(Localizator.Get(LocalizatorStrings.InProgress));
        IsInAppInProgress = true;
    }

    public void InAppComplete()
    {
        DisableAll();
        ChangeStateText(string.Format("{0}!", Localizator.Get(LocalizatorStrings.Done)));
        IsInAppInProgress = false;
    }
}

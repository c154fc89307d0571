/*
 * Package picker: Activate removes existing button children from the grid and clones one
 * UIPackageItem per package with reset position and scale. It then repositions the grid. Clicking
 * an item calls back into the parent UIPackages, which sets that package on the levels panel. It
 * then shows the unlock panel for a locked package, or the levels panel otherwise. A package
 * counts as locked when it neither uses the all-packs unlock nor has been bought, and the lock
 * icon follows the same rule.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Guid = System.Guid;

public class UIPackageItem : MonoBehaviour
{
    [HideInInspector]
    public PackageInfo info;
    public UISlicedSprite image;
    public UISlicedSprite background;
    public UITexture lockIcon;

    protected void Start()
    {
        image.spriteName = info.spriteName;
        lockIcon.gameObject.SetActive(!info.useAllPacksUnlock && !info.IsBought);
    }

    private void OnEnable()
    {
        // Every 0.3 seconds the coroutine checks IsBought; once it is true, the lock icon is
        // hidden and the loop ends. The check starts again on each enable.
        StartCoroutine("C_CheckBought");
    }

    protected void OnClick()
    {
        UIPackages packs = this.GetParentComponent<UIPackages>();
        packs.ItemClick(info);
    }

    private IEnumerator C_CheckBought()
    {
        while (true)
        {
            yield return new WaitForSeconds(.3f);
            if (info.IsBought)
            {
                lockIcon.gameObject.SetActive(false);
                break;
            }            
        }
    }
}

public class UIPackages : MonoBehaviour
{
    public UIPackageItem item;
    public UIGrid grid;
    public UIBikeCustomize BikeCustomize;
    public UILevels levels;

    protected void Activate()
    {
        foreach (var i in grid.GetComponentsInChildren<UIButton>())
            DestroyImmediate(i.gameObject);

        foreach (PackageInfo info in ProductInfo.Instance.packages)
        {
            UIPackageItem pack = item.Clone();
            pack.info = info;
            pack.transform.parent = grid.transform;
            pack.transform.localPosition = Vector3.zero;
            pack.transform.localScale = Vector3.one;

            // Only the package titled Xtreme gets an extra click-tracking component, labelled with
            // its title.
            if (info.title == "Xtreme")
            {
                GAFlurryClick ga = pack.gameObject.AddComponent<GAFlurryClick>();
                ga.Action = GALocal.Actions.Packages;
                ga.Label = "click " + info.title;
            }
        }

        grid.Reposition();
    }

    public void ItemClick(PackageInfo info)
    {
        // The package is set before either branch, so levels holds the clicked package even when
        // the unlock panel is shown.
        levels.package = info;

        if (!info.useAllPacksUnlock && !info.IsBought)
        {
            if (info.title == "Xtreme")
            {
                if (info.IsBought)
                {
                    GALocal.FlurryClick("Packages click xtreme", "bought");
                }
                else
                {
                    GALocal.FlurryClick("Packages click xtreme", "locked");
                }
            }
            UI.instance.ShowUnlockPanel(info);

        }
        else
            UI.instance.ShowPanel(levels);
    }
}

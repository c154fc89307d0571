/*
 * Builds a grid of outbound link entries from the product's link list and pays a coin bonus on the
 * first click of each link. UILinks.Activate removes existing button children from the grid and
 * clones the template item once per LinkInfo. Each clone is parented under the grid with a reset
 * local transform, and the grid is repositioned at the end. In Start, each UILinkItem fills its
 * label and sprite, attaches a GAClick tagged with the link title, and drops its coin badge once
 * GSApp reports that link as clicked.
 */
using UnityEngine;
using Galaxy.UI;
using Galaxy;
using Skins;

public class UILinkItem : MonoBehaviour
{
    public LinkInfo info;
    public UILabel title;
    public UISlicedSprite image;
    public Material material;
    public GameObject plusCoins;
    public UILabel plusCoinsLabel;

    public bool IsFromFreeShop = false;

    protected void Start()
    {
        plusCoins.SetActive(true);

        // The badge is switched on first and destroyed if the link was already clicked, so only
        // unclicked links show the bonus.
        if (GSApp.GameClicked(info))
            Destroy(plusCoins.gameObject);

        title.text = info.title;
        image.spriteName = info.spriteName;
        GAClick ga = gameObject.AddComponent<GAClick>();
        ga.Action = IsFromFreeShop ? GALocal.Actions.FreeShop : GALocal.Actions.Links;
        ga.Label = info.title;
    }

    protected void OnClick()
    {
        Application.OpenURL(info.url);

        // The reward is paid once per link, because ClickGame records the click; for example, a
        // balance of 250 becomes 350 on the first click, and later clicks only open the URL.
        if (!GSApp.GameClicked(info))
        {
            GSApp.Moneys = GSApp.Moneys + 100;
            GSApp.ClickGame(info);
            Destroy(plusCoins.gameObject);
        }
    }
}

public class UILinks : MonoBehaviour
{
    public UILinkItem item;
    public UIGrid grid;
    public UIRevmobItem revmobSource;
	public GameObject back;

    private void Back()
	{
		UI.instance.ShowPanel(back);
	}

    protected void Activate()
    {
        GSApp.GmgShowCount++;
        
        foreach (var i in grid.GetComponentsInChildren<UIButton>())
            if (i)
                DestroyImmediate(i.gameObject);

        foreach (LinkInfo info in ProductInfo.Instance.links)
        {
            print("####" + info.title);
            UILinkItem link = item.Clone();
            link.info = info;
            link.transform.parent = grid.transform;
            link.transform.localPosition = Vector3.zero;
            link.transform.localScale = Vector3.one;
            link.transform.localRotation = Quaternion.identity;
        }

        grid.Reposition();
    }
}

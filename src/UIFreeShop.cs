/*
 * Lists free-coin offers. checkItems turns on the social and YouTube entries that still apply and
 * counts them, together with rating and any link entries not yet clicked. Activate clears the grid
 * and starts a loop that every 0.1 seconds compares that count with the last one and, when it
 * differs, rebuilds a grid item for each unclicked link. HasItems reports whether any offer
 * remains.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using mobi;

public class UIFreeShop : MonoBehaviour
{
    public GameObject facebookConnect;
    public GameObject facebookInviteFriend;
    public GameObject facebookLike;
    public GameObject facebookRate;
	public GameObject subscribeYoutube;
    public UIGrid grid;
    public UILinkItem item;
    public GameObject inapp;

    private int items = 0;

    public UIFreeShop()
    {
        ;
    }

    protected void Start()
    {
        useGUILayout = false;
    }

    public bool HasItems()
    {
        return checkItems() > 0;
    }

    protected void Activate()
    {
        // Resetting items to 0 makes the first loop pass rebuild the grid, unless checkItems also
        // returns 0.
        items = 0;
        foreach (UILinkItem linkItem in grid.GetComponentsInChildren<UILinkItem>())
        {
            DestroyImmediate(linkItem.gameObject);
        }


        StartCoroutine(updateStuff());
    }

    private IEnumerator updateStuff()
    {
        while (true)
        {
            // checkItems runs again when the count differs, and each call also toggles the offer
            // objects.
            if (checkItems() == items)
            {
                yield return new WaitForSeconds(0.1f);
                continue;
            }
            items = checkItems();

            foreach (UILinkItem linkItem in grid.GetComponentsInChildren<UILinkItem>())
            {
                DestroyImmediate(linkItem.gameObject);
            }

            foreach (LinkInfo info in ProductInfo.Instance.links)
            {
                // Clicked links are skipped, the same ones checkItems leaves out of its count.
                if (GSApp.GameClicked(info))
                {
                    continue;
                }

                UILinkItem linkItem = item.Clone<UILinkItem>();

                linkItem.info = info;

                linkItem.IsFromFreeShop = true;	// Coins issues

                linkItem.transform.parent = grid.transform;
                linkItem.transform.localPosition = Vector3.zero;
                linkItem.transform.localScale = Vector3.one;
                linkItem.transform.localRotation = Quaternion.identity;
            }

            grid.Reposition();
            yield return new WaitForSeconds(0.1f);
        }
    }

    private int checkItems()
    {
        int sum = 0;

        bool isFacebookLoggedIn = Social.IsLoggedIn;
        // Connect is offered only to a player who is logged out and has never logged in, while
        // invite and like need a current login.
        bool hasConnectFB = !isFacebookLoggedIn && !GSApp.HasEverLoggedInFb;
        facebookConnect.SetActive(hasConnectFB);
        if (hasConnectFB)
        {
            sum++;
        }

        var hasInvite = isFacebookLoggedIn && !GSApp.HasEverInvitedFriend;
        facebookInviteFriend.SetActive(hasInvite);
        if (hasInvite)
        {
            sum++;
        }

        var isLike = isFacebookLoggedIn && !GSApp.HasEverLiked;
        facebookLike.SetActive(isLike);
        if (isLike)
        {
            sum++;
        }

        var needRate = !GSApp.HasEverRated;
        // The rating entry stays hidden, but an unrated player still adds one to the count. For
        // example, a logged-in player who has done nothing else counts 4, plus any unclicked
        // links.
        facebookRate.SetActive (false);
        if (needRate)
        {
            sum++;
        }

        var needYoutube = !GSApp.HasEverSubscribedYoutube;
        subscribeYoutube.SetActive(needYoutube);
        if (needYoutube)
        {
            sum++;
        }

        foreach (LinkInfo link in ProductInfo.Instance.links)
        {
            if (!GSApp.GameClicked(link))
            {
                sum++;
            }
        }

        return sum;
    }

    private void OfferWallClick()
    {
        print("offerWall");
    }

    private void Back()
    {
        UI.instance.ShowPanel(inapp);
    }

    private void FacebookLogin()
    {
        Social.Login();
    }
    private void Like()
    {
        Social.Like();
    }

    private void Invite()
    {
        Social.Invite();
    }
}

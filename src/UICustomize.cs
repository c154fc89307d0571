/*
 * Runs the rider customization shop. Choosing a group fills a grid with part views cloned from a
 * template. Choosing a part either offers to unlock it or fits it to the scene's character, and
 * the price label and buy/apply buttons follow the total of fitted parts not yet bought. Activate
 * caches the character and group views that the other handlers use, so it has to run first. Apply
 * charges that total and saves the character's config, or sends the player to get more coins; Back
 * and GetMoreCoins put the saved config back on the scene character, which drops unbought changes.
 */
using System.Collections.Generic;
using UnityEngine;
using mobi;

public class UICustomize : MonoBehaviour
{
    public UIPanel clip;
    public UIGrid grid;
    public UILabel moneysLabel;
    public UIRiderPartView viewSource;
    public UILabel price;
    public UIButton buy;
    public UIButton apply;

    public GameObject back;

    private List<UIRiderPartView> currentPartsInGrid = new List<UIRiderPartView>();

    public GSRiderPart.Group activeGroup;

    private Animation BikeLift;

    private bool isFirstOpenShop = true;

    Vector3 startPos;
    Vector4 startCliping;
    #region Internal

    /// <summary>
    /// Keeps the clip panel's starting position and clip range so GroupSelected can reset the
    /// scroll every time it refills the grid.
    /// </summary>
    void Awake()
    {
        startPos = clip.transform.localPosition;
        startCliping = clip.clipRange;
    }
    private void Activate()
    {
        GALocal.lastEvent = "Character shop";

        // character and groupViews are read later by updateGroups, calculateSum and Apply.
        character = (GSCharacter)FindObjectOfType(typeof(GSCharacter));
        groupViews = GetComponentsInChildren<UIRiderPartGroup>();

        BroadcastMessage("UpdateView");

        // Set before GroupSelected, so opening the shop never sends a click event for the default
        // Head group.
        isFirstOpenShop = true;
        GroupSelected(GSRiderPart.Group.Head);
        updatePrice(); 
    }

    private void OnClose()
    {
        AnimateLift(-2f);
        foreach (UIRiderPartView view in currentPartsInGrid)
        {
            Destroy(view.gameObject);    
        }
        currentPartsInGrid.Clear();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Plays the "Take 001" clip at the given speed and does nothing while BikeLift is null.
    /// </summary>
    private void AnimateLift(float speed) {
        if (BikeLift != null) {
            AnimationState state = BikeLift["Take 001"];
            state.speed = speed;
            if (speed < 0f) {
                // When run backward, a clip that is not playing starts from its end so it plays
                // back to the start; a clip that is already playing reverses from its current
                // time.
                state.time = BikeLift.isPlaying ? state.time : state.length;
            }
            BikeLift.Play();
        }
    }

    private void UpdateView()
    {
        moneysLabel.text = GSApp.Moneys.ToString();
    }

    private void ItemChanged()
    {
        BroadcastMessage("UpdateView");
    }

    public void ItemSelected(GSRiderPart part)
    {
        // A locked part is never fitted. If it has a buyout price above zero the player is asked
        // to buy it, otherwise only the unlock description is shown, and the method returns in
        // both cases.
        if (part.UnlockComponent && !part.UnlockComponent.Unlock.IsUnlocked)
        {
            if (part.UnlockComponent.BuyoutPrice > 0)
            {
                UI.instance.Quest(Localizator.Get(LocalizatorStrings.Unlock), 
                    string.Format(Localizator.Get(LocalizatorStrings.UnlockPayRequest),
                                  part.UnlockComponent.Unlock.GetDescription(), part.UnlockComponent.BuyoutPrice),
                    answer =>
                        {
                            if (answer)
                            {
                                // With too few coins a second prompt appears, and accepting it
                                // opens the coin store. The analytics event is sent whatever the
                                // answer.
                                if (!GSApp.HaveEnoughMoney(part.UnlockComponent.BuyoutPrice))
                                {
                                    UI.instance.Quest(Localizator.Get(LocalizatorStrings.GetMoreCoins),
                                        string.Format(Localizator.Get(LocalizatorStrings.UnlockMoreCoinsRequest), part.UnlockComponent.BuyoutPrice),
                                        res2 =>
                                        {
                                            GALocal.FlurryEvent("Need more coins pop up", "rider"); 
                                            if (res2)
                                            {
                                                GALocal.setIAPLocationNoFunds();
                                                UI.instance.GetMoreCoins(); 
                                            }
                                        });
                                }
                                else
                                {
                                    // Marks the unlock as bought, and ItemChanged broadcasts
                                    // UpdateView again, but the part is not fitted here; the
                                    // player has to select it once more.
                                    GSApp.Buy(part.UnlockComponent.BuyoutPrice);
                                    part.UnlockComponent.Unlock.IsBought = true;
                                    ItemChanged();
                                }
                            }
                        });
            }
            else
            {
                UI.instance.Message(Localizator.Get(LocalizatorStrings.Locked), part.UnlockComponent.Unlock.GetDescription());
            }

            
            return;
        }

        GALocal.CharacterShopClick(part.name);
        Debug.Log("####### add part " + part.name);

        // After fitting, the price and the group and selection highlighting are recomputed from
        // the character's new parts and config.
        character.AddPart(part);

        BroadcastMessage("UpdateView");

        updatePrice();
        updateGroups();
        Resources.UnloadUnusedAssets();
    }

    private void updatePrice()
    {
        int sum = calculateSum();

        // When nothing is owed only Apply is shown; otherwise the label reads, for example, "$250"
        // and only Buy is shown.
        if (sum <= 0)
        {
            price.text = string.Empty;
            buy.gameObject.SetActive(false);
            apply.gameObject.SetActive(true);
            return;
        }
        price.text = string.Format("${0}", sum);
        buy.gameObject.SetActive(true);
        apply.gameObject.SetActive(false);
        return;
    }

    public void GroupSelected(GSRiderPart.Group group)
    {
        foreach (UIRiderPartView view in currentPartsInGrid)
        {
            // DestroyImmediate removes the old views at once, whereas Destroy would wait until the
            // end of the frame, so grid.Reposition later in this call sees only the new views.
            DestroyImmediate(view.gameObject);
        }
        currentPartsInGrid.Clear();
        Resources.UnloadUnusedAssets();
        activeGroup = group;
        Debug.Log("GroupSelected " + group);
        foreach (GSRiderPart part in GSRiderPart.LoadParts(group))
        {
            UIRiderPartView partView = viewSource.Clone<UIRiderPartView>();
            partView.item = part;
            partView.transform.parent = grid.transform;
            partView.transform.localPosition = Vector3.zero;
            partView.transform.localRotation = Quaternion.identity;
            partView.transform.localScale = Vector3.one;
            currentPartsInGrid.Add(partView.GetComponent<UIRiderPartView>());
        }
       
        clip.transform.localPosition = startPos;
        clip.clipRange = startCliping;
        grid.Reposition();


        // The first call after Activate only clears the flag, so the default group selection does
        // not report a click.
        if (!isFirstOpenShop)
        {
            GALocal.CharacterShopClick(group.ToString());
        }
        else
        {
            isFirstOpenShop = false;
        }
        updateGroups();
    }

    private void updateGroups()
    {
        foreach(UIRiderPartGroup groupView in groupViews)
        {

            // The active group's splash turns white and the others turn black, except the Arm
            // group, whose splash is left unchanged when it is not active.
            if (groupView.group == activeGroup)
            {
                groupView.splash.color = Color.white;
            } else if(groupView.group != GSRiderPart.Group.Arm)
            {
                groupView.splash.color = Color.black;
            }

        }

        string config = character.Config;
        foreach (UIRiderPartView view in currentPartsInGrid)
        {
            // A view counts as selected when its item's object name appears anywhere in the
            // character's config string.
            if (config.Contains(view.item.gameObject.name))
            {
                view.selected = true;
            }
            else
            {
                view.selected = false;
            }
            view.UpdateView();
        }
    }

    private int calculateSum()
    {
        int sum = 0;
        Debug.Log("calculateSum {}");
        foreach (GSRiderPart part in character.GetParts())
        {
            // A part named "Gloves_1" never adds to the total.
            if (part.name.Equals("Gloves_1"))
            {
                continue;
            }
            // Price and bought state come from the part's UI counterpart; for example, two
            // unbought parts at 100 and 150 give 250.
            GSRiderPart uiPart = part.GetUIPart();
            if (!uiPart.IsBought)
            {
                Debug.Log("calculateSum " + uiPart.name);
                sum += uiPart.price;
            }
        }

        Debug.Log("calculateSum {} " + sum);
        return sum;
    }

    private void Apply()
    {

        int sum = calculateSum();

        // When nothing is owed, the current config is saved as the rider and the shop closes
        // without charging.
        if (sum == 0)
        {
            GSApp.Character = character.config;
            Back();
            return;
        }

        if (sum <= GSApp.Moneys)
        {
            List<string> addedItems = new List<string>();
            int cost = 0;
            foreach (GSRiderPart part in character.GetParts())
            {
                // Every fitted part is marked bought afterwards. Only the ones not yet bought are
                // logged and added to cost, which goes only to analytics; the amount charged is
                // sum.
                if (!part.IsBought)
                {
                    addedItems.Add(part.gameObject.name );
                    GSRiderPart uiPart = part.GetUIPart();
                    GALocal.CustomizeUpgradeCount(uiPart.name, uiPart.price);

                    GALocal.FlurryEvent("Coins spent", uiPart.name);

                    cost += uiPart.price;
                }

                part.IsBought = true;
                
            }

            GALocal.FlurryEvent("Upgrade rider click buy", cost + "");

            GSApp.Buy(sum);
            
           
            GSApp.Character = character.config;

            // Listeners are told about the new config before leaving. Back then copies the saved
            // config back onto the scene character.
            Messenger<string>.Invoke("CharacterConfigChanged", character.config);

            Vellatix.Achievements.CheckAtCharacterShop();

            Back();
        }
        else
        {
            // The value sent is the shortfall as a negative number; for example, 100 coins against
            // a 250 total sends "-150".
            GALocal.FlurryEvent("Upgrade Rider open get more coins", (GSApp.Moneys - sum) + "");
            GALocal.CharacterShopClick("Apply no funds");
            GetMoreCoins();
        }
    }

    void Back()
    {
        GSCharacter currentCharacter = (GSCharacter)FindObjectOfType(typeof(GSCharacter));
        // Putting GSApp.Character back on the scene character drops any fitted parts that were not
        // applied.
        currentCharacter.Config = GSApp.Character;
        UI.instance.ShowPanel(back);
    }

    void GetMoreCoins()
    {
        GSCharacter currentCharacter = (GSCharacter)FindObjectOfType(typeof(GSCharacter));
        currentCharacter.Config = GSApp.Character;
        GALocal.setIAPLocationNoFunds();
        UI.instance.GetMoreCoins();
    }
    #endregion

    UIRiderPartGroup[] groupViews;
    GSCharacter character;
}

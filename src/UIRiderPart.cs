using UnityEngine;

/// <summary>
/// A part's tile in the rider shop.
/// </summary>
public class UIRiderPartView : MonoBehaviour
{
    public GSRiderPart item;
    public bool selected;

    public UILabel title;
    public UILabel price;
    public GameObject selection;
    public GameObject lockIcon;

    /// <summary>
    /// Shows the price until the part is owned, and the lock while it is locked.
    /// </summary>
    public void UpdateView()
    {
        title.text = item.name;
        price.text = item.IsBought ? string.Empty : item.price.ToString();
        selection.SetActive(selected);
        lockIcon.SetActive(item.UnlockComponent && !item.UnlockComponent.Unlock.IsUnlocked);
    }

    void OnClick()
    {
        this.GetParentComponent<UICustomize>().ItemSelected(item);
    }
}

/// <summary>
/// A group's tab in the rider shop.
/// </summary>
public class UIRiderPartGroup : MonoBehaviour
{
    public GSRiderPart.Group group;
    public UIWidget splash;

    void OnClick()
    {
        this.GetParentComponent<UICustomize>().GroupSelected(group);
    }
}

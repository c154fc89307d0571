/*
 * UILevels rebuilds its grid from package.levels each time Activate runs, cloning the item
 * template once per level. Each clone then fills its label, lock and passed marker from its
 * LevelInfo in Start.
 */
using UnityEngine;

/// <summary>
/// Level tile; the lock shows while the level cannot be played.
/// </summary>
public class UILevelItem : MonoBehaviour
{
    [HideInInspector]
    public LevelInfo info;
    public UILabel title;
    public GameObject lockIcon;
    public GameObject passed;

    protected void Start()
    {
        // Start runs once, so a tile does not follow a later unlock or pass until the grid is
        // rebuilt.
        title.text = info.Title;
        lockIcon.SetActive(!info.CanPlay);
        passed.SetActive(info.IsPassed);
    }

    protected void OnClick()
    {
        UI.instance.CheckLevel(info);
    }
}

/// <summary>
/// The levels of one package.
/// </summary>
public class UILevels : MonoBehaviour
{
    [HideInInspector]
    public PackageInfo package;
    public UILevelItem item;
    public UIGrid grid;
    public UILabel title;

    protected void Activate()
    {
        foreach (UILevelItem old in grid.GetComponentsInChildren<UILevelItem>())
        {
            // DestroyImmediate rather than Destroy, so the old tiles are gone before Reposition
            // lays out only the new set.
            DestroyImmediate(old.gameObject);
        }

        title.text = package.title;
        foreach (LevelInfo info in package.levels)
        {
            UILevelItem level = item.Clone();
            level.info = info;
            level.name = info.scene;
            level.transform.parent = grid.transform;
            // Reset after reparenting so the clone is not left scaled to keep its world size.
            level.transform.localScale = Vector3.one;
        }

        grid.Reposition();
    }
}

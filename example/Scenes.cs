// The host's part: what the game's scene files would hold, built as objects. Scene files are not written.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Registers builders for the main scene and for every level's scene. The main builder makes the UI
/// root, its panels and a hidden template holder, then fills each panel script's empty fields by
/// reflection.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The panels under the UI root beside those UI's fields name.
    /// </summary>
    private static readonly Type[] extraPanels = { typeof(UIFinish), typeof(UIFail), typeof(UIFreeShop), typeof(UIOptions), typeof(UIRate) };

    /// <summary>
    /// Main-scene panels keyed by object name, ignoring case. It is rebuilt on each main-scene
    /// build, and Make reads it to hand out panels for fields.
    /// </summary>
    private static Dictionary<string, GameObject> panels;
    /// <summary>
    /// Inactive holder under the UI root. Make puts *Item and *View scripts here so they exist
    /// without appearing among the panels.
    /// </summary>
    private static GameObject templates;

    public static void Register()
    {
        Host.RegisterScene(ProductInfo.Instance.mainScene, BuildMainScene);
        foreach (LevelInfo level in ProductInfo.Instance.packages.SelectMany(p => p.levels))
        {
            // Every level of every package maps to the same builder, so levels differ here only by
            // scene name.
            Host.RegisterScene(level.scene, BuildLevelScene);
        }
    }

    private static void BuildMainScene()
    {
        AddCamera();

        GameObject root = new GameObject("UI");
        UI ui = root.AddComponent<UI>();
        templates = Child(root, "Templates");
        // Deactivated before anything is placed under it, so templates created later stay hidden.
        templates.SetActive(false);

        panels = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        // Each public UI field whose type passes IsPanelScript gets a panel named after the field.
        // For example, a field unlockPanel of type UIPackageUnlock yields the child "unlockPanel".
        foreach (FieldInfo field in typeof(UI).GetFields().Where(f => IsPanelScript(f.FieldType)))
        {
            AddPanel(root, field.Name, field.FieldType);
        }
        foreach (Type type in extraPanels)
        {
            // Drops "UI" and lowers the next letter, e.g. UIFreeShop becomes "freeShop" and UIRate
            // becomes "rate".
            AddPanel(root, type.Name.Substring(2, 1).ToLower() + type.Name.Substring(3), type);
        }

        // The indexer throws if no UI field produced a "customize" or "menu" panel.
        GameObject customize = panels["customize"];
        customize.AddComponent<UIFrame>().duration = 0.5f;
        customize.AddComponent<UICameraRotator>();
        panels["menu"].AddComponent<UIFrame>().duration = 0.5f;
        foreach (GSRiderPart.Group group in Enum.GetValues(typeof(GSRiderPart.Group)))
        {
            // One child per rider part group, e.g. "groupFoot", each with a UIRiderPartGroup set
            // to that group.
            Child(customize, "group" + group).AddComponent<UIRiderPartGroup>().group = group;
        }

        Child(root, "GAController").AddComponent<GAController>();
        Child(root, "SkillzDelegate").AddComponent<SkillzDelegate>();

        foreach (GameObject panel in panels.Values.ToList())
        {
            // The array is taken once, with inactive scripts included; scripts that Make creates
            // meanwhile are filled by Make itself.
            foreach (MonoBehaviour script in panel.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Fill(script);
            }
        }
        UIPackageUnlock unlock = panels["unlockPanel"].GetComponent<UIPackageUnlock>();
        // By now Fill has given both fields objects under the unlock panel; this moves the state
        // label beneath the in-progress object.
        unlock.labelState.transform.parent = unlock.inProgress.transform;
        // Set here because Make leaves any array field named "panels" null.
        ui.panels = panels.Values.Select(p => p.GetComponent<UIPanel>()).ToArray();
        ui.initialPanel = panels["menu"].GetComponent<UIPanel>();
        // Filled last, so the fields set just above are non-null and are kept.
        Fill(ui);

        new GameObject("Rider").AddComponent<GSCharacter>();
        new GameObject("Billboard").AddComponent<GSAdSpace>();
    }

    private static void BuildLevelScene()
    {
        AddCamera();
        new GameObject("Controller").AddComponent<GSRideController>();
        new GameObject("Bike").AddComponent<GSBike>();
        // The three flags are 1, 2 and 4, so collecting every bonus leaves distanceBonus at 7.
        GSBonusPositions[] positions = { GSBonusPositions.First, GSBonusPositions.Second, GSBonusPositions.Third };
        for (int i = 0; i < positions.Length; i++)
        {
            new GameObject("Bonus" + (i + 1)).AddComponent<GSBonus>().Position = positions[i];
        }
        new GameObject("Checkpoint").AddComponent<GSCheckpoint>();
        new GameObject("FinishPoint").AddComponent<GSFinishPoint>();
    }

    private static void AddCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }

    private static bool IsPanelScript(Type type)
    {
        // A panel script is a game-assembly MonoBehaviour named UI*, excluding widgets and UIPanel
        // itself.
        return typeof(MonoBehaviour).IsAssignableFrom(type) && type.Name.StartsWith("UI") && type.Assembly == typeof(UI).Assembly
            && !typeof(UIWidget).IsAssignableFrom(type) && type != typeof(UIPanel);
    }

    private static void AddPanel(GameObject root, string name, Type script)
    {
        GameObject panel = Child(root, name);
        panel.AddComponent<UIPanel>();
        panel.AddComponent(script);
        panels[name] = panel;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Fills the script's unassigned object fields as the scene file would: the panel of the field's
    /// name or script, a template (an *Item or *View script, a button) under the inactive holder, or a new child
    /// named after the field. "back" and "prev" panels are left to the callers, as are scripts that
    /// are not UI.
    /// </summary>
    private static void Fill(MonoBehaviour script)
    {
        // DeclaredOnly returns only each class's own fields, so the loop climbs base classes up to
        // MonoBehaviour to reach inherited private ones too.
        for (Type type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only public or [SerializeField] fields that are still null are filled.
                // Value-type fields are never null and are left as they are.
                if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && field.GetValue(script) == null)
                {
                    object value = Make(script.gameObject, field.Name, field.FieldType);
                    if (value != null)
                    {
                        field.SetValue(script, value);
                    }
                }
            }
        }
    }

    private static object Make(GameObject owner, string name, Type type)
    {
        if (type.IsArray && name != "panels")
        {
            // Arrays get three elements, each made under the field name plus its index; e.g.
            // "items" of UILabel[] yields items0, items1 and items2.
            Array items = Array.CreateInstance(type.GetElementType(), 3);
            for (int i = 0; i < items.Length; i++)
            {
                items.SetValue(Make(owner, name + i, type.GetElementType()), i);
            }
            return items;
        }
        if (type == typeof(AudioClip))
        {
            return new AudioClip { name = name };
        }
        // Back and previous-panel links stay null for callers to set.
        if ((type == typeof(GameObject) || type == typeof(UIPanel)) && (name == "back" || name == "Back" || name == "prev"))
        {
            return null;
        }

        GameObject panel;
        // First tries a panel named like the field, provided a GameObject is wanted or the panel
        // has the script. Failing that, for a panel script type, it takes the first panel carrying
        // that script.
        if ((panels.TryGetValue(name, out panel) && (type == typeof(GameObject) || panel.GetComponent(type) != null))
            || (IsPanelScript(type) && (panel = panels.Values.FirstOrDefault(p => p.GetComponent(type) != null)) != null))
        {
            return type == typeof(GameObject) ? (object)panel : panel.GetComponent(type);
        }
        if (type == typeof(GameObject) || type == typeof(Transform))
        {
            GameObject child = Child(owner, name);
            return type == typeof(GameObject) ? (object)child : child.transform;
        }
        if (typeof(MonoBehaviour).IsAssignableFrom(type) && type.Name.StartsWith("UI"))
        {
            // Scripts named *Item or *View become templates under the hidden holder; other UI
            // scripts become children of the owner.
            bool template = type.Name.EndsWith("Item") || type.Name.EndsWith("View");
            GameObject child = Child(template ? templates : owner, name);
            MonoBehaviour script = (MonoBehaviour)child.AddComponent(type);
            if (template)
            {
                child.AddComponent<UIButton>();
            }
            // The new script is filled too, so its own fields get objects.
            Fill(script);
            return script;
        }
        // Fields of any other type stay null.
        return null;
    }
}

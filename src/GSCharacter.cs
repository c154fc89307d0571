/*
 * Dresses the rider from a comma-separated outfit string. Each entry loads from
 * Resources/RiderParts/<group>/<name>, with the slot index cast to the group. A copy of each
 * loaded part becomes a child, replacing any worn part of the same group, and config is rebuilt
 * from the worn parts sorted by group. The rider starts in the saved outfit and redresses on
 * "CharacterConfigChanged" while enabled.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rider wearing its outfit: one part a group, built from the config string.
/// </summary>
public class GSCharacter : MonoBehaviour
{
    public string config;

    private List<GSRiderPart> parts = new List<GSRiderPart>();

    public string Config
    {
        get { return config; }
        set
        {
            foreach (GSRiderPart part in parts)
            {
                Destroy(part.gameObject);
            }
            parts.Clear();
            string[] names = value.Split(',');
            for (int slot = 0; slot < names.Length; slot++)
            {
                // Entry 0 loads from the Foot group and entry 4 from Leg.
                AddPart((GSRiderPart)Resources.Load("RiderParts/" + (GSRiderPart.Group)slot + "/" + names[slot], typeof(GSRiderPart)));
            }
        }
    }

    void Awake()
    {
        Config = GSApp.Character;
    }

    void OnEnable()
    {
        Messenger<string>.AddListener("CharacterConfigChanged", applyConfig);
    }

    void OnDisable()
    {
        Messenger<string>.RemoveListener("CharacterConfigChanged", applyConfig);
    }

    private void applyConfig(string newConfig)
    {
        Config = newConfig;
    }

    /// <summary>
    /// Puts the part on in place of the one worn in its group.
    /// </summary>
    public void AddPart(GSRiderPart part)
    {
        GSRiderPart old = parts.Find(p => p.group == part.group);
        if (old != null)
        {
            parts.Remove(old);
            Destroy(old.gameObject);
        }

        GSRiderPart worn = part.Clone();
        worn.name = part.name;
        worn.transform.parent = transform;
        parts.Add(worn);
        // Sorting by group keeps config in slot order whatever order the parts arrive in.
        parts.Sort((a, b) => a.group.CompareTo(b.group));

        string[] names = new string[parts.Count];
        for (int i = 0; i < parts.Count; i++)
        {
            names[i] = parts[i].name;
        }
        config = string.Join(",", names);
    }

    public GSRiderPart[] GetParts()
    {
        return parts.ToArray();
    }
}

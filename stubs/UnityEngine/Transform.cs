// Stand-in for the Unity engine: Transform (hierarchy and plain parent-offset placement).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal Transform parentT;
    internal readonly List<Transform> children = new();

    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Vector3 position
    {
        // Parent rotation and scale are ignored, so the world position is the parent's position
        // plus localPosition; Unity rotates and scales the offset by the parent.
        get => parentT is null ? localPosition : parentT.position + localPosition;
        set => localPosition = parentT is null ? value : value - parentT.position;
    }

    public Quaternion rotation
    {
        get => parentT is null ? localRotation : parentT.rotation * localRotation;
        set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
    }

    public Transform parent
    {
        get => parentT;
        set
        {
            Vector3 p = position;
            Quaternion r = rotation;
            SetParent(value);
            position = p;
            rotation = r;
            Host.Refresh(gameObject);
        }
    }

    internal void SetParent(Transform p)
    {
        parentT?.children.Remove(this);
        parentT = p;
        p?.children.Add(this);
    }

    public int childCount => children.Count;

    public Transform root => parentT is null ? this : parentT.root;

    public Transform GetChild(int index) => children[index];

    public Transform Find(string name)
    {
        Transform t = this;
        foreach (string part in name.Split('/'))
            t = t?.children.Find(c => c.name == part);
        return t;
    }

    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
}

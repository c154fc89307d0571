/*
 * Small shared helpers: one shared random source for picking array items, fixed platform answers,
 * Clone as Instantiate that keeps the type, and an upward search for a component on ancestors.
 */
using System;
using UnityEngine;

public enum DeviceType
{
    Unknown,
    Android,
    AndroidTablet
}

public static class ArrayUtils
{
    private static System.Random random = new System.Random();

    public static T RandomItem<T>(T[] items)
    {
        // Next(n) gives 0 to n-1, so each item is equally likely; an empty array gives index 0,
        // which is out of range.
        return items[random.Next(items.Length)];
    }
}

public static class iOSUtils
{
    public static bool IsAdSupport
    {
        get { return true; }
    }
}

public static class AndroidUtils
{
    public static bool IsTablet
    {
        get { return false; }
    }
}

public static class ComponentExtensions
{
    public static T Clone<T>(this T original) where T : UnityEngine.Object
    {
        return (T)UnityEngine.Object.Instantiate(original);
    }

    /// <summary>
    /// The nearest component of that type on an ancestor.
    /// </summary>
    public static T GetParentComponent<T>(this Component component) where T : Component
    {
        // Starts at the parent, so a component on the caller's own object is never returned.
        for (Transform parent = component.transform.parent; parent != null; parent = parent.parent)
        {
            T found = parent.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Service registry keyed by type. Objects that never register are looked up in the scene.
/// </summary>
public static class Locator
{
    private static Dictionary<Type, UnityEngine.Object> items = new Dictionary<Type, UnityEngine.Object>();

    /// <summary>
    /// With replace, a newer instance takes the place of the registered one; without it, the first
    /// live instance is kept.
    /// </summary>
    public static void Add<T>(T value, bool replace) where T : UnityEngine.Object
    {
        UnityEngine.Object current;
        if (!replace && items.TryGetValue(typeof(T), out current) && current)
        {
            return;
        }
        items[typeof(T)] = value;
    }

    /// <summary>
    /// Returns the registered instance while it lives, else the first active one in the scene, else
    /// null.
    /// </summary>
    public static T Get<T>() where T : UnityEngine.Object
    {
        UnityEngine.Object current;
        if (items.TryGetValue(typeof(T), out current) && current)
        {
            return (T)current;
        }
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}

/*
 * Keeps one scene-wide list of Unity objects behind static methods, reached through the most
 * recently awakened Finder, which destroys the previous one. Add drops destroyed entries and skips
 * the value if an entry of exactly type T is already listed. Get returns the first entry of
 * exactly type T, so subclasses don't match.
 */
using UnityEngine;
using System.Collections.Generic;

public class Finder : MonoBehaviour
{
    private static Finder instance = null;

    [SerializeField] private List<Object> item = new List<Object>();

    public static bool Exists
    {
        get { return null != instance; }
    }
    public static Finder Instance
    {
        get { return instance; }
    }
    public static List<Object> Item
    {
        // Throws when no Finder has awakened, since instance is then null; every static method
        // below goes through this.
        get { return instance.item; }
    }
    void Awake()
    {
        if (Exists) Destroy(instance);
        instance = this;
    }
    #region Extended_Methods
    public static void Add<T>(T value) where T : Object
    {
        // 참조끈긴 데이터 삭제
        for (int i = Item.Count - 1; i >= 0; i--)
        {
            // Destroyed Unity objects compare equal to null, so this drops them; walking backward
            // keeps the indices valid as entries are removed.
            if (null == Item[i]) Remove(Item[i]);
        }

        // 이미 데이터가 존재할 경우
        if (Contains(value)) return;
        Item.Add(value);
    }
    public static void Remove<T>(T value) where T : Object
    {
        Item.Remove(value);
    }
    public static T Get<T>() where T : Object
    {
        for (int i = 0; i < Item.Count; i++)
        {
            if (Item[i].GetType() == typeof(T))
            {
                return (T)Item[i];
            }
        }
        return null;
    }
    public static void Clear()
    {
        Item.Clear();
    }
    public static bool Contains<T>(T value) where T : Object
    {
        for (int i = 0; i < Item.Count; i++)
        {
            if (Item[i].GetType() == typeof(T))
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}

using UnityEngine;

/// <summary>
/// The cube wallet, kept in PlayerPrefs under "CubesPickup", the key the cube counters read.
/// </summary>
public static class BlockCurrency
{
    private const string key = "CubesPickup";

    public static int Balance
    {
        get { return PlayerPrefs.GetInt(key); }
    }

    public static void Add(int amount)
    {
        PlayerPrefs.SetInt(key, Balance + amount);
    }

    public static void Remove(int amount)
    {
        PlayerPrefs.SetInt(key, Balance - amount);
    }
}

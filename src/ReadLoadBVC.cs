/*
 * At startup, loads the BVCText text resource into BVC, whose default is "0".
 */
using UnityEngine;

public static class ReadLoadBVC
{
    public static string BVC = "0";

    [RuntimeInitializeOnLoadMethod]
    static void LoadBVC()
    {
        var textAsset = Resources.Load("BVCText", typeof(TextAsset)) as TextAsset;
        BVC = textAsset.text;

        Debug.LogFormat("BVC: {0}", BVC);
    }
}

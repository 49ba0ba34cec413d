// Stand-in for the ad mediation layer's AdCentral: no ad network is reached and no ad pays. Each ShowAd is logged
// and kept in `shownAds`; the ad slots JSON last loaded is kept in `adSlotsJson`.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdCentral
{
    public enum JsonSource
    {
        CLOUD
    }

    static readonly string[] placements = { "Ad1Launch", "Ad2FreeGame", "Ad3MoreGame", "Ad4Trailers", "Ad5Death", "Ad6Powerup" };

    public static readonly List<string> shownAds = new List<string>();
    public static string adSlotsJson;

    /// <summary>
    /// Ad1Launch..Ad6Powerup give 0..5; any other name gives -1.
    /// </summary>
    public static int IndexOfAdPlacement(string placement)
    {
        return Array.IndexOf(placements, placement);
    }

    public static void ShowAd(string placement)
    {
        shownAds.Add(placement);
        Debug.Log("AdCentral.ShowAd " + placement + ": no ad network, nothing shown");
    }

    public static void LoadJsonAdSlots(JsonSource source, string json)
    {
        adSlotsJson = json;
        Debug.Log("AdCentral.LoadJsonAdSlots from " + source);
    }

    internal static void ResetState()
    {
        shownAds.Clear();
        adSlotsJson = null;
    }
}

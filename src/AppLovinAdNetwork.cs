/*
 * Starts the AppLovin SDK when the game loads and shows its interstitial or rewarded ads for named
 * placements. Initialize reads the key from AppLovinSettings, preloads one ad of each kind and
 * creates a persistent callback object that receives SDK events. PlayAd turns a placement name
 * into a zone ID through AdCentral and AppLovinSettings, then takes the rewarded or the plain
 * path. Each path returns false and requests a fresh load when no ad is ready.
 */
using UnityEngine;

public static class AppLovinAdNetwork {

    public static string SDKKey = "YOUR_APPLOVIN_SDK_KEY";

    /// <summary>
    /// Unity runs this once at startup, with no scene object needed; with an empty key it logs a
    /// warning and sets nothing up.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void Initialize()
    {
        AppLovinSettings settings = AppLovinSettings.Instance;

        if(settings.SDKKey == string.Empty)
        {
            Debug.LogWarning("Please input AppLovin SDK key to the ApplovinLoader gameobject.");
            return;
        }

        Debug.LogFormat ("<Color=Blue>Initializing AppLovin</color>");

        AppLovin.SetSdkKey (settings.SDKKey);
        AppLovin.InitializeSdk ();
        AppLovin.PreloadInterstitial();
        AppLovin.LoadRewardedInterstitial();
        
        // The SDK addresses its listener by GameObject name, so the name set here is the one
        // registered below, and DontDestroyOnLoad keeps the object alive across scene changes.
        GameObject appLovinCallback = new GameObject ();
        appLovinCallback.name = "appLovinCallback";
        appLovinCallback.AddComponent<AppLovinCallBackMethods>();
        GameObject.DontDestroyOnLoad(appLovinCallback);
        AppLovin.SetUnityAdListener (appLovinCallback.name);
    }

    public static bool PlayAd(string placementName, bool isIncentivized)
    {
        int index = AdCentral.IndexOfAdPlacement(placementName);
        string zoneID = GetZoneID(index);    

        // A null zone means the index fell outside 0–5 in the ZoneIDs indexer.
        if (zoneID == null)
        {
            Debug.LogErrorFormat("Unknown ad placement \"{0}\"; AppLovin Ads doesn't know what to show.", placementName);
            return false;
        }

        if(isIncentivized)
            return PlayRewardedAd(zoneID);
        else
            return PlayNormalAd(zoneID);
    }

    /// <summary> 
    /// Plays AppLovin interstitial.
    /// Returns true if one was loaded and displayed; false otherwise.
    /// </summary>
    /// <param name="zoneID">Zone ID.</param>
    public static bool PlayNormalAd(string zoneID)
    {
        Debug.LogFormat("AdNetwork called: <color=blue>interstitial</color>,<color=red>AppLovin</color>");
        Debug.Log("Applovin conection:" + AppLovin.getDefaultPlugin() );
        // A false result tells the caller nothing was shown, while a new preload starts for the
        // next attempt.
        if (!AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.PreloadInterstitial(); // try again
            Debug.Log ("-------------------------Preload AppLovin Interstitial.");
            Debug.LogFormat("<color=red>AppLovin preloading</color>");
            Debug.LogFormat("<color=red>Applovin Ad Fail</color>");
            return false;
        }
        else
        {
            AppLovin.ShowInterstitial();
            Debug.Log ("-------------------------Show AppLovin Interstitial.");
            Debug.LogFormat("<color=blue>AppLovin Showed</color>");
            return true;
        }
    }

    /// <summary>
    /// Plays the AppLovin incentivized interstitial.
    /// Returns true if one was loaded and displayed; false otherwise.
    /// </summary>
    /// <param name="zoneID">Zone ID.</param>
    public static bool PlayRewardedAd(string zoneID)
    {
        Debug.LogFormat("AdNetwork called: <color=blue>Rewarded</color>,<color=red>AppLovin</color>");
        Debug.Log("Applovin conection:" + AppLovin.getDefaultPlugin() );
        if (!AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.LoadRewardedInterstitial(); // try again later
            Debug.Log ("-------------------------Preload AppLovin Rewarded.");
            Debug.LogFormat("<color=red>AppLovin preloading</color>");
            Debug.LogFormat("<color=red>Applovin Ad Fail</color>");
            return false;
        }
        else
        {
            AppLovin.ShowRewardedInterstitial();
            Debug.Log ("-------------------------Show AppLovin Rewarded.");
            Debug.LogFormat("<color=blue>AppLovin Showed</color>");
            return true;
        }
    }
  
    /// <summary>
    /// Gives null rather than throwing for an index outside 0–5.
    /// </summary>
    public static string GetZoneID(int index)
    {
        AppLovinSettings settings = AppLovinSettings.Instance;
        return settings.zoneID[index];
    }
}

// Stand-in for the AppLovin SDK's static AppLovin class (ad network): no network is reached and no ad pays.
// Loading marks an ad as ready; showing one is logged, kept in `shownAds`, and sends the DISPLAYED then HIDDEN
// events to the listener object by SendMessage("onAppLovinEventReceived", event).
using System.Collections.Generic;
using UnityEngine;

public static class AppLovin
{
    public static readonly List<string> shownAds = new List<string>();

    static string sdkKey;
    static string listenerName;
    static bool interstitialLoaded;
    static bool rewardedLoaded;

    public static void SetSdkKey(string key)
    {
        sdkKey = key;
    }

    public static void InitializeSdk()
    {
        Debug.Log("AppLovin.InitializeSdk with key " + sdkKey);
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listenerName = gameObjectName;
    }

    /// <summary>
    /// There is no native plugin headless.
    /// </summary>
    public static object getDefaultPlugin()
    {
        return null;
    }

    public static void PreloadInterstitial()
    {
        interstitialLoaded = true;
    }

    public static bool HasPreloadedInterstitial()
    {
        return interstitialLoaded;
    }

    public static void ShowInterstitial()
    {
        interstitialLoaded = false;
        Show("INTER");
    }

    public static void LoadRewardedInterstitial()
    {
        rewardedLoaded = true;
    }

    public static bool IsIncentInterstitialReady()
    {
        return rewardedLoaded;
    }

    public static void ShowRewardedInterstitial()
    {
        rewardedLoaded = false;
        Show("REWARDED");
    }

    static void Show(string kind)
    {
        shownAds.Add(kind);
        Debug.Log("AppLovin: " + kind + " ad shown (stand-in, nothing paid)");
        GameObject listener = listenerName == null ? null : GameObject.Find(listenerName);
        if (listener == null)
            return;
        listener.SendMessage("onAppLovinEventReceived", "DISPLAYED" + kind, SendMessageOptions.DontRequireReceiver);
        listener.SendMessage("onAppLovinEventReceived", "HIDDEN" + kind, SendMessageOptions.DontRequireReceiver);
    }

    internal static void ResetState()
    {
        shownAds.Clear();
        sdkKey = null;
        listenerName = null;
        interstitialLoaded = false;
        rewardedLoaded = false;
    }
}

/*
 * A ScriptableObject that holds path strings for a base Android manifest and a GooglePlay one,
 * each with an Amazon and a Google destination, and is reached through a lazily loaded static
 * Instance.
 */
using UnityEngine;

public class SwitcherSettings : ScriptableObject
{
    [Header("Base Android Manifest.")]
    public string originPath;
    public string destinationAmazonPath;
    public string destinationGooglePath;
    [Header("GooglePlay Android Manifest.")]
    public string originPathGoogle;
    public string destinationAmazonPathGoogle;
    public string destinationGooglePathGoogle;

    private static SwitcherSettings instance;
    public static SwitcherSettings Instance
    {
        get
        {
            // The asset is fetched only while the cached field is null, so later reads reuse the
            // same object.
            if (instance == null)
            {
                    instance = AdNetworkSettingsHelper.GetResourceInstance<SwitcherSettings>("_FPSProject/Scripts/AmazonSwitch", "Resources", "SwitcherSettings", "asset");
            }

            return instance;
        }
    }
}

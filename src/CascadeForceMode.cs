/*
 * Switches ads to a single source: any existing LoadMonetizationSettings is stopped and
 * deactivated, then ad slots are loaded from JSON built for that source. Awake destroys this
 * object's GameObject as soon as it loads.
 */
using Cascade;
using UnityEngine;

public class CascadeForceMode : MonoBehaviour
{
    public static CascadeForceMode instance;

    void Awake()
    {
        Destroy(gameObject);
    }

    public void SetAdSource(string adSource)
    {
        LoadMonetizationSettings oldAds = FindObjectOfType(typeof(LoadMonetizationSettings)) as LoadMonetizationSettings;
        if (null != oldAds)
        {
            oldAds.stopAll();
            oldAds.gameObject.SetActive(false);
        }

        string json = AdCentralUtility.OverrideJsonForOneAdSource(adSource);
        AdCentral.LoadJsonAdSlots(AdCentral.JsonSource.CLOUD, json);
    }
}

/*
 * Settings asset holding a studio selection and an override flag. A static Instance loads it
 * through AdNetworkSettingsHelper on first access and caches it.
 */
using UnityEngine;

public class HeyzapSettings : ScriptableObject
{

    public bool overrideCompanyStudio;
    public Studio studio;


    public enum Studio
    {
        None,
        Studio1,
        Studio2,
        Studio3,
        Studio4,
        Studio5,
        Studio6,
        Studio7,
        Studio8,
        Studio9
    }

    private static HeyzapSettings instance;
    public static HeyzapSettings Instance
    {
        get
        {
            // A null result is not cached, so the next access tries the load again.
            if (instance == null)
            {
				instance = AdNetworkSettingsHelper.GetResourceInstance<HeyzapSettings> ("_FPSProject/Scripts/Advertisements", "Resources", "HeyzapSettings", "asset");
            }

            return instance;
        }
    }
}

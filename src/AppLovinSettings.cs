/*
 * Holds the AppLovin SDK key and the six placement zone IDs in one asset, loaded through
 * AdNetworkSettingsHelper and cached in a static field.
 */
using System;
using UnityEngine;

public class AppLovinSettings : ScriptableObject
{
   
    public string SDKKey = "YOUR_APPLOVIN_SDK_KEY" ;


    private static AppLovinSettings instance;
    public static AppLovinSettings Instance
    {
        get
        {
            // Loaded on first access and reused after that.
            if (instance == null)
            {
                instance = AdNetworkSettingsHelper.GetResourceInstance<AppLovinSettings>("_FPSProject/Scripts/Advertisements",
                                                                                         "Resources", 
                                                                                         "AppLovinSettings", 
                                                                                         "asset");
            }

            return instance;
        }
    }
        
    /// <summary>
    /// HideInInspector hides the zone IDs from the default inspector only; the public field is
    /// still serialized with the asset.
    /// </summary>
    [HideInInspector]
    public ZoneIDs zoneID;
    public string[] GetZoneIDs()
    {
        return zoneID.GetAll();
    }

    [Serializable]
    public struct ZoneIDs
    {
        public string Ad1Launch; 
        public string Ad2FreeGame; 
        public string Ad3MoreGame;  
        public string Ad4Trailers;  
        public string Ad5Death;
        public string Ad6Powerup;


        /// <summary>
        /// Maps a placement index to its zone, from 0 for Ad1Launch through 5 for Ad6Powerup; any
        /// other index gives null.
        /// </summary>
        public string this[int i]
        {
            get
            { 
                switch (i)
                {
                    case 0: return Ad1Launch;
                    case 1: return Ad2FreeGame;
                    case 2: return Ad3MoreGame;
                    case 3: return Ad4Trailers;
                    case 4: return Ad5Death;
                    case 5: return Ad6Powerup;
                    default: return null;
                }
            }
        }

        public string[] GetAll()
        { 
            // Holds the first five zones, indices 0–4; Ad6Powerup is not in this array.
            return new string[] { Ad1Launch, Ad2FreeGame, Ad3MoreGame, Ad4Trailers, Ad5Death };
        }
    }
}

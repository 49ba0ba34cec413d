using UnityEngine;

/// <summary>
/// Holds all the info about the current studio. This way we can create variants of this and assign it at the 
/// beginning of development with a scriptable object you create instead of hard coding this.
/// </summary>

public class StudioSettings : ScriptableObject
{
    //------------------------------------------------------------------------------
    
    //singleton pattern
    private static StudioSettings instance;

    #region Studios

    public enum Studio
    {
        DEFAULT,
    }

    public Studio studio;

    #endregion

    public string Name
    {
        get 
        {
            // Every Studio value currently resolves to the same name, so each new value needs its
            // own case here.
            switch (studio)
            {
                case Studio.DEFAULT: return "Example Games";
            }
            // This is the fallback for any Studio value that has no case above.
            return "Example Games";
        }
    }

    public string Email
    {
        get 
        {
            switch (studio)
            {
                case Studio.DEFAULT: return "feedback@games.example";
            }
            return "feedback@games.example";
        }
    }

    public string ContactEmail
    {
        get
        {
            switch (studio)
            {
                case Studio.DEFAULT: return "feedback@games.example";
            }
            return "feedback@games.example";
        }
    }

    public static StudioSettings Instance
    {
        get
        {
            // The asset loads on first access and is cached, and if the load gives null the next
            // access tries again.
            if (instance == null)
            {
                instance = AdNetworkSettingsHelper.GetResourceInstance<StudioSettings>("_Scripts/Advertising", 
                    "Resources", "StudioSettings", "asset");
            }
            return instance;
        }
    }
}

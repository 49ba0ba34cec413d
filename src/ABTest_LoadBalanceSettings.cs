using UnityEngine;
using DeltaDNA;
using MiniJSON;
using System.Collections.Generic;

/// <summary>
/// Starts DDNA in Awake so the SDK start is already under way before any Start in the scene asks
/// for an engagement.
/// </summary>
public class ABTest_LoadBalanceSettings : MonoBehaviour {

    [SerializeField]
    private GameObject loadBalanceSettings;  //Take our Load Balance UI

    private GameObject LoadBalanceParent = null;  //Take our Load Balance UI

    [SerializeField]
    private string ENVIRONMENT_KEY = string.Empty;

    [SerializeField]
    private string COLLECT_URL = string.Empty;

    [SerializeField]
    private string ENGAGE_URL = string.Empty;

    public ABTest_LoadBalanceSettings()
    {
    }

    // Use this for initialization
    void Awake ()
    {
        Singleton<DDNA>.Instance.ClientVersion = "1.0.0";
        Singleton<DDNA>.Instance.StartSDK(ENVIRONMENT_KEY, COLLECT_URL, ENGAGE_URL);

    }

    void Start()
    {
        // The panel is looked up by name, and the lookup fails if "LoadBalanceSettingsParent" is
        // absent. Index 0 is the parent's own Transform, so index 1 is its first descendant.
        if (loadBalanceSettings == null)
        {
            LoadBalanceParent = GameObject.Find("LoadBalanceSettingsParent");
            Transform[] LoadBalanceParentChildren = LoadBalanceParent.GetComponentsInChildren<Transform>(true);
            loadBalanceSettings = LoadBalanceParentChildren[1].gameObject;
            loadBalanceSettings.SetActive(false);
        }
        
        RequestEngagement();
    }
    
    void RequestEngagement()
    {
        Engagement engagement = new Engagement("logoScreenShowed");

        engagement.AddParam("decision_logoScreenNumber", 1);

     
            DDNA.Instance.RequestEngagement(engagement, (response) =>
            {
                // The response is serialized and then parsed again to get a string-keyed
                // dictionary.
                string jsonString = Json.Serialize(response);

                if (response != null)
                {
                    Dictionary<string, object> data = Json.Deserialize(jsonString) as Dictionary<string, object>;

                    string newSettings = string.Empty;

                    // Only the "parameters" entry is kept. If that entry is absent, an empty
                    // string is passed to UseNewSettings.
                    foreach (KeyValuePair<string, object> item in data)
                    {
               
                        if (item.Key == "parameters") //Take whatever would be in here since the Game Parameters might change between tests. In this test it will be look for the string 'NewSettings'
                        {
                     
                            newSettings = Json.Serialize(item.Value);
               

                        }
                    }

                    BalanceCentral.instance.UseNewSettings(newSettings);  //Put your array from DeltaDNA into the BalanceCentral
                   

                }
                else
                {
                    // No response, but we still need to show ads, use the LbsDefautl settings in the BalanceCentral
                    loadBalanceSettings.SetActive(true);
                    
                }
                
            });
        
    }

    



}

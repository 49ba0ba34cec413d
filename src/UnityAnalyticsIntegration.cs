/*
 * Sends scene-visit analytics events. MainMenu is sent on start and on Menu loads until the first
 * LevelSelect load. LevelSelect is sent once, and each level scene sends its own started event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class UnityAnalyticsIntegration : MonoBehaviour
{

    string levelStartedEvent;
    bool firstTime = true;


    // Use this for initialization
    void Start()
    {
        Analytics.CustomEvent("MainMenu", new Dictionary<string, object> { });
    }

    void OnLevelWasLoaded(int level)
    {
        if (SceneManagement.Name == "Menu" && firstTime)
        {
            Analytics.CustomEvent("MainMenu", new Dictionary<string, object> { });
        }
        else if (SceneManagement.Name == "LevelSelect" && firstTime)
        {
            // After the first LevelSelect visit, Menu and LevelSelect loads are no longer logged
            // under those names.
            firstTime = false;
            Analytics.CustomEvent("LevelSelect", new Dictionary<string, object> { });

        }
        else if (SceneManagement.IsLevel)
        {
            // Uses the sixth character of the scene name, so a name whose sixth character is 3
            // produces Level3Started.
            char levelDigit = SceneManagement.Name[5];
            levelStartedEvent = "Level" + levelDigit + "Started";
            Analytics.CustomEvent(levelStartedEvent, new Dictionary<string, object> { });

        }
    }
}

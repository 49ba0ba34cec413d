// The start: does the engine's part and no more. It starts the player (the [RuntimeInitializeOnLoadMethod]s and
// the first scene, "Menu"), creates the menu's objects that start the game, as the scene would hold them, and runs
// frames until Application.Quit or the number of frames given on the command line (default 600, ten seconds).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Menu" && !UnityEngine.Object.FindObjectOfType<LaunchController>())
            {
                BuildMenu();
            }
        };
        Engine.Start();
        int ran = Engine.Run(frames);
        Debug.LogFormat("Ran {0} frames in scene {1}; UnityPro={2} MobileDevice={3}", ran, SceneManager.GetActiveScene().name,
            PlayerPrefs.GetInt("UnityPro"), PlayerPrefs.GetInt("MobileDevice"));
        return 0;
    }

    // The menu scene's objects, created inactive so that their fields are set before they wake, as a scene's are.
    static void BuildMenu()
    {
        var launch = new GameObject("LaunchController");
        launch.SetActive(false);
        launch.AddComponent<LaunchController>();

        var ui = new GameObject("UIManager");
        ui.SetActive(false);
        UIManager manager = ui.AddComponent<UIManager>();
        var loader = new GameObject("Loader");
        loader.transform.SetParent(ui.transform);
        manager.Loader = loader.AddComponent<Loader>();
        loader.SetActive(false);
        var gamePlay = new GameObject("GamePlay");
        gamePlay.transform.SetParent(ui.transform);
        manager.GamePlay = gamePlay.AddComponent<UIGamePlay>();

        launch.AddComponent<DynamicDifficultyManager>();
        launch.AddComponent<AnalyticsManager>();
        launch.AddComponent<UnityAnalyticsIntegration>();

        var selectMode = new GameObject("SelectMode");
        selectMode.AddComponent<SelectModeController>();
        new GameObject("menu");
        new GameObject("gameplay").SetActive(false);

        launch.SetActive(true);
        ui.SetActive(true);
    }
}

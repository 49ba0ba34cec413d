using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's scenes in build order, and the current scene as the game reads it. Levels are the
/// scenes named "Level..." other than "LevelSelect".
/// </summary>
public static class SceneManagement
{
    private static readonly string[] scenes =
    {
        "Menu",
        "LevelSelect",
        "Level1",
        "Level2",
        "Level3",
        "Level4",
        "Level5",
        "Level6",
        "WeaponUpgrade",
        "Tutorial",
        "Level1var1",
        "Level1Linear",
        "Level1_Horde_Woods",
        "Level1SniperDefence",
        "Level1SniperVehicleDefence"
    };

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void RegisterScenes()
    {
        SceneManager.SetBuildScenes(scenes);
    }

    public static Scene Active
    {
        get { return SceneManager.GetActiveScene(); }
    }

    public static string Name
    {
        get { return Active.name; }
    }

    public static int Index
    {
        get { return Active.buildIndex; }
    }

    public static int MenuIndex
    {
        get { return Array.IndexOf(scenes, "Menu"); }
    }

    public static bool IsTutorial
    {
        get { return Name == "Tutorial"; }
    }

    public static bool IsLevel
    {
        get { return Name.StartsWith("Level") && Name != "LevelSelect"; }
    }

    /// <summary>
    /// Zero based: Level1 and its variants are 0, Level6 is 5; -1 outside a level.
    /// </summary>
    public static int LevelIndex
    {
        get { return IsLevel ? Name[5] - '1' : -1; }
    }

    public static void Load(string name)
    {
        SceneManager.LoadScene(name);
    }

    public static void Load(int index)
    {
        SceneManager.LoadScene(index);
    }
}

using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The persistent UI root: the loading overlay, the gameplay HUD and the popups and canvases that
/// gameplay code opens. Only the first instance survives scene loads and registers with Locator.
/// </summary>
public class UIManager : MonoBehaviour
{
    private static UIManager instance;

    public Loader Loader;
    public UIGamePlay GamePlay;
    public SaveLifeScript m_SaveLifeButton;
    public SaveLifeScript saveMe;
    public GameObject m_PowerUpCanvas;
    public GameObject m_HeadshotCanvas;
    public GameObject crouchButton;
    public GameObject nightVisionGoggles;
    public GameObject killStreakText;

    /// <summary>
    /// Ads shown through this UI in the session.
    /// </summary>
    public int AdsCount;

    void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        Locator.Add(this, false);
        DontDestroyOnLoad(gameObject);
    }

    public static void LoadScene(string sceneName)
    {
        LoadScene(sceneName, null);
    }

    /// <summary>
    /// Loads through the registered UIManager's loader; onLoaded runs once the scene is active.
    /// </summary>
    public static void LoadScene(string sceneName, UnityAction onLoaded)
    {
        Locator.Get<UIManager>().Loader.LoadAsync(sceneName, onLoaded);
    }
}

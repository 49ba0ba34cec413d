/*
 * Draws an immediate-mode menu overlay, and the Level value picks which screen OnGUI draws. Start
 * reads and seeds PlayerPrefs values that OnGUI later uses. OnGUI then draws a shared top button
 * routed through ButtonPressed and waits on PowerUp.OfferStartPowerUp. After that it shows two ad
 * buttons and the current screen, and scene changes go through SceneManagement.Load.
 */
using UnityEngine;
using System.Collections;

public class GuiTemp : MonoBehaviour
{
  /// <summary>
  /// The highest index OnGUI reads is 15, so every screen draws only with at least 16 entries.
  /// </summary>
  public Texture[] imgs;
  public Level level;
  public AudioClip ButtonClicked;
  public AudioClip FailSound;
  public enum Level
  {
    Menu,
    LevelEnd,
    Credits,
    Settings,
    LevelSelect,
    LevelFail,
    BackToCurrent
  }
  public int GoldSize;
  public int SliderSize;
  public int LoadingSize;
  public float sensitivitySlider = 0;
  public string ProjectLeader;
  public string Designer;
  public string Programmer;
  private bool UnityPro;
  private Rect Loading;
  private bool LaunchAdShown;
  private GameObject Loader;
  private bool gotGem;
  private bool LoadNext;

  /// <summary>
  /// These layout units are taken once from the screen size when the component is constructed, and
  /// are not recomputed on resize; a 1000x800 screen gives 10, 10, 100 and 100.
  /// </summary>
  private float buttonWidth = Screen.width / 100f;
  private float buttonHeight = Screen.height / 80f;
  private float buttonStartWidth = Screen.width / 10f;
  private float buttonStartHeight = Screen.height / 8f;
  private int screenWidth = Screen.width;
  private int screenHeight = Screen.height;
  private bool isLoadingMenu = true;
  public GUIStyle GameStyle;

  // Use this for initialization
  void Start ()
  {
    //setupplayerprefs
    if (PlayerPrefs.GetInt("UnityPro") == 1)
    {
      UnityPro = true;
    }
    // A missing key reads as 0, so UnityPro ends up true only when the stored value is 1; any
    // other value leaves it false.
    if (PlayerPrefs.GetInt("UnityPro") == 0)
    {
      UnityPro = false;
    }
    // Touch mode is stored as 1 on handheld devices and 0 on desktops; other device types leave
    // the stored value as it was.
    if (SystemInfo.deviceType == DeviceType.Desktop)
    {
      PlayerPrefs.SetInt("touch", 0);
      PlayerPrefs.Save();
    }
    else if (SystemInfo.deviceType == DeviceType.Handheld)
    {
      PlayerPrefs.SetInt("touch", 1);
      PlayerPrefs.Save();
    }
    sensitivitySlider = PlayerPrefs.GetFloat("Sensitivity");
    int proInt = System.Convert.ToInt32(UnityPro);
    PlayerPrefs.SetInt("Pro", proInt);

    // A missing Sensitivity key reads as 0; the default of 3 is written to PlayerPrefs only, so
    // the field stays 0 for this run.
    if (sensitivitySlider == 0)
    {
      PlayerPrefs.SetFloat("Sensitivity", 3);
    }

    LoadNext = false;
    Loader = GameObject.Find("LoadingObject");
    isLoadingMenu = true;

    // Read once, from a key built from the level index, so index 3 reads "WeaponWon3"; the
    // LevelEnd screen does not refresh it.
    gotGem = PlayerPrefs.GetInt ("WeaponWon" + TimeManager.Instance.m_LevelIndex.ToString ()) == 1;
  }

  void OnGUI()
  {
    GUI.depth = 2;
    GUI.backgroundColor = new Color(0 , 0 , 0 , 0);
    GameStyle.fontSize = Screen.width / 30;

    // The top banner is drawn on every screen, before the loading check, and on a 1000 px wide
    // screen it is 800 by 200 at x 100. It passes false, so it never quits.
    if (GUI.Button(new Rect(buttonStartWidth, buttonHeight, buttonStartWidth * 8, buttonStartWidth * 2), imgs[0]))
    {
      ButtonPressed(false);
    }

    if (isLoadingMenu)
    {
      // This is polled on every OnGUI call, and the early return hides the ad buttons and Level
      // screens until it reports true.
      bool AdDone = PowerUp.OfferStartPowerUp();

      if (AdDone == true)
        isLoadingMenu = false;
      return;
    }

      // With units 10 and 100 on a 1000x800 screen, this button lands at (120, 690) at 300 by 100,
      // and the next one mirrors it at x 590.
      if (GUI.Button(new Rect((buttonWidth + buttonWidth + buttonStartWidth), screenHeight - buttonHeight - buttonStartWidth, buttonStartWidth * 3, buttonStartWidth), imgs[5]))
      {
        GetComponent<AudioSource>().clip = ButtonClicked;
        GetComponent<AudioSource>().Play();
        AdCentral.ShowAd("Ad2FreeGame");
      }

      if (GUI.Button(new Rect(screenWidth - buttonWidth - buttonStartWidth - buttonStartWidth * 3, screenHeight - buttonHeight - buttonStartWidth, buttonStartWidth * 3, buttonStartWidth), imgs[6]))
      {
        GetComponent<AudioSource>().clip = ButtonClicked;
        GetComponent<AudioSource>().Play();		
        AdCentral.ShowAd("Ad3MoreGame");
      }
    switch (level)
    {
      case Level.Menu:
        break;
      case Level.LevelEnd:
        transform.parent.Find("Levels").gameObject.SetActive(false);
        GUI.Label(new Rect(buttonStartWidth * 2, buttonStartHeight * 2.7f, buttonStartWidth * 6, buttonStartWidth * 1.5f), imgs[10]);

        var killedCount = PlayerPrefs.GetInt("Killed");
        // GameStyle is shared with other screens, so its text colour is saved and then restored
        // once this case's labels are drawn.
        Color savedTextColor = GameStyle.normal.textColor;
        GameStyle.normal.textColor = Color.white;
        string killedLabel = "You Killed " + killedCount.ToString () + " Enemies";
        GUI.Label(new Rect(buttonStartWidth * 2.3f, buttonStartHeight * 4.2f, buttonStartWidth * 6, buttonStartWidth), killedLabel, GameStyle);

        // If the timer was beaten and the flag was false at Start, the flag is written as 1 on
        // each call. Since gotGem is not refreshed, the weapon line keeps showing.
        if (TimeManager.Instance.CompletedInTime ())
        {
          string message;
          if (gotGem)
          {
            message = "And you beat the level's timer!";
          } else
          {
            Debug.LogFormat ("<color=blue> GuiTemp.OnGUI.WeaponWon: {0} </color>", PlayerPrefs.GetInt ("WeaponWon"));
            PlayerPrefs.SetInt ("WeaponWon" + TimeManager.Instance.m_LevelIndex.ToString (), 1);
            message = "And you beat the level's timer";
            GUI.Label(new Rect(buttonStartWidth * 2.3f, buttonStartHeight * 4.9f, buttonStartWidth * 6, buttonStartWidth), "for the permanent weapon " + TimeManager.Instance.unlockableWeapon[TimeManager.Instance.m_LevelIndex] + "!", GameStyle);
          }
          GUI.Label(new Rect(buttonStartWidth * 2.3f, buttonStartHeight * 4.55f, buttonStartWidth * 6, buttonStartWidth), message, GameStyle);
        } else
        {
          string l_failedTimer = "but you failed to beat the timer for this level";
          GUI.Label(new Rect(buttonStartWidth * 2.3f, buttonStartHeight * 5.1f, buttonStartWidth * 6, buttonStartWidth), l_failedTimer, GameStyle);
        }

        // If UnityPro is set, LoadingObject also gets LoadNextLevel with the number read from
        // NextLevel, after SceneManagement.Load.
        if (GUI.Button(new Rect(buttonWidth + buttonWidth + buttonStartWidth, screenHeight - buttonHeight - buttonStartWidth * 1.9f, buttonStartWidth * 3, buttonStartWidth), imgs[13]))
        {
          LoadNext = true;
          GetComponent<AudioSource>().PlayOneShot(ButtonClicked);
          int NextLevel = PlayerPrefs.GetInt("NextLevel");
              
          SceneManagement.Load(NextLevel);
          if (UnityPro)
          {
            Loader.SendMessage("LoadNextLevel", NextLevel);
          }
        }
        GameStyle.normal.textColor = savedTextColor;
        break;
      case Level.LevelFail:
         transform.parent.Find("Levels").gameObject.SetActive(false);
             GUI.Label(new Rect(buttonStartWidth * 2, buttonStartHeight * 2.7f, buttonStartWidth * 6, buttonStartWidth * 2), imgs[12]);
         if (GUI.Button(new Rect(buttonWidth + buttonWidth + buttonStartWidth, screenHeight - buttonHeight - buttonStartWidth * 1.9f, buttonStartWidth * 3, buttonStartWidth), imgs[15]))
         {
           int CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
           SceneManagement.Load(CurrentLevel); //Move to specific level on button click
         }
        break;
      case Level.Credits:
        transform.parent.Find("Levels").gameObject.SetActive(false);
          // Word wrap is turned off so that each credit stays on one line, and is restored
          // afterwards because GameStyle is shared.
          bool savedWordWrap = GameStyle.wordWrap;
        GameStyle.wordWrap = false;
        GUI.Label(new Rect(buttonStartWidth / 2, buttonStartHeight * 3.25f, buttonStartWidth * 3.5f, buttonStartHeight * 1.3f), "Project Manager     -   " + ProjectLeader, GameStyle);
        GUI.Label(new Rect(buttonStartWidth / 2, buttonStartHeight * 3.75f, buttonStartWidth * 3.5f, buttonStartHeight * 1.3f), "Designer     -   " + Designer, GameStyle);
        GUI.Label(new Rect(buttonStartWidth / 2, buttonStartHeight * 4.25f, buttonStartWidth * 3.5f, buttonStartHeight * 1.3f), "Programmer    -   " + Programmer, GameStyle);
          GameStyle.wordWrap = savedWordWrap;
      		
        // The flag limits the launch ad to one request per instance, though this case runs on
        // every OnGUI call.
        if (!LaunchAdShown) {
        	AdCentral.ShowAd("Ad1Launch");	
        	LaunchAdShown = true;
        }
        
        break;
      case Level.Settings:
        transform.parent.Find("Levels").gameObject.SetActive(false);
        if (GUI.Button(new Rect(buttonStartWidth * 3.2f, buttonStartHeight * 4.25f, buttonStartWidth * 3.5f, buttonStartHeight * 1.3f), "Back To Menu", GameStyle))
        {
          SceneManagement.Load("Menu");
        }
        break;
      case Level.LevelSelect:
        // LevelSelect is the only case that turns on the sibling Levels object; LevelEnd,
        // LevelFail, Credits and Settings turn it off on every call.
        transform.parent.Find("Levels").gameObject.SetActive(true);
        break;
    }
  }

  /// <summary>
  /// Menu quits only when Quit is true; LevelSelect, LevelEnd, LevelFail and Credits load Menu; the
  /// remaining levels do nothing.
  /// </summary>
  void ButtonPressed(bool Quit)
  {
    switch (level)
    {
      case Level.Menu:
        if (Quit)
        {
          Application.Quit();
        }
        break;
      case Level.LevelSelect:
        SceneManagement.Load("Menu");
          break; 
      case Level.LevelEnd:
        SceneManagement.Load("Menu");
        break;
      case Level.LevelFail:
        SceneManagement.Load("Menu");
        break;
      case Level.Credits:
        SceneManagement.Load("Menu");
        break;
    }
  }
  /// <summary>
  /// Plays the clip, then loads the scene after 80% of the clip's length, so a 1 s clip waits 0.8
  /// s.
  /// </summary>
  IEnumerator MyDelay(string levelName, AudioClip audioVar)
  {
    GetComponent<AudioSource>().clip = audioVar;
    GetComponent<AudioSource>().Play();
    yield return new WaitForSeconds(GetComponent<AudioSource>().clip.length * 0.8f);
    SceneManagement.Load(levelName);
  }
}

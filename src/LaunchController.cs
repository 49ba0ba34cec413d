/*
 * Keeps one persistent launch object that signs in to Google Play Games, publishes build flags and
 * serves per-studio settings. Awake destroys any later copy at once. The first copy starts
 * sign-in, registers itself with Locator and survives scene loads. Start then writes the UnityPro
 * and desktop flags to PlayerPrefs, where LevelButton reads UnityPro back. Update forwards every
 * frame to BackButton.Update.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
public class LaunchController : MonoBehaviour
{
  public enum Studio
  {
    TopGame,
    FreeGame,
    IxviNex,
    SurvivalGame
  }

  /// <summary>
  /// Set only by the first Awake; its Unity truth test decides whether a later copy counts as a
  /// duplicate.
  /// </summary>
  private static LaunchController instance;
  [SerializeField]
  private Studio _studio;
  [SerializeField]
  private bool UnityPro = true;
  [SerializeField]
  private bool desktop;
  [SerializeField]
  private bool _noAds;
  [SerializeField]
  private bool _iAPLife;
  [SerializeField]
  private bool _iAPAmmo;
  [SerializeField]
  private bool _iAPWeapons;
  [SerializeField]
  private int _levels;

  /// <summary>
  /// Not serialized, so the value 15 is fixed in code and can only be read through autoWatchTime.
  /// </summary>
  private int autoWatchSeconds = 15;


  public int levelCount
  {
    get
    {
      return this._levels;
    }
  }

  public int autoWatchTime
  {
    get
    {
      return this.autoWatchSeconds;
    }
  }

  public bool NoAds
  {
    get
    {
      return this._noAds;
    }
    set
    {
      this._noAds = value;
    }
  }

  public LaunchController.Studio studio
  {
    get
    {
      return this._studio;
    }
  }

  public bool IAPLife
  {
    get
    {
      return this._iAPLife;
    }
    set
    {
      this._iAPLife = value;
    }
  }

  public bool IAPAmmo
  {
    get
    {
      return this._iAPAmmo;
    }
    set
    {
      this._iAPAmmo = value;
    }
  }

  public bool IAPWeapons
  {
    get
    {
      return this._iAPWeapons;
    }
    set
    {
      this._iAPWeapons = value;
    }
  }

  private void Awake()
  {
    if (LaunchController.instance)
    {
      // DestroyImmediate removes the duplicate within this Awake, so its Start and Update never
      // run.
      UnityEngine.Object.DestroyImmediate(this.gameObject);
    }
    else
    {
      // Sign-in is requested before the instance is registered, so PlayGamesPlatform is already
      // activated when other code finds this controller through Locator.
      this.GooglePlayLogIn();
      LaunchController.instance = this;
      Locator.Add<LaunchController>(this, false);
      UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
    }
  }

  public void Start()
  {
    PlayerPrefs.SetInt("UnityPro", !this.UnityPro ? 0 : 1);
    // Stored inverted: MobileDevice is 1 when desktop is off and 0 when it is on.
    PlayerPrefs.SetInt("MobileDevice", !this.desktop ? 1 : 0);
    PlayerPrefs.Save();
  }

  private void Update()
  {
    BackButton.Update();
  }

  /// <summary>
  /// The cast only holds once PlayGamesPlatform.Activate has made it Social.Active, which
  /// GooglePlayLogIn does; otherwise it throws InvalidCastException.
  /// </summary>
  public void GooglePlayLogout()
  {
    ((PlayGamesPlatform) Social.Active).SignOut();
  }

  public void GooglePlayLogIn()
  {
    PlayGamesPlatform.Activate();
    if (Social.localUser.authenticated)
      return;
    // The callback ignores the outcome, so a failed sign-in is silent and nothing here retries it.
    Social.localUser.Authenticate(success => {});
  }

  public string Email
  {
    get
    {
      // Matches on the enum name; any value outside the four names falls through to the first
      // studio's address.
      if (this.studio.ToString() == "TopGame")
        return "support.one@studio.example";
      if (this.studio.ToString() == "FreeGame")
        return "support.two@studio.example";
      if (this.studio.ToString() == "IxviNex")
        return "support.three@studio.example";
      if (this.studio.ToString() == "SurvivalGame")
        return "support.four@studio.example";
      return "support.one@studio.example";
    }
  }
}

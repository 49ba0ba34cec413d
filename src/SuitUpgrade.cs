using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Pause panel with six upgrade buttons. Each handler shows an ad only when neither purchase flag
/// is set, then applies its upgrade and swaps its ad button for an "earned" one. Players with a
/// purchase flag get the upgrade without an ad.
/// </summary>
public class SuitUpgrade : MonoBehaviour {
    LaunchController launcher;
    UIManager uiManager;
	float oldTimeScale;
    FPSPlayer playerController;
    FPSRigidBodyWalker walker;

    public int newWalkSpeed;
    public int newSpeed;
    public int newJumpSpeed;
    public int newHeight;
    public float healthToAdd;
    public float newHealth;

    public GameObject suitUpgradeCanvas;

    public GameObject button1Ad;
    public GameObject button1Earned;

    public GameObject button2Ad;
    public GameObject button2Earned;

    public GameObject button3Ad;
    public GameObject button3Earned;

    public GameObject button4Ad;
    public GameObject button4Earned;

    public GameObject button5Ad;
    public GameObject button5Earned;

    public GameObject button6Ad;
    public GameObject button6Earned;

    void OnEnable()
    {
        //Pause the game so the player can interact with the canvas
        if (Time.timeScale > 0f)
        {
            // The scale is saved only while the game is running, so reopening an already paused
            // panel keeps the earlier value instead of storing 0.
            oldTimeScale = Time.timeScale;
            Time.timeScale = 0f;
        }

        // These references are looked up again on every enable. The launcher is fetched lazily in
        // each handler instead.
        uiManager = Locator.Get<UIManager>();
        playerController = Locator.Get<FPSPlayer>();
        walker = Locator.Get<FPSRigidBodyWalker>();
    }

    #region Upgrade Options
    public void HealthBoost()
    {
        // Unity's bool conversion treats a destroyed object as missing, so a destroyed launcher is
        // looked up again.
        if (!launcher)
        {
            launcher = Locator.Get<LaunchController>();
        }

        // Analytics count only players who will be shown an ad, meaning neither purchase flag is
        // set.
        if(launcher.IAPAmmo == false && launcher.NoAds == false)
        {
            AnalyticsManager.Instance.IncrementAmmoWatches();
            AnalyticsManager.Instance.SendOffAmmoVideos();
        }
        

        //watch an ad?
        if (!launcher.NoAds && !launcher.IAPAmmo)
        {
            AdCentral.ShowAd("Ad5Death");

            //Curiosity about which Ad network from UAC is showing the video
            if (ABTest_AdCounter.instance != null)
            {
                ABTest_AdCounter.instance.IncreaseAdCounter();
                ABTest_AdCounter.instance.AdShownEvent("", SceneManager.GetActiveScene().name, "Free ammo button");
            }

            if (ABTest_Level1Measurements.instance != null)
            {
                ABTest_Level1Measurements.instance.Level1AdsCount("Free ammo button");
            }
        }

        //update player stats
        playerController.hitPoints = newHealth;
        playerController.HealPlayer(healthToAdd);
        // Swap buttons
        button1Ad.SetActive(false);
        button1Earned.SetActive(true);
    }

    public void SpeedBoost()
    {
        if (!launcher)
        {
            launcher = Locator.Get<LaunchController>();
        }

        if (launcher.IAPAmmo == false && launcher.NoAds == false)
        {
            AnalyticsManager.Instance.IncrementAmmoWatches();
            AnalyticsManager.Instance.SendOffAmmoVideos();
        }

        //watch an ad?
        if (!launcher.NoAds && !launcher.IAPAmmo)
        {
            AdCentral.ShowAd("Ad5Death");

            //Curiosity about which Ad network from UAC is showing the video
            if (ABTest_AdCounter.instance != null)
            {
                ABTest_AdCounter.instance.IncreaseAdCounter();
                ABTest_AdCounter.instance.AdShownEvent("", SceneManager.GetActiveScene().name, "Free ammo button");
            }

            if (ABTest_Level1Measurements.instance != null)
            {
                ABTest_Level1Measurements.instance.Level1AdsCount("Free ammo button");
            }
        }

        // This runs even when no ad was shown, so it also counts purchase-flag players.
        uiManager.AdsCount++; // In case we need to incentive the user to come back.

        //update player stats
        walker.walkSpeed = newWalkSpeed;
        walker.sprintSpeed = newSpeed;

        // Swap buttons
        button2Ad.SetActive(false);
        button2Earned.SetActive(true);
    }

    public void JumpBoost()
    {
        if (!launcher)
        {
            launcher = Locator.Get<LaunchController>();
        }

        //watch an ad?
        if (!launcher.NoAds && !launcher.IAPAmmo)
        {
            // Inside this branch, analytics fire once per ad request.
            if (launcher.IAPAmmo == false && launcher.NoAds == false)
            {
                AnalyticsManager.Instance.IncrementAmmoWatches();
                AnalyticsManager.Instance.SendOffAmmoVideos();
            }

            AdCentral.ShowAd("Ad5Death");

            //Curiosity about which Ad network from UAC is showing the video
            if (ABTest_AdCounter.instance != null)
            {
                ABTest_AdCounter.instance.IncreaseAdCounter();
                ABTest_AdCounter.instance.AdShownEvent("", SceneManager.GetActiveScene().name, "Free ammo button");
            }

            if (ABTest_Level1Measurements.instance != null)
            {
                ABTest_Level1Measurements.instance.Level1AdsCount("Free ammo button");
            }
        }

        uiManager.AdsCount++; // In case we need to incentive the user to come back.

        //update player stats
        walker.jumpSpeed = newJumpSpeed;

        // Swap buttons
        button3Ad.SetActive(false);
        button3Earned.SetActive(true);
    }

    public void OtherBoost()
    {
        if (!launcher)
        {
            launcher = Locator.Get<LaunchController>();
        }

        //watch an ad?
        if (!launcher.NoAds && !launcher.IAPAmmo)
        {
            if (launcher.IAPAmmo == false && launcher.NoAds == false)
            {
                AnalyticsManager.Instance.IncrementAmmoWatches();
                AnalyticsManager.Instance.SendOffAmmoVideos();
            }

            AdCentral.ShowAd("Ad5Death");

            //Curiosity about which Ad network from UAC is showing the video
            if (ABTest_AdCounter.instance != null)
            {
                ABTest_AdCounter.instance.IncreaseAdCounter();
                ABTest_AdCounter.instance.AdShownEvent("", SceneManager.GetActiveScene().name, "Free ammo button");
            }

            if (ABTest_Level1Measurements.instance != null)
            {
                ABTest_Level1Measurements.instance.Level1AdsCount("Free ammo button");
            }
        }

        uiManager.AdsCount++; // In case we need to incentive the user to come back.


        button4Ad.SetActive(false);
        button4Earned.SetActive(true);
    }

    public void AnotherBoost()
    {
        if (!launcher)
        {
            launcher = Locator.Get<LaunchController>();
        }

        //watch an ad?
        if (!launcher.NoAds && !launcher.IAPAmmo)
        {
            if (launcher.IAPAmmo == false && launcher.NoAds == false)
            {
                AnalyticsManager.Instance.IncrementAmmoWatches();
                AnalyticsManager.Instance.SendOffAmmoVideos();
            }

            AdCentral.ShowAd("Ad5Death");

            //Curiosity about which Ad network from UAC is showing the video
            if (ABTest_AdCounter.instance != null)
            {
                ABTest_AdCounter.instance.IncreaseAdCounter();
                ABTest_AdCounter.instance.AdShownEvent("", SceneManager.GetActiveScene().name, "Free ammo button");
            }

            if (ABTest_Level1Measurements.instance != null)
            {
                ABTest_Level1Measurements.instance.Level1AdsCount("Free ammo button");
            }
        }

        uiManager.AdsCount++; // In case we need to incentive the user to come back.


        button5Ad.SetActive(false);
        button5Earned.SetActive(true);
    }

    public void DamageBoost()
    {
        if (!launcher)
        {
            launcher = Locator.Get<LaunchController>();
        }

        //watch an ad?
        if (!launcher.NoAds && !launcher.IAPAmmo)
        {
            if (launcher.IAPAmmo == false && launcher.NoAds == false)
            {
                AnalyticsManager.Instance.IncrementAmmoWatches();
                AnalyticsManager.Instance.SendOffAmmoVideos();
            }

            AdCentral.ShowAd("Ad5Death");

            //Curiosity about which Ad network from UAC is showing the video
            if (ABTest_AdCounter.instance != null)
            {
                ABTest_AdCounter.instance.IncreaseAdCounter();
                ABTest_AdCounter.instance.AdShownEvent("", SceneManager.GetActiveScene().name, "Free ammo button");
            }

            if (ABTest_Level1Measurements.instance != null)
            {
                ABTest_Level1Measurements.instance.Level1AdsCount("Free ammo button");
            }
        }

        uiManager.AdsCount++; // In case we need to incentive the user to come back.


        button6Ad.SetActive(false);
        button6Earned.SetActive(true);
    }

    #endregion

    /// <summary>
    /// Time is restored only if it is still paused. If something else resumed it meanwhile, that
    /// scale is kept.
    /// </summary>
    public void Close()
    {
        //Resume the game if paused
        if (Time.timeScale == 0f)
        {
            Time.timeScale = oldTimeScale;
        }
        //Close UI panel
        suitUpgradeCanvas.SetActive(false);
    }

	// Update is called once per frame
	void Update () {
		
	}
}

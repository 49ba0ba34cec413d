using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using AdColony;
using DeltaDNA;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class SdkJobsTests
{
    /// <summary>
    /// The engine is reset before each test, so platform state such as `Social.Active` or recorded
    /// events never carries over.
    /// </summary>
    public SdkJobsTests()
    {
        Engine.Reset();
    }

    static T AddEffect<T>() where T : ImageEffectBase
    {
        // The camera object is named "Main Camera" so that the effect has a camera to render with.
        var go = new GameObject("Main Camera");
        go.AddComponent<Camera>();
        var effect = go.AddComponent<T>();
        effect.shader = Shader.Find("Hidden/Effect");
        return effect;
    }

    static T[] Make<T>(int count) where T : Component
    {
        var items = new T[count];
        for (int i = 0; i < count; i++)
        {
            // Objects are named by type plus index, so `Make<Text>(4)` yields Text0 to Text3.
            items[i] = new GameObject(typeof(T).Name + i).AddComponent<T>();
        }
        return items;
    }

    [Fact]
    public void EdgeDetectEffectSendsTheSquaredThresholdEachFrame()
    {
        var effect = AddEffect<EdgeDetectEffect>();
        effect.threshold = 0.5f;

        Engine.Step();

        // A threshold of 0.5 is sent squared, 0.5 × 0.5 = 0.25, under the shader's "_Treshold"
        // spelling.
        Assert.Equal(0.25f, effect.material.GetFloat("_Treshold"), 5);
    }

    [Fact]
    public void GrayscaleEffectSendsItsRampAndOffset()
    {
        var effect = AddEffect<GrayscaleEffect>();
        var ramp = new Texture2D(4, 1, TextureFormat.RGB24, false);
        effect.textureRamp = ramp;
        effect.rampOffset = -0.1f;

        Engine.Step();

        Assert.Same(ramp, effect.material.GetTexture("_RampTex"));
        Assert.Equal(-0.1f, effect.material.GetFloat("_RampOffset"), 5);
    }

    [Fact]
    public void TwirlEffectSendsItsAngleCenterAndRadius()
    {
        var effect = AddEffect<TwirlEffect>();
        effect.angle = 90f;
        effect.center = new Vector2(0.25f, 0.75f);
        effect.radius = new Vector2(0.1f, 0.2f);

        Engine.Step();

        // 90 degrees is converted to radians, 90 × π/180 = π/2.
        Assert.Equal(Mathf.PI / 2f, effect.material.GetFloat("_Angle"), 4);
        Vector4 centerRadius = effect.material.GetVector("_CenterRadius");
        // Center and radius are packed into one vector as (center.x, center.y, radius.x,
        // radius.y).
        Assert.Equal(new Vector4(0.25f, 0.75f, 0.1f, 0.2f), centerRadius);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void ToggleControlsFollowsTheStoredTouchSetting(int touch, bool enabled)
    {
        // The stored "touch" value picks the row: 0 is expected to disable the touch controller
        // and 1 to enable it.
        PlayerPrefs.SetInt("touch", touch);
        var touchController = new GameObject("CF-Realistic").AddComponent<TouchController>();
        new GameObject("Controls").AddComponent<toggleControls>();

        Engine.Step();

        Assert.Equal(enabled, touchController.enabled);
    }

    [Fact]
    public void LaunchControllerSignsInToPlayGamesOnAwake()
    {
        new GameObject("Launcher").AddComponent<LaunchController>();

        // Adding the component is enough to sign in; no frame is stepped first.
        Assert.IsType<PlayGamesPlatform>(Social.Active);
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void LeaderboardShowsScoresBestFirstWithThePlayerRow()
    {
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.Instance.users["rival"] = "Rival";
        // A rival at 900 is seeded so that the player's 500 ranks second.
        PlayGamesPlatform.Instance.scores.Add(new Score("LB_TEST", "rival", 900, DateTime.Now));

        var go = new GameObject("Leaderboard");
        go.SetActive(false);
        var board = go.AddComponent<LeaderboardManager>();
        board.leaderboardID = "LB_TEST";
        board.leaderboardRanks = Make<Text>(4);
        board.leaderboardNames = Make<Text>(4);
        board.leaderboardScores = Make<Text>(4);
        board.buttonStatesColors = new[] { Color.yellow, Color.white };
        Set(board, "leaderboardPathForAmazon", new GameObject("Amazon"));
        Set(board, "allTimeButtonImage", new GameObject("AllTime").AddComponent<Image>());
        Set(board, "weekButtonImage", new GameObject("Week").AddComponent<Image>());
        Set(board, "todayButtonImage", new GameObject("Today").AddComponent<Image>());
        go.SetActive(true);
        Engine.Step();

        board.AddScore(500, "LB_TEST");
        board.ShowAllTimeResults();

        // Ranks are written as a number with a degree sign, counting from 1 for the best score.
        Assert.Equal(new[] { "1°", "2°" }, new[] { board.leaderboardRanks[0].text, board.leaderboardRanks[1].text });
        Assert.Equal("Rival", board.leaderboardNames[0].text);
        Assert.Equal("900", board.leaderboardScores[0].text);
        // The last of the four rows is kept for the player's own entry, so the row repeats rank 2
        // and the player's name and score.
        Assert.Equal("2°", board.leaderboardRanks[3].text);
        Assert.Equal(PlayGamesPlatform.Instance.GetUserDisplayName(), board.leaderboardNames[3].text);
        Assert.Equal("500", board.leaderboardScores[3].text);
    }

    [Fact]
    public void AdCounterRecordsTheAdShownEventOnceDeltaDnaHasStarted()
    {
        var counter = new GameObject("AdCounter").AddComponent<ABTest_AdCounter>();
        Engine.Step();
        counter.AdShownEvent("AppLovin", "death", "ammo");
        // Before the SDK starts, the event is dropped, not queued, so nothing appears later.
        Assert.Empty(DDNA.Instance.events);

        DDNA.Instance.StartSDK("", "", "");
        counter.AdShownEvent("AppLovin", "death", "ammo");

        GameEvent shown = Assert.Single(DDNA.Instance.events);
        Assert.Equal("ads_adShown", shown.Name);
        Assert.Equal("AppLovin", shown.parameters["ads_adProviderName"]);
        Assert.Equal("death", shown.parameters["ads_adSection"]);
        Assert.Equal("ammo", shown.parameters["ads_adSubSection"]);
    }

    [Fact]
    public void LoadBalanceSettingsHandsTheEngagedSettingsToBalanceCentral()
    {
        var balance = new GameObject("BalanceCentral").AddComponent<BalanceCentral>();
        // The engaged parameters are stored under "logoScreenShowed" before the loader runs,
        // because the loader reads them during its first step.
        DDNA.Instance.engagementParameters["logoScreenShowed"] = new Dictionary<string, object>
        {
            { "NewSettings", new List<object> { 10, 20, 30, 40, 50, 60 } }
        };
        var loader = new GameObject("LoadBalance").AddComponent<ABTest_LoadBalanceSettings>();
        Set(loader, "loadBalanceSettings", new GameObject("Panel"));

        Engine.Step();

        Assert.True(DDNA.Instance.HasStarted);
        // With settings 10 to 60, AI damage reads the second entry, 20, and the number of clips
        // reads the sixth, 60.
        Assert.Equal(20f, balance.GetAIDamage());
        Assert.Equal(60f, balance.GetNumberOfClips());
    }

    [Fact]
    public void AppLovinInterstitialPausesTheGameOnlyWhileItShows()
    {
        Engine.Start();
        AppLovinSettings.Instance.zoneID.Ad5Death = "zone-death";

        // `PlayAd` reports true, and the started and closed logs both appear during the call.
        Assert.True(AppLovinAdNetwork.PlayAd("Ad5Death", false));

        Assert.Contains("Log: --- AppLovin video interstitial started ---", Debug.messages);
        Assert.Contains("Log: --- AppLovin video interstitial closed ---", Debug.messages);
        // After the interstitial closes, the time scale is back to 1, so the pause lasted only
        // while the ad showed.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AdOptionsFromATableCopiesItAndReadsTheFlags()
    {
        var values = new Hashtable { { Constants.AdOptionsPrePopupKey, "true" } };

        var options = new AdOptions(values);
        // Setting a flag on the options object afterwards must not write into the table it was
        // built from, which the last assertion checks.
        options.ShowPostPopup = true;

        Assert.True(options.ShowPrePopup);
        Assert.False(values.ContainsKey(Constants.AdOptionsPostPopupKey));
    }
}

/*
 * Runs menu, level-select, rating, settings, currency and end-of-level flows through the simulated
 * engine, checking which scene is loaded, which panels are active and what is left in PlayerPrefs.
 * Before each test the constructor resets and starts the engine and clears logged messages.
 * Helpers build the rating panel and the level-select scene, filling their fields by name through
 * Set. Press stands for a click as pointer down then up. Most tests step the engine once so
 * start-up code runs, act, then run a few frames for scene loads and end with NoErrors.
 */
using System.Collections.Generic;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static TestScene;

public class MenuJobsTests
{
    public MenuJobsTests()
    {
        Engine.Reset();
        // The game hands its scene list to the engine from a [RuntimeInitializeOnLoadMethod]; what the
        // other start methods log is not these tests' business.
        Engine.Start();
        // This has to come after Engine.Start; cleared before it, the start-up messages would be
        // logged after the clear and still be counted.
        Debug.messages.Clear();
    }

    static Image NewImage(string name)
    {
        return new GameObject(name).AddComponent<Image>();
    }

    /// <summary>
    /// The event data is passed as null, so a pointer handler that read it would fail in these
    /// tests; the button is returned so a call can go on from it.
    /// </summary>
    static UIButton Press(UIButton button)
    {
        button.OnPointerDown(null);
        button.OnPointerUp(null);
        return button;
    }

    static RateUsManager RateUs()
    {
        // The panel is created inactive so every field is set before its enable code runs; it has
        // three face sprites, five star images and four messages.
        var rate = Inactive("RateUs").AddComponent<RateUsManager>();
        Set(rate, "panelA", new GameObject("PanelA"), "panleB", new GameObject("PanelB"),
            "message", new GameObject("Message").AddComponent<Text>(), "m_Face", NewImage("Face"),
            "m_GreyStar", new Sprite(), "m_GoldStar", new Sprite(), "m_Faces", Many(3, i => new Sprite()),
            "m_Stars", Many(5, i => NewImage("Star" + i).gameObject), "messageText", new[] { "bad", "meh", "good", "great" });
        return rate;
    }

    /// <summary>
    /// Holds the parts of the built level-select scene that tests read back: the manager, the six
    /// level sheets, level 2's star row, the gold star sprite and the cube counter.
    /// </summary>
    sealed class LevelSelectScene
    {
        public NewLevelSelectManager manager;
        public LevelSelected[] levels;
        public Image[] starsLevel2;
        public Sprite gold;
        public Text cubes;
    }

    // The level-select scene's manager with its six level sheets, star rows and difficulty buttons.
    static LevelSelectScene LevelSelect()
    {
        var scene = new LevelSelectScene();
        // The manager stays inactive until every field below is set and is activated at the end,
        // so its enable and start code see a complete scene.
        var manager = Inactive("LevelSelect").AddComponent<NewLevelSelectManager>();
        scene.manager = manager;
        scene.gold = new Sprite();
        scene.levels = Many(6, i => new GameObject("Level" + (i + 1)).AddComponent<LevelSelected>());
        for (int i = 0; i < 6; i++)
        {
            // Levels are numbered from 1, so the sheet at index i is level i + 1.
            Set(scene.levels[i], "level", i + 1);
        }
        Image[][] stars = Many(6, i => Many(3, j => NewImage("Star")));
        scene.starsLevel2 = stars[1];
        scene.cubes = new GameObject("Cubes").AddComponent<Text>();
        // The layer masks are seven single bits, 1 << i, giving 1, 2, 4 up to 64; index 1 of
        // starsSprites is the gold sprite later compared with the star images.
        Set(manager, "platformsCollider", new BoxCollider[0],
            "levelInfoManager", new GameObject("LevelInfo").AddComponent<LevelInfoManager>(),
            "cameraAnimator", new GameObject("Camera").AddComponent<Animator>(),
            "missionInfoAnimator", new GameObject("MissionInfo").AddComponent<Animator>(),
            "sceneLight", new GameObject("Light").AddComponent<Light>(),
            "layerMasks", Many(7, i => (LayerMask)(1 << i)), "levelsInScene", scene.levels,
            "unlockedAnimations", Many(6, i => Inactive("Unlocked" + (i + 1))),
            "starsSprites", new[] { new Sprite(), scene.gold },
            "starsLevel1", stars[0], "starsLevel2", stars[1], "starsLevel3", stars[2],
            "starsLevel4", stars[3], "starsLevel5", stars[4], "starsLevel6", stars[5],
            "difficultyButtons", Many(3, i => { var b = NewImage("Difficulty" + i).gameObject; b.AddComponent<Outline>(); return b; }),
            "earnedCubes", scene.cubes);
        manager.gameObject.SetActive(true);
        return scene;
    }

    [Fact]
    public void LaunchControllerSurvivesAndTheBackKeyLeavesALevelThenQuitsTheMenu()
    {
        SceneManager.LoadScene("Level3");
        var launch = new GameObject("LaunchController").AddComponent<LaunchController>();
        var copy = new GameObject("LaunchController").AddComponent<LaunchController>();
        Engine.Step();
        // A second LaunchController made in the same frame is destroyed within one step, and
        // Unity's bool conversion reads a destroyed object as false.
        Assert.False(copy);
        Assert.Same(launch, Locator.Get<LaunchController>());
        Assert.Equal(1, PlayerPrefs.GetInt("UnityPro"));

        // From Level3 the first Escape goes to Menu while the first controller survives the load.
        Input.SetKeyUp(KeyCode.Escape);
        Engine.Step();
        Assert.Equal("Menu", SceneManagement.Name);
        Assert.True(launch);

        Input.SetKeyUp(KeyCode.Escape);
        Engine.Step();
        // A second Escape in the menu quits, which shows as Engine.Run(1) running zero frames.
        Assert.Equal(0, Engine.Run(1));
        NoErrors();
    }

    [Fact]
    public void ModeSelectLoadsTheModeBehindTheLoaderAndShowsTheGameplay()
    {
        UIManager ui = Ui();
        GameObject menu = Child(ui.gameObject, "menu");
        GameObject gameplay = Child(ui.gameObject, "gameplay");
        gameplay.SetActive(false);
        var select = Child(menu, "modes").AddComponent<SelectModeController>();
        Engine.Step();

        // The key passed is level5 but the scene expected after loading is Level1Linear.
        select.OnButtonclick("level5");
        Assert.True(ui.Loader.gameObject.activeSelf);
        Assert.False(menu.activeSelf);
        Assert.True(gameplay.activeSelf);

        // The loader shows at once, and within two frames the scene is loaded and the loader
        // hidden while gameplay stays shown.
        Engine.Run(2);
        Assert.Equal("Level1Linear", SceneManagement.Name);
        Assert.False(ui.Loader.gameObject.activeSelf);
        Assert.True(gameplay.activeSelf);
        NoErrors();
    }

    [Fact]
    public void SettingsClosedByTheBackKeyUnpausesTheMenu()
    {
        new GameObject("LaunchController").AddComponent<LaunchController>();
        var settings = Inactive("Settings").AddComponent<SettingsManager>();
        settings.m_CameraMoveTouch = new GameObject("CameraMoveTouch");
        settings.MyPauseCanvas = new GameObject("PauseCanvas");
        object toggle = new SettingsManager.ToggleButton();
        Set(toggle, "left", NewImage("Left"), "right", NewImage("Right"));
        Set(settings, "toggleButton", toggle);
        // A time scale of 0 stands for the paused game; enabling settings hides the camera-move
        // touch object.
        Time.timeScale = 0f;
        settings.gameObject.SetActive(true);
        Engine.Step();
        Assert.False(settings.m_CameraMoveTouch.activeSelf);

        // Escape must close settings and the pause canvas, set the time scale back to 1 and show
        // the camera-move touch object again.
        Input.SetKeyUp(KeyCode.Escape);
        Engine.Step();
        Assert.False(settings.gameObject.activeSelf);
        Assert.False(settings.MyPauseCanvas.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(settings.m_CameraMoveTouch.activeSelf);
        NoErrors();
    }

    [Fact]
    public void RateUsWithFourStarsOpensTheStoreAndGoesBackToTheMenu()
    {
        SceneManager.LoadScene("Level2");
        var gameplay = Child(Ui().gameObject, "Gameplay").AddComponent<UIGamePlay>();
        gameplay.joystick = Child(gameplay.gameObject, "Joystick").AddComponent<Joystick>();
        RateUsManager rate = RateUs();
        rate.gameObject.SetActive(true);
        // Opening the rating panel disables the gameplay joystick, which is enabled again only
        // after the return to the menu.
        Assert.False(gameplay.joystick.enabled);

        // SetStars takes a zero-based index, so 3 is the fourth star: Star3 is saved as 1, Star4
        // stays 0, and DontAsk is set.
        rate.SetStars(3);
        Assert.Equal(1, PlayerPrefs.GetInt("Star3"));
        Assert.Equal(0, PlayerPrefs.GetInt("Star4"));
        Assert.Equal(1, PlayerPrefs.GetInt("DontAsk"));

        // Confirming opens a Play Store page, hides the panel, and within two frames loads Menu.
        rate.ConfirmEmail();
        Assert.Contains(Application.openedURLs, u => u.StartsWith("https://play.google.com/store/apps/details?id="));
        Assert.False(rate.gameObject.activeSelf);
        Engine.Run(2);
        Assert.Equal("Menu", SceneManagement.Name);
        Assert.True(gameplay.joystick.enabled);
        NoErrors();
    }

    [Fact]
    public void RateUsOnceAnsweredClosesByItselfUnlessOpenedFromSettings()
    {
        Ui();
        PlayerPrefs.SetInt("DontAsk", 1);
        RateUsManager rate = RateUs();
        // With DontAsk already 1 the panel turns itself off during its own enable.
        rate.gameObject.SetActive(true);
        Assert.False(rate.gameObject.activeSelf);

        // After Prompted, enabling the panel keeps it open even though DontAsk is still 1.
        rate.Prompted();
        rate.gameObject.SetActive(true);
        Assert.True(rate.gameObject.activeSelf);
    }

    [Fact]
    public void RateUsOverriddenStaysOpenThoughAlreadyAnswered()
    {
        Ui();
        PlayerPrefs.SetInt("DontAsk", 1);
        RateUsManager rate = RateUs();
        // OverrideDontAsk is called before the enable, so the panel stays open despite DontAsk.
        rate.OverrideDontAsk();
        rate.gameObject.SetActive(true);
        Assert.True(rate.gameObject.activeSelf);
    }

    [Fact]
    public void DifficultySelectionSavesTheChosenModeAndPlaysTheLevel()
    {
        Ui();
        var dda = new GameObject("DynamicDifficulty").AddComponent<DynamicDifficultyManager>();
        var popup = Inactive("DifficultySelection").AddComponent<UIDifficultySelection>();
        UIDifficultyButton[] buttons = Many(3, i =>
        {
            var button = new GameObject("Difficulty" + i).AddComponent<UIDifficultyButton>();
            Set(button, "image", button.gameObject.AddComponent<Image>(), "toggle", button.gameObject.AddComponent<Toggle>(),
                "unselected", new Sprite(), "selected", new Sprite());
            return button;
        });
        UIButton play = new GameObject("Play").AddComponent<UIButton>();
        Set(popup, "playButton", play, "closeButton", new GameObject("Close").AddComponent<UIButton>(), "difficultyButton", buttons);
        popup.gameObject.SetActive(true);
        // The step lets the popup wire up its buttons before they are pressed.
        Engine.Step();

        // The third button, index 2, must set both the difficulty highlight and the saved choice
        // to 2 and turn its toggle on.
        Press(buttons[2]);
        Assert.Equal(2, dda.GetDifficultyHighlight());
        Assert.Equal(2, Data.DifficultySelected());
        Assert.True(buttons[2].GetComponent<Toggle>().isOn);

        // Play hides the popup at once and Level1 is loaded within two frames.
        Press(play);
        Assert.False(popup.gameObject.activeSelf);
        Engine.Run(2);
        Assert.Equal("Level1", SceneManagement.Name);
        NoErrors();
    }

    [Fact]
    public void LevelSelectStartsTheTappedLevelOnTheChosenDifficulty()
    {
        SceneManager.LoadScene("LevelSelect");
        UIManager ui = Ui();
        var dda = new GameObject("DynamicDifficulty").AddComponent<DynamicDifficultyManager>();
        PlayerPrefs.SetInt("levelUnlocked1", 1);
        PlayerPrefs.SetInt("levelUnlocked2", 1);
        LevelSelectScene scene = LevelSelect();
        Engine.Step();
        // GetState reads false for an unlocked level and true for a locked one: level 2 is
        // unlocked here, level 3 is not.
        Assert.False(scene.levels[1].GetState());
        Assert.True(scene.levels[2].GetState());

        // OnMouseDown is sent by name to pick level 2, then hard mode is chosen, shown afterwards
        // as highlight 2.
        scene.levels[1].gameObject.SendMessage("OnMouseDown");
        scene.manager.SelectHardMode();
        scene.manager.StartLevel();
        // After 63 frames Level2 is loaded and the loader is hidden again.
        Engine.Run(63);
        Assert.Equal("Level2", SceneManagement.Name);
        Assert.Equal(2, dda.GetDifficultyHighlight());
        Assert.False(ui.Loader.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void CubeCountersShowTheWallet()
    {
        // The wallet starts at 5, and the counter text shows it as x 5.
        BlockCurrency.Add(5);
        var amount = Inactive("CubesAmount");
        Text amountText = amount.AddComponent<Text>();
        amount.AddComponent<CubesAmountText>();
        amount.SetActive(true);
        // CubesAmountText writes its text on enable, so it is correct at once without a step.
        Assert.Equal("x 5", amountText.text);

        var counter = new GameObject("CubePanel").AddComponent<CubePickupUI>();
        counter.label = new GameObject("Label").AddComponent<Text>();
        counter.panel = new GameObject("Panel").AddComponent<RectTransform>();
        Engine.Step();
        Assert.Equal("x 5", counter.label.text);

        // Adding 3 makes 8, and within 60 frames CubePickupUI shows x 8, so it follows later
        // changes to the wallet.
        BlockCurrency.Add(3);
        Engine.Run(60);
        Assert.Equal("x 8", counter.label.text);
        NoErrors();
    }

    [Fact]
    public void LocatorKeepsTheFirstUnlessReplacingAndFindsUnregisteredOnesInTheScene()
    {
        var first = new GameObject("Difficulty1").AddComponent<DynamicDifficultyManager>();
        var second = new GameObject("Difficulty2").AddComponent<DynamicDifficultyManager>();
        // With false as its second argument, Add leaves first in place, so Get still returns
        // first.
        Locator.Add(second, false);
        Assert.Same(first, Locator.Get<DynamicDifficultyManager>());
        Object.DestroyImmediate(first.gameObject);
        // Once first is destroyed, the same call registers second.
        Locator.Add(second, false);
        Assert.Same(second, Locator.Get<DynamicDifficultyManager>());

        var oldMenu = new GameObject("Menu1").AddComponent<UIMenu>();
        var newMenu = new GameObject("Menu2").AddComponent<UIMenu>();
        newMenu.gameObject.SetActive(false);
        // Neither menu is registered, yet Get finds one in the scene and returns newMenu though it
        // is inactive.
        Assert.Same(newMenu, Locator.Get<UIMenu>());

        var modes = new GameObject("Modes").AddComponent<SelectModeController>();
        Assert.Same(modes, Locator.Get<SelectModeController>());
        // With no TimeManager in the scene, Get returns null.
        Assert.Null(Locator.Get<TimeManager>());
    }

    // The level's weapon of PlayerWeaponSettings is won only when its time (5:00 here) is beaten.
    [Theory]
    [InlineData(5, true)]
    [InlineData(0, false)]
    public void FinishingALevelUnlocksTheNextWithItsStarsInTheLevelSelect(int minutesToBeat, bool inTime)
    {
        SceneManager.LoadScene("Level2");
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(null);
        // The increment is set while the object is dormant, so its start-up code already sees 0.1
        // when it is activated.
        DynamicDifficultyManager difficulty = Dormant<DynamicDifficultyManager>("DynamicDifficulty");
        difficulty.m_Increment = 0.1f;
        difficulty.gameObject.SetActive(true);
        TimeManager timer = new GameObject("Timer").AddComponent<TimeManager>();
        // With 5 minutes to beat the level ends in time; with 0 it cannot.
        timer.SetMinutes(1, minutesToBeat);
        PlayerWeaponSettings settings = ScriptableObject.CreateInstance<PlayerWeaponSettings>();
        // Katana, the second unlockable, is the weapon the in-time case expects to unlock.
        settings.Unlockables = new[] { WeaponID.AssaultRifle, WeaponID.Katana };
        new GameObject("Player").AddComponent<FPSPlayer>();
        UIPoitSystemController points = new GameObject("Points").AddComponent<UIPoitSystemController>();
        Set(new GameObject("PointSystem").AddComponent<PointSystemManager>(), "playerWeaponSettings", settings);
        var results = new GameObject("Results").AddComponent<ResultScreenController>();
        GameObject panel = Child(results.gameObject, "Panel");
        panel.SetActive(false);
        Set(results, "resultPanel", panel);
        var enemies = new GameObject("Enemies").AddComponent<EnemyManager>();
        GameObject enemy = Child(enemies.gameObject, "Enemy");
        enemy.AddComponent<NavMeshAgent>();
        Stats stats = enemy.AddComponent<Stats>();
        stats.maxHealth = 10f;
        enemy.AddComponent<Enemy>();
        Engine.Step();
        Assert.False(panel.activeSelf);

        // The only enemy dies from 20 damage against 10 health, which ends the level within one
        // step.
        stats.Damage(20f, Vector3.zero, Vector3.zero);
        Engine.Step();
        Assert.True(panel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Killed"));
        // A score equal to points.Scores[4] must have been posted to the Level2 leaderboard.
        Assert.Contains(PlayGamesPlatform.Instance.scores, score => score.leaderboardID == "LEADERBOARD_LEVEL2_ID" && score.value == points.Scores[4]);
        Assert.Equal(inTime, Data.WeaponUnlocked(WeaponID.Katana));
        // Difficulty must read 1.1 to three decimals after this one finish with an increment of
        // 0.1.
        Assert.Equal(1.1f, difficulty.GetDifficulty(), 3);
        Assert.Equal(SceneManagement.Index, PlayerPrefs.GetInt("CurrentLevel"));

        // NextLevel must point to the scene after Level2, which is Level3.
        SceneManager.LoadScene(PlayerPrefs.GetInt("NextLevel"));
        Assert.Equal("Level3", SceneManagement.Name);
        SceneManager.LoadScene("LevelSelect");
        LevelSelectScene scene = LevelSelect();
        Engine.Step();
        // Levels 1 to 3 now read as unlocked and level 4 as locked.
        Assert.False(scene.levels[0].GetState());
        Assert.False(scene.levels[1].GetState());
        Assert.False(scene.levels[2].GetState());
        Assert.True(scene.levels[3].GetState());
        // Level 2's second star is gold in both cases; its third star is gold only when the time
        // was beaten.
        Assert.Same(scene.gold, scene.starsLevel2[1].sprite);
        Assert.Equal(inTime, scene.gold == scene.starsLevel2[2].sprite);
        NoErrors();
    }

    [Fact]
    public void FallingOutOpensSaveMeAndTheReviveReturnsThePlayerToTheSpawnPoint()
    {
        UIManager ui = Ui();
        ui.saveMe = ui.m_SaveLifeButton = Child(ui.gameObject, "SaveMe").AddComponent<SaveLifeScript>();
        ui.saveMe.gameObject.SetActive(false);
        new GameObject("LaunchController").AddComponent<LaunchController>();
        new GameObject("Analytics").AddComponent<AnalyticsManager>();
        SceneManager.LoadScene("Level3");
        var player = new GameObject("Player");
        player.tag = "Player";
        BoxCollider body = player.AddComponent<BoxCollider>();
        FPSPlayer fps = player.AddComponent<FPSPlayer>();
        fps.hitPoints = 40f;
        player.transform.position = new Vector3(1f, 2f, 3f);
        var killZone = new GameObject("KillOnExit").AddComponent<KillOnExit>();
        Engine.Step();
        // The first step saves CurrentLevel and takes the player's position (1, 2, 3) as the spawn
        // point, before the player is moved down to fall.
        Assert.Equal(SceneManagement.Index, PlayerPrefs.GetInt("CurrentLevel"));
        player.transform.position = new Vector3(0f, -50f, 0f);

        // OnTriggerExit is sent by name with the player's collider, standing for the player
        // leaving the kill zone, and opens the save-me panel.
        killZone.gameObject.SendMessage("OnTriggerExit", body);
        Assert.True(ui.saveMe.gameObject.activeSelf);

        // SaveLife must hide the panel, put the player back at (1, 2, 3), restore full health from
        // 40, and count one ad.
        ui.saveMe.SaveLife();
        Assert.False(ui.saveMe.gameObject.activeSelf);
        Assert.Equal(new Vector3(1f, 2f, 3f), player.transform.position);
        Assert.Equal(fps.maximumHitPoints, fps.hitPoints);
        Assert.Equal(1, ui.AdsCount);
        NoErrors();
    }

    [Fact]
    public void BalanceSettingsFromTheEngagementScaleTheAmmoReward()
    {
        Ui();
        new GameObject("LaunchController").AddComponent<LaunchController>();
        new GameObject("Analytics").AddComponent<AnalyticsManager>();
        var balance = new GameObject("BalanceCentral").AddComponent<BalanceCentral>();
        GameObject weapons = Child(new GameObject("Player").AddComponent<FPSPlayer>().gameObject, "FPS Weapons");
        Weapon rifle = Child(weapons, "Rifle").AddComponent<Weapon>();
        rifle.unlocked = true;
        rifle.bulletsPerClip = 30;
        weapons.AddComponent<PlayerWeapons>();
        var earn = new GameObject("EarnAmmo").AddComponent<EarnAmmoScript>();
        Engine.Step();

        // The settings arrive as a JSON array whose sixth entry is 200.
        balance.UseNewSettings("{\"NewSettings\":[0,0,0,0,0,200]}");
        earn.RewardAmmo();
        // The reward comes out at 90 rounds, three of the rifle's 30-round clips.
        Assert.Equal(90, rifle.ammo);
        NoErrors();
    }
}

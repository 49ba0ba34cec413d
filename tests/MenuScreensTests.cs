/*
 * Runs the menu, tutorial, level-select, end-of-level and HUD helper components inside a simulated
 * engine, one fresh engine per test. Each test builds only the GameObjects its component reads,
 * sets their fields while the object is still inactive, then activates it and advances frames with
 * Engine.Step or Engine.Run. The checks read shared static state: the current scene name,
 * PlayerPrefs, Data, AdCentral.shownAds, Time.timeScale and Debug.messages. Because that state is
 * static, every test depends on the constructor's reset. The builders Launch, Tutorial and Gui
 * assemble the object graphs that several tests share.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static TestScene;

// The menu, level-select and end screens, the tutorial's end and the small UI helpers beside them.
public class MenuScreensTests
{
    /// <summary>
    /// xUnit creates a new instance of the class for every test, so this reset and start runs
    /// before each one. Without it, the static state left by one test would carry into the next.
    /// </summary>
    public MenuScreensTests()
    {
        Engine.Reset();
        // The scene list comes from a [RuntimeInitializeOnLoadMethod]; the start loads "Menu".
        Engine.Start();
        // Clearing after Start drops anything logged while the Menu scene loaded. Only messages
        // from the test's own steps remain for NoErrors to see.
        Debug.messages.Clear();
    }

    static Text NewText(string name)
    {
        // Each call makes its own GameObject, so several texts never share an object.
        return new GameObject(name).AddComponent<Text>();
    }

    static LaunchController Launch(int levels)
    {
        // The object stays inactive until _levels is set, so the controller's wake-up code, which
        // Unity runs on activation, already sees the count. Tests pass 5 or 6.
        var launch = Inactive("LaunchController").AddComponent<LaunchController>();
        Set(launch, "_levels", levels);
        launch.gameObject.SetActive(true);
        return launch;
    }

    // The tutorial scene's manager with the HUD parts it hides and gives back.
    static TutorialManager Tutorial(UIManager ui)
    {
        // The HUD parts are built as children of the UI root so the tutorial can find and toggle
        // them, and each field gets its own named child.
        var gameplay = Child(ui.gameObject, "Gameplay").AddComponent<UIGamePlay>();
        gameplay.cubePanel = Child(gameplay.gameObject, "Cubes");
        gameplay.pauseButtonGameObject = Child(gameplay.gameObject, "Pause");
        gameplay.firePanel = Child(gameplay.gameObject, "Fire");
        gameplay.crosshairs = Child(gameplay.gameObject, "Crosshairs").AddComponent<Image>();
        gameplay.fireButtonImage = Child(gameplay.gameObject, "FireButton").AddComponent<Image>();
        gameplay.joystick = Child(gameplay.gameObject, "Joystick").AddComponent<Joystick>();
        // The information panel carries the level and enemy texts and the skip button that the
        // end-of-tutorial test expects to be hidden.
        var info = Child(ui.gameObject, "Info").AddComponent<UIInformationManager>();
        info.m_LevelText = Child(Child(info.gameObject, "LevelPanel"), "Level").AddComponent<Text>();
        info.m_EnemyText = Child(Child(info.gameObject, "EnemyPanel"), "Enemies").AddComponent<Text>();
        info.SkipTutorialButton = Child(info.gameObject, "Skip");
        // A Player object with an FPSPlayer is created before the tutorial activates, so it
        // already exists when the tutorial wakes.
        new GameObject("Player").AddComponent<FPSPlayer>();
        var tutorial = Inactive("Tutorial").AddComponent<TutorialManager>();
        tutorial.LookTutorial = Inactive("LookHint").AddComponent<TextOrImageFader>();
        // Empty arrays, not nulls, so any loop over the texts, images and object lists simply does
        // nothing.
        tutorial.LookTutorial.m_Texts = new Text[0];
        tutorial.LookTutorial.m_Images = new Image[0];
        tutorial.OriginalDeactivate = new GameObject[0];
        tutorial.GrabWeaponTutorial = new GameObject[0];
        tutorial.ShootTutorial = new GameObject[0];
        // The tutorial gets exactly one enemy, with 100 health.
        tutorial.enemies = new[] { new GameObject("Enemy").AddComponent<Stats>() };
        tutorial.enemies[0].maxHealth = 100f;
        tutorial.TutorialCanvas = new GameObject("TutorialCanvas");
        // The end-of-tutorial image starts inactive; ForceEndTutorial is expected to switch it on.
        tutorial.EndTutorialObj = Inactive("EndTutorial").AddComponent<Image>();
        tutorial.gameObject.SetActive(true);
        return tutorial;
    }

    [Fact]
    public void BackKeyInTheTutorialSkipsItAndGoesToTheMenu()
    {
        SceneManager.LoadScene("Tutorial");
        Launch(6);
        Tutorial(Ui());
        // The first frame lets the tutorial start; at that point the replay flag is still false.
        Engine.Step();
        Assert.False(Data.ReplayingTutorial());

        // Escape is reported as released for the next frame. Within that single Step, the tutorial
        // both sets the replay flag and loads Menu.
        Input.SetKeyUp(KeyCode.Escape);
        Engine.Step();
        Assert.True(Data.ReplayingTutorial());
        Assert.Equal("Menu", SceneManagement.Name);
        NoErrors();
    }

    [Fact]
    public void TutorialHidesItsOriginalObjectsUntilItIsDisabled()
    {
        SceneManager.LoadScene("Tutorial");
        TutorialManager tutorial = Tutorial(Ui());
        var radar = new GameObject("Radar");
        // The array is replaced before the first Step, so the tutorial's start-up hides the radar
        // rather than the empty list built by the helper.
        tutorial.OriginalDeactivate = new[] { radar };
        Engine.Step();
        Assert.False(radar.activeSelf);

        // The assertion follows immediately with no Step, so disabling the component must
        // re-activate the objects synchronously, in OnDisable.
        tutorial.enabled = false;
        Assert.True(radar.activeSelf);
        NoErrors();
    }

    [Fact]
    public void EndTutorialAnimationFinishesTheTutorialAndHidesItself()
    {
        SceneManager.LoadScene("Tutorial");
        UIManager ui = Ui();
        TutorialManager tutorial = Tutorial(ui);
        GameObject end = tutorial.EndTutorialObj.gameObject;
        var animation = end.AddComponent<UIEndTutorialAnimation>();
        Engine.Step();
        // After two frames the end image is shown and the skip button is hidden.
        tutorial.ForceEndTutorial();
        Engine.Run(2);
        Assert.True(end.activeSelf);
        Assert.False(UIInformationManager.Instance.SkipTutorialButton.activeSelf);

        // Ended is called directly, as an animation event would call it. It must hide the end
        // object and show the loader at once; two more frames then reach LevelSelect.
        animation.Ended();
        Assert.False(end.activeSelf);
        Assert.True(ui.Loader.gameObject.activeSelf);
        Engine.Run(2);
        Assert.Equal("LevelSelect", SceneManagement.Name);
        Assert.True(Data.ReplayingTutorial());
        NoErrors();
    }

    // With levelCount 5, Level5 (index 4) closes the panel for the level select canvas and Level6
    // (index 5) goes to the menu.
    [Theory]
    [InlineData("Level5", "Level5")]
    [InlineData("Level6", "Menu")]
    public void CompletedLevelNextShowsTheLevelSelectUntilTheLastLevel(string level, string expected)
    {
        SceneManager.LoadScene(level);
        Launch(5);
        Ui();
        var panel = new GameObject("CompletedPanel").AddComponent<CompletedLevelScript>();
        GameObject canvas = panel.m_LevelSelectCanvas = Inactive("LevelSelectCanvas");
        Engine.Step();
        // A timeScale of 0 stands for a paused game; NextLevel must restore it to 1.
        Time.timeScale = 0f;

        panel.NextLevel();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(expected, SceneManagement.Name);
        // Unity's bool conversion is false for a destroyed object. This check therefore passes
        // whether the scene load destroyed the panel or the panel only deactivated itself.
        Assert.False(panel && panel.gameObject.activeSelf);
        // The level-select canvas is expected to be active only when the scene did not change (the
        // Level5 case). In the Menu case the canvas is either gone or inactive.
        Assert.Equal(level == expected, canvas && canvas.activeSelf);
        NoErrors();
    }

    [Fact]
    public void CompletedLevelTryAgainReloadsTheLevelUnpausedAndTheTrailerShowsAnAd()
    {
        SceneManager.LoadScene("Level3");
        Launch(6);
        var panel = new GameObject("CompletedPanel").AddComponent<CompletedLevelScript>();
        Engine.Step();

        // The trailer button records an ad named Ad4Trailers, which the test reads from the static
        // shownAds list.
        panel.GameTrailer();
        Assert.Contains("Ad4Trailers", AdCentral.shownAds);

        Time.timeScale = 0f;
        panel.TryAgain();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Level3", SceneManagement.Name);
        // The reload destroys the panel with the old scene, so Unity's overloaded null check
        // treats it as false.
        Assert.False(panel);
        NoErrors();
    }

    [Fact]
    public void AnimationBrowserSetsTheClickedClipAndSnapsTheCharacterBackOnIdle()
    {
        var character = new GameObject("Character");
        Animator animator = character.AddComponent<Animator>();
        var marker = new GameObject("Marker");
        // The marker sits at (1, 2, 3), away from the origin, so snapping back to it can be told
        // apart from the origin set by the clip.
        marker.transform.position = new Vector3(1f, 2f, 3f);
        var browser = Inactive("Controls").AddComponent<ControlsAnimListUI>();
        browser.character = character;
        browser.characterMarker = marker;
        browser.gameObject.SetActive(true);
        Engine.Step();

        // The three clicks are queued for the same frame: the Set3 group, then the Jump category,
        // then a clip. One Step is enough for the browser to set the animator integer Set3Jump to
        // 2 and move the character to the origin.
        GUI.QueueClick("Set3");
        GUI.QueueClick("Jump");
        GUI.QueueClick("NPC_Unarmed_008_Jmp_Vrt_fall");
        Engine.Step();
        Assert.Equal(2, animator.GetInteger("Set3Jump"));
        Assert.Equal(Vector3.zero, character.transform.position);

        // Once the animator is in Idle, two frames are enough for the browser to put the character
        // back on the marker at (1, 2, 3).
        animator.Play("Idle");
        Engine.Run(2);
        Assert.Equal(marker.transform.position, character.transform.position);
        NoErrors();
    }

    // Each bonus state, when it ends, starts the count up of the next score on the result screen.
    [Theory]
    [InlineData(typeof(LevelFinishBonusScore), "timeBonusText", 20)]
    [InlineData(typeof(TimeCompletionBonusScore), "difficultyBonusText", 30)]
    [InlineData(typeof(FinalBonusScore), "finalScoreText", 50)]
    public void BonusStatesStartTheirScoreCountWhenTheyEnd(System.Type state, string textField, int score)
    {
        // With scores 10, 20, 30, 40 and 50, the expected values 20, 30 and 50 are entries 1, 2
        // and 4. Each bonus state therefore counts up a different entry.
        new GameObject("Points").AddComponent<UIPoitSystemController>().Scores = new[] { 10, 20, 30, 40, 50 };
        var results = Inactive("Results").AddComponent<ResultScreenController>();
        Text text = NewText("Score");
        // A countDuration of 0.5 seconds fits inside the later 40 frames: the timer test shows
        // that 35 frames already pass 0.5 seconds.
        Set(results, textField, text, "countDuration", 0.5f);
        results.gameObject.SetActive(true);
        // StateMachineBehaviour derives from ScriptableObject, so the state is made from its Type
        // with CreateInstance rather than with new.
        var behaviour = (StateMachineBehaviour)ScriptableObject.CreateInstance(state);
        var animator = results.gameObject.AddComponent<Animator>();

        // Entering the state must not start the count; after 10 frames the text is still empty.
        behaviour.OnStateEnter(animator, new AnimatorStateInfo(), 0);
        Engine.Run(10);
        Assert.Equal("", text.text);
        // The count starts only on exit and must reach the exact score within 40 frames.
        behaviour.OnStateExit(animator, new AnimatorStateInfo(), 0);
        Engine.Run(40);
        Assert.Equal(score.ToString(), text.text);
        NoErrors();
    }

    // The old OnGUI screen with its button images, beside the "Levels" object it hides.
    static GuiTemp Gui(GuiTemp.Level level)
    {
        var screens = new GameObject("Screens");
        Child(screens, "Levels");
        var gui = Inactive("Gui").AddComponent<GuiTemp>();
        // GuiTemp is parented under Screens next to a Levels child, so the tests can reach that
        // sibling through transform.parent.Find.
        gui.transform.SetParent(screens.transform);
        // An AudioSource is added because the screen plays ButtonClicked on a click.
        gui.gameObject.AddComponent<AudioSource>();
        gui.level = level;
        gui.imgs = new Texture[16];
        // Each slot gets its own Texture, so a queued click can pick one button by reference, such
        // as imgs[13] for Next or imgs[15] for Retry.
        for (int i = 0; i < gui.imgs.Length; i++)
        {
            gui.imgs[i] = new Texture();
        }
        gui.ButtonClicked = new AudioClip();
        gui.GameStyle = new GUIStyle();
        gui.gameObject.SetActive(true);
        return gui;
    }

    // The old OnGUI end screens: Next (image 13) after a win, Retry (image 15) after a loss.
    [Theory]
    [InlineData(GuiTemp.Level.LevelEnd, 13, "NextLevel", 1)]
    [InlineData(GuiTemp.Level.LevelFail, 15, "CurrentLevel", 0)]
    public void GuiTempEndScreenLoadsTheSavedLevelAndAwardsTheBeatenTimer(GuiTemp.Level level, int button, string key, int weaponWon)
    {
        SceneManager.LoadScene("Level2");
        var times = new GameObject("TimeManager").AddComponent<TimeManager>();
        times.m_LevelIndex = 1;
        // The target for level index 1 is 3 minutes and the tested time is 2, so the timer counts
        // as beaten. Only the win screen awards WeaponWon1, which is why the expected value is 1
        // for LevelEnd and 0 for LevelFail.
        times.m_MinutesToBeat[1] = 3;
        times.m_MinutesToTest = 2;
        // Both screens read a different key but are given the same saved value, 5. Each is
        // expected to lead to Level4.
        PlayerPrefs.SetInt(key, 5);
        GuiTemp gui = Gui(level);
        GameObject levels = gui.transform.parent.Find("Levels").gameObject;
        Engine.Step();
        Assert.Equal(3f, PlayerPrefs.GetFloat("Sensitivity"));

        // The click targets the button drawn with that exact texture. One Step hides the Levels
        // sibling and loads the saved level.
        GUI.QueueClick(gui.imgs[button]);
        Engine.Step();
        Assert.False(levels.activeSelf);
        Assert.Equal(weaponWon, PlayerPrefs.GetInt("WeaponWon1"));
        Assert.Equal("Level4", SceneManagement.Name);
        NoErrors();
    }

    [Fact]
    public void GuiTempCreditsShowTheLaunchAdOnceAndTheTopButtonGoesBackToTheMenu()
    {
        SceneManager.LoadScene("LevelSelect");
        new GameObject("TimeManager").AddComponent<TimeManager>();
        GuiTemp gui = Gui(GuiTemp.Level.Credits);
        // Three frames are run, yet the launch ad must appear exactly once in shownAds.
        Engine.Run(3);
        Assert.Single(AdCentral.shownAds, "Ad1Launch");

        // Image 0 is the top button drawn on the credits screen.
        GUI.QueueClick(gui.imgs[0]);
        Engine.Step();
        Assert.Equal("Menu", SceneManagement.Name);
        NoErrors();
    }

    [Fact]
    public void HelpHintFadesAfterTheFirstMoveThenTheHelpKeyTogglesTheControlsList()
    {
        var player = new GameObject("Player");
        // The Rigidbody is kinematic so that physics does not move the player; only the walker's
        // input does.
        player.AddComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<InputControl>();
        player.AddComponent<FPSRigidBodyWalker>();
        // The camera is tagged MainCamera so it can be found by tag, and its CameraKick is pointed
        // at the player.
        var camera = new GameObject("Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraKick>().playerObj = player;
        var hint = new GameObject("HelpText");
        GUIText text = hint.AddComponent<GUIText>();
        hint.AddComponent<HelpText>().textColor = Color.white;
        Engine.Step();
        Assert.Equal("Press F1 for controls", text.text);
        Assert.Equal(21, text.fontSize);

        // Holding Vertical at 1 counts as the first move. The hint stays fully opaque for 290
        // frames, is partly faded 30 frames later, and after 70 more has switched to the controls
        // list and turned itself off.
        Input.SetAxis("Vertical", 1f);
        Engine.Run(290);
        Assert.Equal(1f, text.material.color.a);
        Engine.Run(30);
        Assert.InRange(text.material.color.a, 0.1f, 0.9f);
        Engine.Run(70);
        Assert.StartsWith("Mouse 1 : fire weapon", text.text);
        Assert.False(text.enabled);

        // Pressing Help shows the list within two frames. The button is then released for a frame
        // before the second press, so each press toggles the list once rather than every frame it
        // is held.
        Input.SetButton("Help", true);
        Engine.Run(2);
        Assert.True(text.enabled);
        Input.SetButton("Help", false);
        Engine.Step();
        Input.SetButton("Help", true);
        Engine.Step();
        Assert.False(text.enabled);
        NoErrors();
    }

    // LevelButton reads its own level's key, as the level select does: "Level2" opens with "levelUnlocked2".
    [Theory]
    [InlineData("Level1", null, "Level1")]
    [InlineData("Level2", "levelUnlocked2", "Level2")]
    [InlineData("Level2", "levelUnlocked3", "Menu")]
    public void LevelButtonLoadsItsLevelOnlyWhenItsKeyIsUnlocked(string name, string key, string expected)
    {
        Launch(6);
        Ui();
        // A null key leaves PlayerPrefs empty; this is the Level1 case, which opens without any
        // key.
        if (key != null)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        var button = Inactive(name).AddComponent<LevelButton>();
        button.LevelStyle = new GUIStyle();
        button.gameObject.SetActive(true);
        Engine.Step();

        // OnMouseDown is sent as a message, as Unity would on a click. The two frames that follow
        // let the load or the fallback to Menu finish.
        button.gameObject.SendMessage("OnMouseDown");
        Engine.Run(2);
        Assert.Equal(expected, SceneManagement.Name);
        NoErrors();
    }

    // Lock i opens with "levelUnlocked{i+1}"; the first lock is always open.
    [Fact]
    public void LevelLocksOpenForTheUnlockedLevels()
    {
        Launch(6);
        // Only levelUnlocked2 is set. Lock 1 opens through that key, lock 0 is open in any case,
        // and lock 2 stays shut; locksChanged stays at 0.
        PlayerPrefs.SetInt("levelUnlocked2", 1);
        var control = Inactive("Locks").AddComponent<LevelLockControl>();
        control.locks = new[] { new GameObject("Lock1"), new GameObject("Lock2"), new GameObject("Lock3") };
        control.gameObject.SetActive(true);
        Engine.Step();
        Assert.False(control.locks[0].activeSelf);
        Assert.False(control.locks[1].activeSelf);
        Assert.True(control.locks[2].activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("locksChanged"));
        NoErrors();
    }

    [Fact]
    public void LevelSelectionZoomsToTheLevelTheMenuAskedFor()
    {
        SceneManager.LoadScene("LevelSelect");
        // These two keys tell the level select that the menu sent the player here and that it
        // should zoom to level 3.
        PlayerPrefs.SetInt("ComesFromMenu", 1);
        PlayerPrefs.SetInt("LevelToZoom", 3);
        var levels = new LevelSelected[6];
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i] = new GameObject("Level" + (i + 1)).AddComponent<LevelSelected>();
        }
        var manager = Inactive("LevelSelect").AddComponent<NewLevelSelectManager>();
        GameObject unlocked = Inactive("Unlocked1");
        Animator camera = new GameObject("Camera").AddComponent<Animator>();
        GameObject difficulty = new GameObject("Medium");
        difficulty.AddComponent<Image>();
        difficulty.AddComponent<Outline>();
        // Arrays the manager loops over are empty or unfilled. The one difficulty object is reused
        // for all three buttons, and each has the Image and Outline it reads.
        Set(manager, "platformsCollider", new BoxCollider[0], "levelsInScene", levels,
            "levelInfoManager", new GameObject("LevelInfo").AddComponent<LevelInfoManager>(),
            "cameraAnimator", camera, "missionInfoAnimator", new GameObject("MissionInfo").AddComponent<Animator>(),
            "sceneLight", new GameObject("Light").AddComponent<Light>(), "layerMasks", new LayerMask[7],
            "unlockedAnimations", new[] { unlocked }, "starsSprites", new Sprite[2],
            "starsLevel1", new Image[0], "starsLevel2", new Image[0], "starsLevel3", new Image[0],
            "starsLevel4", new Image[0], "starsLevel5", new Image[0], "starsLevel6", new Image[0],
            "difficultyButtons", new[] { difficulty, difficulty, difficulty }, "earnedCubes", NewText("Cubes"));
        manager.gameObject.SetActive(true);
        var selection = Inactive("Selection").AddComponent<LevelSelectionManager>();
        Set(selection, "levelSelectedList", levels);
        selection.gameObject.SetActive(true);
        // For the first three frames the camera has not zoomed yet and the unlock animation object
        // is shown. The zoom to 3 arrives within six more frames.
        Engine.Run(3);
        Assert.Equal(0, camera.GetInteger("selectedLevel"));
        Assert.True(unlocked.activeSelf);

        Engine.Run(6);
        Assert.Equal(3, camera.GetInteger("selectedLevel"));
        NoErrors();
    }

    [Fact]
    public void DifficultyStarsTurnGoldUpToTheChosenDifficulty()
    {
        var difficulty = new GameObject("DynamicDifficulty").AddComponent<DynamicDifficultyManager>();
        var stars = new Image[3];
        for (int i = 0; i < stars.Length; i++)
        {
            var star = Inactive("Star" + i);
            stars[i] = star.AddComponent<Image>();
            var handle = star.AddComponent<StarHandleScript>();
            handle.m_StarIndex = i;
            handle.m_GreyStar = new Sprite();
            handle.m_GoldStar = new Sprite();
            star.SetActive(true);
        }
        StarHandleScript last = stars[2].GetComponent<StarHandleScript>();
        // Before DifficultySelected is called, stars 0 and 1 show gold and star 2 shows grey.
        Assert.Same(stars[0].GetComponent<StarHandleScript>().m_GoldStar, stars[0].sprite);
        Assert.Same(stars[1].GetComponent<StarHandleScript>().m_GoldStar, stars[1].sprite);
        Assert.Same(last.m_GreyStar, stars[2].sprite);

        // The selection alone does not repaint star 2. Deactivating and reactivating it makes it
        // re-read the difficulty on enable, and it then turns gold.
        difficulty.DifficultySelected(2);
        stars[2].gameObject.SetActive(false);
        stars[2].gameObject.SetActive(true);
        Assert.Same(last.m_GoldStar, stars[2].sprite);
    }

    [Fact]
    public void HudTextsScaleWithTheScreenWidth()
    {
        // At a screen width of 621, the size-30 texts are expected to become 45.
        Screen.width = 621;
        var scaling = Inactive("Hud").AddComponent<TextScalingScript>();
        var texts = new Text[18];
        FieldInfo[] fields = typeof(TextScalingScript).GetFields();
        // Reflection fills every public Text field of TextScalingScript with a size-30 text. The
        // array of 18 must match the number of such fields: more fields would overflow it, and
        // fewer would leave nulls for Assert.All.
        for (int i = 0, t = 0; i < fields.Length; i++)
        {
            if (fields[i].FieldType == typeof(Text))
            {
                texts[t] = NewText(fields[i].Name);
                texts[t].fontSize = 30;
                fields[i].SetValue(scaling, texts[t++]);
            }
        }
        scaling.m_RadarDistance = new GameObject("Radar").AddComponent<NewRadarScript>();
        scaling.gameObject.SetActive(true);
        Engine.Step();
        Assert.All(texts, text => Assert.Equal(45, text.fontSize));
        // Scaling is also expected to set the radar distance to 150.
        Assert.Equal(150f, scaling.m_RadarDistance.Distance);
        NoErrors();
    }

    [Fact]
    public void SensitivityLabelShowsTheSliderAsAPercentage()
    {
        Slider slider = new GameObject("Slider").AddComponent<Slider>();
        slider.maxValue = 10f;
        // The label shows value divided by maxValue as a percentage: 7.5 out of 10 gives 75%.
        slider.value = 7.5f;
        var label = Inactive("Percentage");
        Text text = label.AddComponent<Text>();
        label.AddComponent<SensitivityPercentage>().m_Slider = slider;
        label.SetActive(true);
        Engine.Step();
        Assert.Equal("75%", text.text);

        // No Step follows, so the label must update from the slider's change callback: 3 out of 10
        // gives 30% at once.
        slider.value = 3f;
        Assert.Equal("30%", text.text);
        NoErrors();
    }

    [Fact]
    public void FaderCoversThenClearsTheScreenRunningEachActionInTurn()
    {
        var fader = Inactive("Fader").AddComponent<UIFader>();
        GraphicRaycaster raycaster = fader.gameObject.AddComponent<GraphicRaycaster>();
        Image image = fader.gameObject.AddComponent<Image>();
        Set(fader, "speed", 2f, "fadeInColor", Color.black, "fadeOutColor", Color.black, "image", image);
        fader.gameObject.SetActive(true);
        // A second UIFader is created while the first exists. After one frame it is destroyed,
        // leaving the first as the one Locator returns.
        var copy = new GameObject("Fader").AddComponent<UIFader>();
        Engine.Step();
        Assert.False(copy);
        // The raycaster stays off while the screen is clear, so the fader does not catch clicks.
        Assert.False(raycaster.enabled);
        Assert.Same(fader, Locator.Get<UIFader>());

        Color atCover = Color.clear;
        bool cleared = false;
        // The first action records the image colour when it runs and loads Level1; the second only
        // marks the fade as done.
        fader.Fade(() => { atCover = image.color; SceneManager.LoadScene("Level1"); }, () => cleared = true);
        // With speed 2, after 20 frames the image is partly covered; by 40 frames the first action
        // has run on a fully black image. The clear takes about 40 frames more before the second
        // action runs.
        Engine.Run(20);
        Assert.True(image.color.a > 0f && image.color.a < 1f);
        Engine.Run(20);
        Assert.Equal(Color.black, atCover);
        Assert.Equal("Level1", SceneManagement.Name);
        Assert.False(cleared);
        Engine.Run(40);
        Assert.True(cleared);
        Assert.Equal(Color.clear, image.color);

        // The second action may be left out; the single-action fade still reaches Level2 within 80
        // frames.
        fader.Fade(() => SceneManager.LoadScene("Level2"));
        Engine.Run(80);
        Assert.Equal("Level2", SceneManagement.Name);
        NoErrors();
    }

    [Fact]
    public void CurrencyCounterPlaysItsScaleClipOnWake()
    {
        var counter = new GameObject("CubesAmount");
        Animation animation = counter.AddComponent<Animation>();
        counter.AddComponent<CurrencyScaleAnimation>();
        // No Step is needed: the clip must already be playing right after AddComponent, which
        // points to the counter starting it in Awake.
        Assert.True(animation.IsPlaying("CubesAmount"));
    }

    [Fact]
    public void TimerIsOverOnceItsTimeOrFramesHavePassed()
    {
        var timer = new Timer();
        // A 0.5-second timer is not over after 25 frames but is over after 35, and becoming over
        // also clears its set flag.
        timer.Set(0.5f);
        Engine.Run(25);
        Assert.False(timer.Over);
        Assert.True(timer.set);
        Engine.Run(10);
        Assert.True(timer.Over);
        Assert.False(timer.set);

        // The frame timer counts frames instead: with 3, it is not over after 2 steps and is over
        // on the third.
        timer.SetFrame(3);
        Engine.Run(2);
        Assert.False(timer.FrameOver);
        Engine.Run(1);
        Assert.True(timer.FrameOver);
    }

    [Fact]
    public void TimeManagerLoadsTheTimerRewardsAndFormatsEachTarget()
    {
        // WeaponWon2 set to 1 shows up as entry 2 of m_WeaponsWon when the manager loads.
        PlayerPrefs.SetInt("WeaponWon2", 1);
        var times = new GameObject("TimeManager").AddComponent<TimeManager>();
        times.SetMinutes(4, 3);
        // Minutes 3 and seconds 5 for level 4 format as 3:05, with the seconds padded to two
        // digits.
        times.SetSeconds(4, 5);
        times.SetEnemies(4, 12);
        Assert.Same(times, TimeManager.Instance);
        Assert.Equal(new[] { 0, 0, 1, 0, 0, 0 }, times.m_WeaponsWon);
        Assert.Equal("3:05", TimeManager.FormatTimeRequire(4));
        Assert.Equal(12, TimeManager.Enemies(4));
    }

    // The target is 2:30; only a strictly lower time beats it, and never in the tutorial.
    [Theory]
    [InlineData("Level3", 2, 29, true)]
    [InlineData("Level3", 2, 30, false)]
    [InlineData("Level3", 1, 59, true)]
    [InlineData("Level3", 3, 0, false)]
    [InlineData("Tutorial", 1, 0, false)]
    public void CompletedInTimeNeedsATimeBelowTheTarget(string scene, int minutes, int seconds, bool beaten)
    {
        SceneManager.LoadScene(scene);
        var times = new GameObject("TimeManager").AddComponent<TimeManager>();
        times.m_LevelIndex = 2;
        times.m_MinutesToBeat[2] = 2;
        times.m_SecondsToBeat[2] = 30;
        // The minutes are compared first and the seconds only break a tie. So 1:59 beats 2:30 even
        // though 59 is more than 30, while 2:30 itself does not count.
        times.m_MinutesToTest = minutes;
        times.m_SecondsToTest = seconds;
        Assert.Equal(beaten, times.CompletedInTime());
    }
}

/*
 * Drives the A/B-test recorders, horde mode, level analytics, Unity Analytics, leaderboards, ads,
 * balance and log-sending features through the scripted engine and checks what each records. The
 * helpers at the top open scenes and read recorded DeltaDNA and Unity Analytics events.
 * `HordeScene` and `LeaderboardScreen` build whole screens, returning holder objects so that tests
 * can reach the parts they assert on. Frame counts stand for time: the tests treat 60 frames as
 * one second, for example in the horde recorder and level analytics timestamps. The web-posting
 * tests run against a local server and wait with `RunUntil` until the reply or the request count
 * arrives.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Cascade;
using DeltaDNA;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;
using static TestScene;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class ServicesJobsTests
{
    /// <summary>
    /// The engine is reset before each test, so events, scores, scenes and logs start empty.
    /// </summary>
    public ServicesJobsTests()
    {
        Engine.Reset();
    }

    // Starts the game (scene list, BVC) and opens the named scene.
    static void Scene(string name)
    {
        Engine.Start();
        SceneManager.LoadScene(name);
        // The log is cleared after the scene loads, so messages from start-up do not count in
        // tests that search the log.
        Debug.messages.Clear();
    }

    static Text NewText(string name, GameObject parent = null)
    {
        // With a parent, the text goes on a child of it, so the horde panel and leaderboard rows
        // can find their texts by name.
        return (parent ? Child(parent, name) : new GameObject(name)).AddComponent<Text>();
    }

    static List<string> EventNames()
    {
        // Names are kept in the order they were recorded, so tests can compare exact sequences.
        return DDNA.Instance.events.Select(e => e.Name).ToList();
    }

    static GameEvent Event(string name)
    {
        return DDNA.Instance.events.Single(e => e.Name == name);
    }

    static Dictionary<string, object> Custom(string name)
    {
        // `Single` makes the test fail if the event was logged more than once.
        return Analytics.customEvents.Single(e => e.Key == name).Value;
    }

    // ---- DeltaDNA A/B-test recorders ----

    [Fact]
    public void HordeRecorderTimesWavesFromTheHordeSceneLoadAndFreezesElsewhere()
    {
        Scene("Menu");
        DDNA.Instance.StartSDK("", "", "");
        var recorder = new GameObject("HordeRecorder").AddComponent<ABTest_HordeModeEventRecorder>();
        // These 30 frames in the menu must not count, because wave times are measured from the
        // horde scene load.
        Engine.Run(30);

        SceneManager.LoadScene("Level1_Horde_Woods");
        Engine.Run(60);
        recorder.EnterWave(2);
        SceneManager.LoadScene("Level2");
        Engine.Run(60);
        // Wave 3 is entered after leaving the horde scene for Level2, so its timestamp should not
        // have advanced.
        recorder.EnterWave(3);

        GameEvent[] waves = DDNA.Instance.events.Where(e => e.Name == "gameplay_hordeWave").ToArray();
        Assert.Equal(2, waves[0].parameters["gameplay_waveNumber"]);
        // 60 frames after the horde scene loaded, the timestamp string parses to 1 second.
        Assert.Equal(1f, float.Parse((string)waves[0].parameters["missions_levelFinishedTimestamp"]), 3);
        // The second wave repeats the first's timestamp, because the clock freezes outside the
        // horde scene.
        Assert.Equal(waves[0].parameters["missions_levelFinishedTimestamp"], waves[1].parameters["missions_levelFinishedTimestamp"]);
    }

    /// <summary>
    /// Only Level1var1 reports both start and finish, Level2 only its start, and Level3 nothing at
    /// all.
    /// </summary>
    [Theory]
    [InlineData("Level1var1", new[] { "missions_level1Started", "missions_level1Finished" })]
    [InlineData("Level2", new[] { "missions_level2Started" })]
    [InlineData("Level3", new string[0])]
    public void Level1MeasurementsReportTheStartAndFinishOfTheTestedLevels(string scene, string[] expected)
    {
        Scene(scene);
        DDNA.Instance.StartSDK("", "", "");
        var measurements = new GameObject("Level1Measurements").AddComponent<ABTest_Level1Measurements>();
        Engine.Step();

        measurements.Level1Finished();

        Assert.Equal(expected, EventNames());
    }

    [Fact]
    public void Level1AdsCountIsRecordedOnlyOnceDeltaDnaHasStarted()
    {
        var measurements = new GameObject("Level1Measurements").AddComponent<ABTest_Level1Measurements>();
        Engine.Step();
        // Called before the SDK starts, the counter event is dropped.
        measurements.Level1AdsCount("ammo");
        Assert.Empty(DDNA.Instance.events);

        DDNA.Instance.StartSDK("", "", "");
        measurements.Level1AdsCount("ammo");

        Assert.Equal("ammo", Event("ads_level1AdsCounter").parameters["ads_adSubSection"]);
    }

    [Fact]
    public void LevelTimerReportsTheMissionWithItsTimeAndAdCount()
    {
        Scene("Level1var1");
        DDNA.Instance.StartSDK("", "", "");
        var timer = new GameObject("LevelTimer").AddComponent<ABTest_LevelTimer>();
        var ads = new GameObject("AdCounter").AddComponent<ABTest_AdCounter>();
        Engine.Step();
        Assert.Equal("Level1", Event("missionStarted").parameters["missionName"]);

        ads.IncreaseAdCounter();
        ads.IncreaseAdCounter();
        // 65 × 60 + 10 frames is just over 65 seconds, which the timestamp shows as minutes and
        // seconds, "1:5", without padding the seconds.
        Engine.Run(65 * 60 + 10);
        timer.LevelFinished();

        GameEvent completed = Event("missionCompleted");
        Assert.Equal("Level1", completed.parameters["missionName"]);
        Assert.Equal("1:5", completed.parameters["missions_levelFinishedTimestamp"]);
        // The two `IncreaseAdCounter` calls above become the mission's ad count of 2.
        Assert.Equal(2, completed.parameters["ads_numberOfAds"]);
    }

    // ---- Horde mode ----

    sealed class Horde
    {
        /// <summary>
        /// `Horde` only holds references, so tests can reach the manager, HUD texts, spawn point
        /// and result panel that `HordeScene` built.
        /// </summary>
        public ABTest_HordeModeManager manager;
        public GameObject enemies, panel, radar, healthPack;
        public Transform spawnPoint;
        public Text counter, waveNumber, endWave;
        public LevelAnalytics analytics;
        public GameObject resultPanel;
    }

    // In the horde scene: its wave panel (found by name), the enemy manager, one spawn point, the
    // level's analytics, HUD, score and result screen. The first wave spawns one `wave1`, the
    // others one `enemy` each.
    static Horde HordeScene(GameObject wave1, GameObject enemy)
    {
        // A fixed seed makes spawn timing and choices repeat from run to run.
        Random.InitState(7);
        DDNA.Instance.StartSDK("", "", "");
        new GameObject("HordeRecorder").AddComponent<ABTest_HordeModeEventRecorder>();
        var h = new Horde();
        h.panel = Inactive("horde_wave_panel");
        h.panel.AddComponent<Animator>();
        h.counter = NewText("enemy_counter_text", h.panel);
        h.waveNumber = NewText("wave_number_text", h.panel);
        h.endWave = NewText("end_wave_text", h.panel);
        NewText("wave_timer_text", h.panel);
        h.radar = new GameObject("radar_panel");
        h.enemies = new GameObject("Enemies");
        h.enemies.AddComponent<EnemyManager>();
        h.spawnPoint = new GameObject("SpawnPoint").transform;
        h.spawnPoint.position = new Vector3(10, 0, 5);
        h.healthPack = new GameObject("HealthPack");
        h.analytics = new GameObject("LevelAnalytics").AddComponent<LevelAnalytics>();
        // This name prefixes the analytics event, which the ten-wave test reads as
        // "Level1_Horde_Played".
        Set(h.analytics, "levelName", "Level1_Horde");
        new GameObject("Analytics").AddComponent<AnalyticsManager>();
        new GameObject("HUD").AddComponent<UIInformationManager>().m_LevelText = NewText("LevelText");
        // The level text is set to "1", which the level-completed analytics read as the level
        // number.
        UIInformationManager.Instance.m_LevelText.text = "1";
        new GameObject("Points").AddComponent<PointSystemManager>();
        new GameObject("Scores").AddComponent<UIPoitSystemController>();
        h.resultPanel = Inactive("ResultPanel");
        Set(new GameObject("ResultScreen").AddComponent<ResultScreenController>(), "resultPanel", h.resultPanel);

        h.manager = Inactive("HordeManager").AddComponent<ABTest_HordeModeManager>();
        // Every wave spawns one enemy at a rate of 1, with 1 second between waves, and objects
        // spawn every 2 seconds at the same point.
        Set(h.manager, "enemyManagerObject", h.enemies, "spawnPoints", new[] { h.spawnPoint },
            "wavesSpawnRate", Many(10, i => 1f), "wavesNumberOfTotalEnemies", Many(10, i => 1),
            "timeToWaitBetweenWaves", 1f, "objectsSpawnPoints", new[] { h.spawnPoint }, "objectSpawnRate", 2f,
            "healthPack", h.healthPack, "weaponsList", new[] { h.healthPack }, "wave1Enemies", new[] { wave1 });
        // Waves 2 to 10 share the same enemy prefab; only wave 1 can differ.
        for (int i = 2; i <= 10; i++)
        {
            Set(h.manager, "wave" + i + "Enemies", new[] { enemy });
        }
        // The manager is activated last, so its start-up sees every field set above.
        h.manager.gameObject.SetActive(true);
        return h;
    }

    // An enemy prefab, kept far from the arena.
    static GameObject Soldier()
    {
        var go = Inactive("Soldier");
        go.transform.position = new Vector3(0, -100, 0);
        go.AddComponent<NavMeshAgent>();
        // A max health of 50 gives the spawned enemy valid stats when it spawns.
        go.AddComponent<Stats>().maxHealth = 50;
        go.AddComponent<Enemy>();
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void HordeWaveSpawnsAtASpawnPointAndTheNextWaveStartsWhenItIsCleared()
    {
        Scene("Level1_Horde_Woods");
        GameObject soldier = Soldier();
        Horde h = HordeScene(soldier, soldier);
        // One second in, the wave panel has replaced the radar, before any enemy has spawned.
        Engine.Run(60);
        Assert.True(h.panel.activeSelf);
        Assert.False(h.radar.activeSelf);

        Engine.Run(350);
        // Exactly one enemy exists because every wave's total is 1.
        Enemy spawned = Assert.Single(h.enemies.GetComponentsInChildren<Enemy>());
        Assert.Equal(h.spawnPoint.position, spawned.transform.position);
        // Horde enemies get a follow distance of 1000, so they chase the player from anywhere in
        // the arena.
        Assert.Equal(1000f, spawned.distance.follow);
        Assert.Equal("1", h.counter.text);
        Assert.Equal("1", h.waveNumber.text);
        Assert.True(h.manager.isSpecialShot);
        Assert.Equal(1, Event("gameplay_hordeWave").parameters["gameplay_waveNumber"]);

        // Destroying the only enemy clears wave 1 and starts the wait before wave 2.
        Object.Destroy(spawned.gameObject);
        Engine.Run(480);
        Assert.Equal("End of wave 1", h.endWave.text);
        Assert.Equal("2", h.waveNumber.text);
        // The level analytics wave count already stands at 2 once wave 2 begins.
        Assert.Equal(2, h.analytics.waves);

        h.manager.gameObject.SetActive(false);
        // Disabling the manager restores the radar and hides the wave panel.
        Assert.False(h.panel.activeSelf);
        Assert.True(h.radar.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TenClearedHordeWavesEndTheLevelWithAnalyticsAndTheResultScreen()
    {
        Scene("Level1_Horde_Woods");
        GameObject helicopter = new GameObject("Helicopter");
        Horde h = HordeScene(helicopter, Soldier());

        // The player downs each enemy as it arrives (a helicopter takes itself off the count).
        for (int frame = 0; frame < 7800 && !h.resultPanel.activeSelf; frame++)
        {
            foreach (Enemy enemy in h.enemies.GetComponentsInChildren<Enemy>())
            {
                Object.Destroy(enemy.gameObject);
            }
            // The helicopter does not take itself off the counter, so the test lowers
            // `otherEnemyCounter` once its height has been checked.
            if (h.manager.otherEnemyCounter > 0)
            {
                // The clone's height stays between 0 and 7 while it is counted.
                Assert.InRange(GameObject.Find("Helicopter(Clone)").transform.position.y, 0f, 7f);
                h.manager.otherEnemyCounter--;
            }
            Engine.Step();
        }

        Assert.True(h.resultPanel.activeSelf);
        // Wave numbers are boxed ints, so the expected range is cast to objects to compare element
        // by element, in order 1 to 10.
        Assert.Equal(Enumerable.Range(1, 10).Cast<object>(),
            DDNA.Instance.events.Where(e => e.Name == "gameplay_hordeWave").Select(e => e.parameters["gameplay_waveNumber"]));
        Assert.Contains("gameplay_hordeModeFinished", EventNames());
        Assert.True(Custom("Level1Completed").ContainsKey("TimeToFinishLevel"));
        Assert.Equal(10, Custom("Level1_Horde_Played")["numberOfWavesPlayed"]);
        // At least one health pack has spawned during the waves, given the 2-second object rate.
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "HealthPack(Clone)");
        NoErrors();
    }

    [Fact]
    public void HordeInAVehicleSceneSwapsTheFootControlsForStrafeArrowsUntilDisabled()
    {
        Scene("Level1SniperVehicleDefence");
        var hud = new GameObject("HUD").AddComponent<UIGamePlay>();
        GameObject[] buttons = Many(9, i => new GameObject("Button" + i));
        // Buttons 6 to 8 start hidden, so the assertions show which ones horde mode turns on.
        Array.ForEach(buttons.Skip(6).ToArray(), b => b.SetActive(false));
        Set(hud, "runButton", buttons[0], "staminaButton", buttons[1], "jumputton", buttons[2], "weaponswap1", buttons[3],
            "weaponswap2", buttons[4], "zoomButton1", buttons[5], "zoomButton2", buttons[6], "strafearrows", buttons[7],
            "crosshairsAim", buttons[8]);
        Horde h = HordeScene(Soldier(), Soldier());
        Engine.Step();
        // In the vehicle scene, all foot controls are hidden while the strafe arrows and
        // crosshairs are shown.
        Assert.Equal(new[] { false, false, false, false, false, false, false, true, true }, buttons.Select(b => b.activeSelf));

        h.manager.gameObject.SetActive(false);
        // Disabling the manager brings back the first six controls, hides the strafe arrows and
        // leaves the second zoom button hidden.
        Assert.Equal(new[] { true, true, true, true, true, true, false, false, true }, buttons.Select(b => b.activeSelf));
        NoErrors();
    }

    [Fact]
    public void LevelAnalyticsCountsTheLevelTimeUntilFinishedAndSendsIt()
    {
        var analytics = Inactive("LevelAnalytics").AddComponent<LevelAnalytics>();
        Set(analytics, "levelName", "Level3");
        analytics.gameObject.SetActive(true);
        analytics.ammoAds = 2;
        // The first 60 frames count as 1 second of level time.
        Engine.Run(60);

        analytics.isLevelfinished = true;
        // These 60 frames come after the level finished and must not add to the time.
        Engine.Run(60);
        analytics.SendAnalytics();

        Dictionary<string, object> played = Custom("Level3_Played");
        Assert.Equal(1f, (float)played["LevelTime"], 3);
        Assert.Equal(2, played["AmmoWatch"]);
        // The finished flag is sent as the text "True", not as a bool.
        Assert.Equal("True", played["isLevelFinished"]);
    }

    // ---- Unity Analytics ----

    [Fact]
    public void UnityAnalyticsLogsTheMenuTheFirstLevelSelectAndEachLevelStart()
    {
        Scene("Menu");
        var go = new GameObject("Analytics");
        // The object must survive scene loads, or it would miss every load after the menu.
        Object.DontDestroyOnLoad(go);
        go.AddComponent<UnityAnalyticsIntegration>();
        Engine.Step();

        foreach (string scene in new[] { "LevelSelect", "Level3", "Menu", "LevelSelect" })
        {
            SceneManager.LoadScene(scene);
        }

        // The second Menu and second LevelSelect loads log nothing, so the menu and level select
        // are logged only once.
        Assert.Equal(new[] { "MainMenu", "LevelSelect", "Level3Started" }, Analytics.customEvents.Select(e => e.Key));
    }

    // ---- Leaderboards ----

    sealed class Board
    {
        /// <summary>
        /// `Board` holds the 100 rank, name and score texts that the manager fills, plus the grid
        /// rows for checking visibility.
        /// </summary>
        public AllLeaderboardsManager manager;
        public Text[] ranks, names, scores;
        public Transform grid;
        public Toggle[] levels;
        public Text info;
        public UIButton upgrades;
    }

    // The six-level leaderboard screen with its 100 rows; each row has rank (child 0/0), name,
    // score and the local-player overlay (child 3) laid out the same way.
    static void Cells(GameObject row)
    {
        NewText("Value", Child(row, "Rank"));
        NewText("Name", row);
        NewText("Score", row);
    }

    static Board LeaderboardScreen()
    {
        var b = new Board();
        b.grid = new GameObject("Grid").transform;
        for (int i = 0; i < 100; i++)
        {
            GameObject row = Child(b.grid.gameObject, "Row" + i);
            Cells(row);
            // The overlay is added after the three cells, which makes it child 3 of the row.
            Cells(Child(row, "Local"));
        }
        b.info = NewText("Info");
        b.upgrades = new GameObject("Upgrades").AddComponent<UIButton>();
        b.levels = Many(6, i => new GameObject("Lvl" + (i + 1)).AddComponent<Toggle>());
        b.manager = Inactive("AllLeaderboards").AddComponent<AllLeaderboardsManager>();
        b.ranks = new Text[100];
        b.names = new Text[100];
        b.scores = new Text[100];
        // The rank, name and score arrays start empty and are filled by the manager, so tests read
        // them from `Board` afterwards.
        Set(b.manager, "cubesLabel", NewText("Cubes"), "messageLog", NewText("Log"), "weaponUpgradesButton", b.upgrades,
            "plusCubesButtons", new GameObject("PlusCubes").AddComponent<UIButton>(), "leaderboardRanks", b.ranks,
            "leaderboardNames", b.names, "leaderboardScores", b.scores, "grid", b.grid, "info", b.info,
            "buttonSelected", b.levels.Select(t => t.gameObject).ToArray(),
            "buttonModeSelected", Many(3, i => new GameObject("Mode" + i)));
        return b;
    }

    static void Scores(string board, params long[] values)
    {
        PlayGamesPlatform.Activate();
        // Signing in first lets the local player's score be matched to the signed-in user.
        Social.localUser.Authenticate(null);
        PlayGamesPlatform.Instance.users["rival"] = "Rival";
        // values[0] goes to the rival and values[1] to the local player, so the first value should
        // be the higher score.
        PlayGamesPlatform.Instance.scores.Add(new Score(board, "rival", values[0], DateTime.Now));
        PlayGamesPlatform.Instance.scores.Add(new Score(board, "local", values[1], DateTime.Now));
    }

    [Fact]
    public void AllLeaderboardsShowsTheLevelBoardAndMarksThePlayersRow()
    {
        Scores("LEADERBOARD_LEVEL1_ID", 900, 500);
        Board b = LeaderboardScreen();

        b.manager.OpenAllLeaderboard();
        Engine.Run(70);

        // The third rank is empty because only two scores exist.
        Assert.Equal(new[] { "1°", "2°", "" }, b.ranks.Take(3).Select(t => t.text));
        Assert.Equal(new[] { "Rival", "Local User" }, b.names.Take(2).Select(t => t.text));
        Assert.Equal(new[] { "900", "500" }, b.scores.Take(2).Select(t => t.text));
        // Rows without a score are hidden.
        Assert.False(b.grid.GetChild(2).gameObject.activeSelf);
        // The player's row is the second, and its child 3 overlay is shown with the player's rank
        // and score.
        Transform local = b.grid.GetChild(1).GetChild(3);
        Assert.True(local.gameObject.activeSelf);
        Assert.Equal("2°", local.GetChild(0).GetChild(0).GetComponent<Text>().text);
        Assert.Equal("500", local.GetChild(2).GetComponent<Text>().text);
        NoErrors();
    }

    [Fact]
    public void AllLeaderboardsNamesEachScoreByItsPlayerWhenAProfileIsMissing()
    {
        Scores("LEADERBOARD_LEVEL1_ID", 900, 500);
        // "gone" has no entry in `users`, so its 700 score has no profile name.
        PlayGamesPlatform.Instance.scores.Add(new Score("LEADERBOARD_LEVEL1_ID", "gone", 700, DateTime.Now));
        Board b = LeaderboardScreen();

        b.manager.OpenAllLeaderboard();
        Engine.Run(70);

        // The unnamed score keeps its place with an empty name, and the local player moves to the
        // third row.
        Assert.Equal(new[] { "Rival", "", "Local User" }, b.names.Take(3).Select(t => t.text));
        Assert.True(b.grid.GetChild(2).GetChild(3).gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void AllLeaderboardsLevelButtonSwitchesBoardsAndTheBackButtonClosesIt()
    {
        Scores("LEADERBOARD_LEVEL3_ID", 300, 200);
        Board b = LeaderboardScreen();
        b.manager.OpenAllLeaderboard();
        Engine.Run(70);
        // The screen opens on level 1, which has no scores here, so the first name reads "No
        // data".
        Assert.Equal("No data", b.names[0].text);

        // The level is read from the clicked object's name, so "Lvl3Btn" selects level 3.
        b.manager.OnClick(new GameObject("Lvl3Btn"));
        Engine.Run(70);

        Assert.Equal("LEADERBOARD_LEVEL3_ID", b.manager.leaderboardID);
        Assert.Equal("Level 3", b.info.text);
        // Only the third level toggle is on after switching.
        Assert.Equal(new[] { false, false, true, false, false, false }, b.levels.Select(t => t.isOn));
        Assert.Equal("300", b.scores[0].text);

        // The back button closes the leaderboard screen.
        BackButton.Press();
        Assert.False(b.manager.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void AllLeaderboardsUpgradesButtonOpensTheWeaponUpgradeScene()
    {
        Scene("Menu");
        GameObject ui = Ui().gameObject;
        Board b = LeaderboardScreen();
        b.manager.OpenAllLeaderboard();
        Engine.Step();

        b.upgrades.OnPointerDown(null);
        b.upgrades.OnPointerUp(null);
        Engine.Step();

        Assert.Equal("WeaponUpgrade", SceneManagement.Name);
        // Opening the upgrade scene also hides the UI object.
        Assert.False(ui.activeSelf);
    }

    [Fact]
    public void LeaderboardUserDataFillsTheLevelSelectRanksAndRefreshesThem()
    {
        Scores("LEADERBOARD_LEVEL2_ID", 900, 700);
        var levelSelect = new GameObject("LevelSelect").AddComponent<NewLevelSelectManager>();
        levelSelect.enabled = false; // its own start is the level select's business
        var data = Inactive("LeaderboardData").AddComponent<LeaderboardUserDataManager>();
        // A refresh every second lets the 65 frames below pass one refresh.
        Set(data, "timeToRefresh", 1f);
        Text[] scores = Many(6, i => NewText("Score" + i));
        Text[] ranks = Many(6, i => NewText("Rank" + i));
        Image[] trophies = Many(6, i => new GameObject("Trophy" + i).AddComponent<Image>());
        GameObject[] medals = Many(6, i => new GameObject("Medal" + i));
        var silver = new Sprite();
        Set(levelSelect, "leaderboardData", data, "UIScores", scores, "UIRanks", ranks, "rankTrophyImgs", trophies,
            "standardMedal", medals, "silverTrophy", silver);

        data.gameObject.SetActive(true);

        // Level 1 has no score and shows rank "0", while level 2 shows the player's rank, 2.
        Assert.Equal(new[] { "0", "2" }, ranks.Take(2).Select(t => t.text));
        Assert.Equal("700", scores[1].text);
        // Rank 2 gets the silver trophy, and that level's standard medal is hidden.
        Assert.Same(silver, trophies[1].sprite);
        Assert.False(medals[1].activeSelf);
        scores[1].text = "";
        // Clearing the text and waiting past a refresh shows the values are written again.
        Engine.Run(65);
        Assert.Equal("700", scores[1].text);
    }

    // ---- Ads ----

    [Fact]
    public void AppLovinRewardedVideoPausesTheGameAndPreloadsTheNextWhenClosed()
    {
        var callback = new GameObject("appLovinCallback");
        callback.AddComponent<AppLovinCallBackMethods>();
        // A time scale of 0.5 is set first, to prove the old scale is restored rather than reset
        // to 1.
        Time.timeScale = 0.5f;

        callback.SendMessage("onAppLovinEventReceived", "DISPLAYEDREWARDED");
        Assert.Equal(0f, Time.timeScale);
        // Once shown, the rewarded video is used up and no longer ready.
        Assert.False(AppLovin.IsIncentInterstitialReady());

        callback.SendMessage("onAppLovinEventReceived", "HIDDENREWARDED");
        Assert.Equal(0.5f, Time.timeScale);
        // On close, the old scale returns and the next rewarded video is loaded.
        Assert.True(AppLovin.IsIncentInterstitialReady());
    }

    [Fact]
    public void CascadeForceModeLoadsSlotsForOneSourceAndRemovesItself()
    {
        var oldAds = new GameObject("Monetization").AddComponent<LoadMonetizationSettings>();
        var force = new GameObject("CascadeForceMode").AddComponent<CascadeForceMode>();

        force.SetAdSource("AppLovin");
        Engine.Step();

        // Forcing a source disables the old monetization settings object.
        Assert.False(oldAds.gameObject.activeSelf);
        // `==` is used because a destroyed Unity object compares equal to null, which shows the
        // component removed itself.
        Assert.True(force == null);
        JsonElement slots = JsonDocument.Parse(AdCentral.adSlotsJson).RootElement;
        // The slots are written in this order, and each one names the forced source as its stack
        // order.
        Assert.Equal(new[] { "Cascade1", "Cascade2", "StackPos1", "StackPos2" }, slots.EnumerateObject().Select(p => p.Name));
        Assert.All(slots.EnumerateObject(), p => Assert.Equal("AppLovin", p.Value.GetProperty("Stack Order").GetString()));
    }

    [Fact]
    public void CascadeTesterOpensTheConsoleWideAndPlaysAds()
    {
        var tester = Inactive("CascadeTester").AddComponent<CascadeTesterManager>();
        var console = new GameObject("Console").AddComponent<RectTransform>();
        console.offsetMin = new Vector2(20, 5);
        var leftRect = new GameObject("LeftRect").AddComponent<RectTransform>();
        leftRect.anchorMax = new Vector2(0.3f, 1);
        var left = new GameObject("LeftColumn");
        Set(tester, "debuggingRect", console, "leftColumnRect", leftRect, "leftColumn", left);
        tester.gameObject.SetActive(true);
        Engine.Step();
        Assert.False(left.activeSelf);
        // On start, the console takes the wide layout, with its left anchor at 0.1 and its left
        // offset zeroed while the bottom offset of 5 is kept.
        Assert.Equal(new Vector2(0.1f, 0), console.anchorMin);
        Assert.Equal(new Vector2(0, 5), console.offsetMin);

        tester.ToggleLeftColumn();
        tester.PlayAd("Ad2FreeGame");

        Assert.True(left.activeSelf);
        // Showing the left column moves the console's left anchor to the column's right edge, 0.3.
        Assert.Equal(0.3f, console.anchorMin.x);
        Assert.Equal(new[] { "Ad2FreeGame" }, AdCentral.shownAds);
    }

    // ---- Balance, settings, logs ----

    [Fact]
    public void LevelBalanceScalesTheSceneByTheBalancePercentages()
    {
        // Balance settings are percentages: ammo 30 raised 50% gives 45, health 100 raised 10%
        // gives 110, and a pickup of 25 raised 100% gives 50.
        new GameObject("BalanceCentral").AddComponent<BalanceCentral>().UseNewSettings("{\"NewSettings\":[50,20,10,100,25,0]}");
        // The ammo pickup, enemy and player wait for a player to start; only their values count here.
        var ammo = Inactive("Ammo").AddComponent<AmmoPickupC17>();
        ammo.ammoToAdd = 30;
        var weapon = new GameObject("Gun").AddComponent<EnemyWeapon>();
        weapon.damage = 7;
        var stats = Inactive("Enemy").AddComponent<Stats>();
        stats.maxHealth = 100;
        var health = new GameObject("Health").AddComponent<HealthPickup>();
        health.healthToAdd = 25;
        var walker = Inactive("FPS Player").AddComponent<FPSRigidBodyWalker>();
        var balance = Inactive("LevelBalance").AddComponent<LevelBalanceManager>();
        Set(balance, "ammoPickupsC17", new[] { ammo }, "enemiesWeapon", new[] { weapon }, "enemiesStats", new[] { stats },
            "healthPickups", new[] { health }, "ridigBodyWalker", walker);
        balance.gameObject.SetActive(true);

        Engine.Step();

        Assert.Equal(45, ammo.ammoToAdd);
        // Damage 7 raised by 20% is 8.4, which the test expects as 8.
        Assert.Equal(8f, weapon.damage);
        Assert.Equal(110f, stats.MaxHealth);
        Assert.Equal(50f, health.healthToAdd);
        Assert.Equal(new[] { 5f, 10f }, new[] { walker.walkSpeed, walker.sprintSpeed });
        NoErrors();
    }

    [Fact]
    public void LowRatingMailsTheStudioWithTheBuildsBvc()
    {
        Engine.Start();
        Ui();
        var rate = Inactive("RateUs").AddComponent<RateUsManager>();
        Set(rate, "panelA", new GameObject("PanelA"), "panleB", new GameObject("PanelB"), "message", NewText("Message"),
            "m_Face", new GameObject("Face").AddComponent<Image>(), "m_GreyStar", new Sprite(), "m_GoldStar", new Sprite(),
            "m_Faces", Many(3, i => new Sprite()), "m_Stars", Many(5, i => new GameObject("Star" + i).AddComponent<Image>().gameObject),
            "messageText", new[] { "bad", "meh", "good", "great" });
        rate.gameObject.SetActive(true);

        // One star counts as a low rating, which sends feedback by mail rather than to a store.
        rate.SetStars(1);
        rate.ConfirmEmail();

        // Exactly one URL is opened.
        string mail = Assert.Single(Application.openedURLs);
        Assert.StartsWith("mailto:feedback@games.example?subject=Customer%20Feedback&body=", mail);
        // The body ends with the build's BVC text, read from the same resources file.
        Assert.EndsWith("BVC%20" + File.ReadAllText(Path.Combine(Resources.root, "BVCText.txt")), mail);
    }

    [Fact]
    public void SendLogPostsTheLogAndLogsTheReply()
    {
        using (var server = new LocalServer("saved"))
        {
            var sender = Inactive("SendLog").AddComponent<SendLog>();
            sender.postDataURL = server.url + "WriteLog.php";
            sender.log = "bot stuck";
            sender.gameObject.SetActive(true);

            // The post is sent while the engine runs, so the test steps until the server's reply
            // appears in the log.
            RunUntil(() => Debug.messages.Contains("Log: saved"));

            string request = Assert.Single(server.requests);
            Assert.StartsWith("/WriteLog.php?var=", request);
            // The log text is sent at the end of the query after " action=".
            Assert.EndsWith(" action=bot stuck", request);
        }
    }

    [Fact]
    public void SendToGoogleFillsTheFormAtMostOnceEveryTwoSeconds()
    {
        using (var server = new LocalServer(""))
        {
            var google = Inactive("SendToGoogle").AddComponent<SendToGoogle>();
            // The form address is pointed at the local server so the test can read the requests.
            Set(google, "BASE_URL", server.url + "formResponse");
            google.gameObject.SetActive(true);
            Engine.Step();

            google.SetData("Level2", "95", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15", "16", "17", "map", "0.5");
            Input.SetKeyDown(KeyCode.U);
            // 125 frames is just over two seconds, so a second press should be allowed to send.
            Engine.Run(125);
            Input.SetKeyDown(KeyCode.U);
            Engine.Step();

            // Both presses log a send; the requests then arrive asynchronously, so the test waits
            // for the server to count two.
            Assert.Equal(2, Debug.messages.Count(m => m.Contains("Data sent to google")));
            RunUntil(() => server.Count == 2);
            // The level and score passed first to `SetData` are sent in both requests.
            Assert.All(server.requests, r => Assert.Contains("&entry.1891192937=Level2&entry.273792491=95&", r));
            Assert.Contains("&entry.728566669=" + ReadLoadBVC.BVC + "&", server.requests[0]);
            Assert.EndsWith("&entry.1043418432=map&entry.1856912743=0.5", server.requests[0]);
        }
    }
}

using UnityEngine;

/// <summary>
/// Scores the level into UIPoitSystemController.Scores and ends it: the level is complete once
/// every enemy of the EnemyManager is dead. A horde level is then ended by its wave manager, any
/// other level here. After levelEndTriggered no more points are given. The level-end scoring also
/// saves the progress that the menus and level select read.
/// </summary>
public class PointSystemManager : MonoBehaviour
{
    private const int lastLevel = 6;

    public bool levelEndTriggered;
    public bool levelcomplete;

    [SerializeField]
    private int pointsPerBlock = 10;
    [SerializeField]
    private int pointsPerSecondLeft = 10;
    [SerializeField]
    private int pointsPerDifficulty = 500;
    [SerializeField]
    private int pointsPerKill = 100;
    [SerializeField]
    private PlayerWeaponSettings playerWeaponSettings;

    private int blocks;
    private int kills;

    void Awake()
    {
        Locator.Add(this, true);
    }

    void Update()
    {
        if (levelEndTriggered)
        {
            return;
        }
        EnemyManager enemyManager = Locator.Get<EnemyManager>();
        if (!enemyManager || enemyManager.Enemies.Length == 0)
        {
            return;
        }
        levelcomplete = Killed(enemyManager) == enemyManager.Enemies.Length;
        if (levelcomplete && !FindObjectOfType<ABTest_HordeModeManager>())
        {
            levelEndTriggered = true;
            SetTimeBonusPoints();
            Locator.Get<ResultScreenController>().Open();
        }
    }

    /// <summary>
    /// One collected cube.
    /// </summary>
    public void SetEnemyBlockPoints()
    {
        if (levelEndTriggered)
        {
            return;
        }
        blocks++;
        int[] scores = Locator.Get<UIPoitSystemController>().Scores;
        scores[0] = blocks * pointsPerBlock;
        SetTotal(scores);
    }

    /// <summary>
    /// One enemy died, as it happens: it counts once for the level end's kill score and for the
    /// kill streak.
    /// </summary>
    public static void EnemyKilled()
    {
        PointSystemManager points = Locator.Get<PointSystemManager>();
        if (points)
        {
            points.kills++;
        }
        killstreak streak = Locator.Get<killstreak>();
        if (streak)
        {
            streak.enemiesKilled++;
        }
    }

    /// <summary>
    /// The level-end bonuses: points per second left of the level's target time (TimeManager, which
    /// also gets the time taken), per difficulty step above easy and per enemy killed. Beating the
    /// time wins the level's reward weapon, and the won level raises the difficulty. Then the
    /// progress is saved and the total is reported to the level's leaderboard.
    /// </summary>
    public void SetTimeBonusPoints()
    {
        int[] scores = Locator.Get<UIPoitSystemController>().Scores;
        int seconds = (int)Time.timeSinceLevelLoad;
        int levelIndex = SceneManagement.LevelIndex;
        TimeManager timeManager = TimeManager.Instance;
        if (timeManager)
        {
            timeManager.m_LevelIndex = levelIndex;
            timeManager.m_MinutesToTest = seconds / 60;
            timeManager.m_SecondsToTest = seconds % 60;
            int target = timeManager.m_MinutesToBeat[levelIndex] * 60 + timeManager.m_SecondsToBeat[levelIndex];
            scores[1] = Mathf.Max(target - seconds, 0) * pointsPerSecondLeft;
            if (timeManager.CompletedInTime())
            {
                Data.WeaponUnlocked(playerWeaponSettings.Unlockables[levelIndex], true);
            }
        }
        DynamicDifficultyManager difficulty = DynamicDifficultyManager.Instance;
        scores[2] = difficulty ? difficulty.GetDifficultyHighlight() * pointsPerDifficulty : 0;
        if (difficulty)
        {
            difficulty.IncrementDifficulty();
        }
        scores[3] = kills * pointsPerKill;
        SetTotal(scores);
        SaveProgress(scores, kills, levelIndex + 1);
    }

    /// <summary>
    /// Level n (1 to 6) counts as played and unlocks level n + 1; finishing level 6 finishes the
    /// game. Stars: one for finishing, one for a time bonus, one for a difficulty bonus; the best
    /// result stays. NextLevel is a build index (the menu after the last level); CurrentLevel is
    /// saved by the player when the level starts.
    /// </summary>
    private static void SaveProgress(int[] scores, int killed, int level)
    {
        PlayerPrefs.SetInt("levelUnlocked" + level, 1);
        if (level < lastLevel)
        {
            PlayerPrefs.SetInt("levelUnlocked" + (level + 1), 1);
            PlayerPrefs.SetInt("NextLevel", SceneManagement.Index + 1);
        }
        else
        {
            PlayerPrefs.SetInt("GameFinished", 1);
            PlayerPrefs.SetInt("NextLevel", SceneManagement.MenuIndex);
        }
        int stars = 1 + (scores[1] > 0 ? 1 : 0) + (scores[2] > 0 ? 1 : 0);
        string starsKey = "levelStars" + level;
        PlayerPrefs.SetInt(starsKey, Mathf.Max(stars, PlayerPrefs.GetInt(starsKey)));
        PlayerPrefs.SetInt("Killed", killed);
        PlayerPrefs.Save();
        Social.ReportScore(scores[4], "LEADERBOARD_LEVEL" + level + "_ID", success => { });
    }

    private static int Killed(EnemyManager enemyManager)
    {
        int killed = 0;
        foreach (Enemy enemy in enemyManager.Enemies)
        {
            if (!enemy || !enemy.stats.Alive)
            {
                killed++;
            }
        }
        return killed;
    }

    private static void SetTotal(int[] scores)
    {
        scores[4] = scores[0] + scores[1] + scores[2] + scores[3];
    }
}

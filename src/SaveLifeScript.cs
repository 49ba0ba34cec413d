using UnityEngine;

/// <summary>
/// The save-me popup: opened when the player dies or falls out of the level, it revives the
/// player. The revive costs a video ad unless lives were bought or ads removed.
/// </summary>
public class SaveLifeScript : MonoBehaviour
{
    LaunchController m_LaunchController;
    UIManager m_UIManager;
    bool m_FellDown;

    /// <summary>
    /// Marks the next revive as one after a fall, which also puts the player back at the spawn
    /// point.
    /// </summary>
    public void FallingDown()
    {
        m_FellDown = true;
    }

    public void SaveLife()
    {
        if (!m_LaunchController)
        {
            m_LaunchController = Locator.Get<LaunchController>();
        }
        if (!m_UIManager)
        {
            m_UIManager = Locator.Get<UIManager>();
        }

        if (!m_LaunchController.IAPLife && !m_LaunchController.NoAds)
        {
            AnalyticsManager.Instance.IncrementDeathWatches();
            AnalyticsManager.Instance.SendOffDeathVideos();
            AdCentral.ShowAd("Ad5Death");
            LevelAnalytics levelAnalytics = FindObjectOfType<LevelAnalytics>();
            if (levelAnalytics)
            {
                levelAnalytics.deathAds += 1;
            }
            m_UIManager.AdsCount++;
        }

        FPSPlayer player = Locator.Get<FPSPlayer>();
        player.hitPoints = player.maximumHitPoints;
        if (m_FellDown)
        {
            player.transform.position = Data.PlayerSpawnPoint();
            m_FellDown = false;
        }
        gameObject.SetActive(false);
    }
}

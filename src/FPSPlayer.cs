using System.Collections;
using UnityEngine;

/// <summary>
/// The player's health and state. Registered with Locator so pickups, zones and enemies can reach it.
/// </summary>
public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100f;
    public float maximumHitPoints = 100f;

    /// <summary>
    /// The weapon in hand. PlayerWeapons sets it when a weapon is selected; the scene sets the
    /// empty-handed one.
    /// </summary>
    public WeaponBehavior WeaponBehaviorComponent;

    [HideInInspector]
    public bool zoomed;

    private const float SlowMoTimeScale = 0.3f;
    private const float SlowMoSeconds = 1f;

    private void Awake()
    {
        Locator.Add(this, true);
    }

    /// <summary>
    /// The level starts here: a revive after a fall comes back to this place, and a retry replays
    /// this level.
    /// </summary>
    private void Start()
    {
        Data.PlayerSpawnPoint(transform.position);
        PlayerPrefs.SetInt("CurrentLevel", SceneManagement.Index);
    }

    /// <summary>
    /// At no hit points left the player dies and the save-me popup opens. A dead player takes no
    /// more damage.
    /// </summary>
    public void ApplyDamage(int damage)
    {
        if (hitPoints <= 0f)
            return;

        hitPoints -= damage;

        if (hitPoints <= 0f)
            Die();
    }

    public void HealPlayer(float amount)
    {
        hitPoints = Mathf.Min(hitPoints + amount, maximumHitPoints);
    }

    public void SlowMo()
    {
        StartCoroutine(SlowMoRoutine());
    }

    private IEnumerator SlowMoRoutine()
    {
        Time.timeScale = SlowMoTimeScale;
        yield return new WaitForSecondsRealtime(SlowMoSeconds);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// The hit points stay as the damage left them. The death counts for the level's analytics and
    /// the dynamic difficulty.
    /// </summary>
    private void Die()
    {
        if (AnalyticsManager.Instance)
            AnalyticsManager.Instance.m_NumberOfDeaths++;
        if (DynamicDifficultyManager.Instance)
            DynamicDifficultyManager.Instance.IncrementDeath();
        Locator.Get<UIManager>().saveMe.gameObject.SetActive(true);
    }
}

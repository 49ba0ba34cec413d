/*
 * Sets the active weapon's ammo after showing a rewarded ad, unless the player bought ammo or ad
 * removal. In that case RewardAmmo only looks up its references. It relies on Start having fetched
 * UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarnAmmoScript : MonoBehaviour
{
    LaunchController m_LaunchController;
    public GameObject m_WeaponList;

    [SerializeField]
    GameObject watchVideoText;

    UIManager m_UIManager;

    public Weapon m_WeaponToReward;

    [SerializeField]
    Text earnAmmoText;

    // Use this for initialization
    void Start ()
    {
        m_UIManager = Locator.Get<UIManager>();
    }

    public void RewardAmmo()
    {
        PlayerWeapons playerWeapons = Locator.Get<PlayerWeapons>();
        if (null == playerWeapons)
        {
            // Falls back to a scene search when Locator has no PlayerWeapons registered.
            playerWeapons = UnityEngine.Object.FindObjectOfType<PlayerWeapons>();
        }
        m_WeaponList = playerWeapons.gameObject;
        if (!m_LaunchController)
        {
            m_LaunchController = Locator.Get<LaunchController>();
        }

        if (!m_LaunchController.IAPAmmo && !m_LaunchController.NoAds)
        {
            AnalyticsManager.Instance.IncrementAmmoWatches();
            AnalyticsManager.Instance.SendOffAmmoVideos();

        }

        if (!m_LaunchController.NoAds && !m_LaunchController.IAPAmmo)
        {
            // The reward is applied in this same call, right after ShowAd returns.
            AdCentral.ShowAd("Ad5Death");
            if (FindObjectOfType<LevelAnalytics>())
            {
                LevelAnalytics levelAnalytics = FindObjectOfType<LevelAnalytics>();
                levelAnalytics.ammoAds += 1;
            }
            m_UIManager.AdsCount++;
            // Each active child overwrites the choice, so the last active one wins; if none is
            // active, the weapon assigned earlier is kept.
            for (int i = 0; i < m_WeaponList.transform.childCount; i++)
            {
                if (m_WeaponList.transform.GetChild(i).gameObject.activeSelf)
                    m_WeaponToReward = m_WeaponList.transform.GetChild(i).GetComponent<Weapon>();
            }
            if(m_WeaponToReward.bulletsPerClip == 1)
            {
                m_WeaponToReward.ammo = 4;
            }
            else if(BalanceCentral.instance != null)
            {
                // A full clip plus GetNumberOfClips hundredths of a clip, truncated, and it
                // replaces the ammo rather than adding to it. For example, bulletsPerClip 30 with
                // 200 gives 30 + 200 × 0.3 = 90.
                m_WeaponToReward.ammo = (int)(m_WeaponToReward.bulletsPerClip + BalanceCentral.instance.GetNumberOfClips() * (m_WeaponToReward.bulletsPerClip / 100f));
            }
            else
            {
                m_WeaponToReward.ammo = m_WeaponToReward.bulletsPerClip;
            }
        }

    }


   
}

/*
 * Counts rewarded-video watches of three kinds (death, ammo, power-up) at three scopes: all-time
 * totals kept in PlayerPrefs, per-session counts held only in memory, and per-level counts cleared
 * on each scene load. Game code calls an Increment method when a video is watched, then a SendOff
 * method to post the current counts as a Unity Analytics custom event. Calling Increment first is
 * what makes the event include that watch. Other scripts reach the manager through the static
 * Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;  

public class AnalyticsManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Start rather than Awake, so it stays null until this component's Start has run.
    /// </summary>
    public static AnalyticsManager Instance; // singleton

    public int m_DeathVideosWatchedTotal;       // Ever.
    public int m_DeathVideosWatchedSession;    // This session.

    public int m_AmmoVideosWatchedTotal;       // Ever.
    public int m_AmmoVideosWatchedSession;    // This session.

    public int m_PowerUpVideosWatchedTotal;       // Ever.
    public int m_PowerUpVideosWatchedSession;    // This session.


    public int m_NumberOfDeaths;
    public int m_NumberOfDeathWatches;
    public int m_NumberOfAmmoWatches;

    // Use this for initialization
    void Start() {
        // Totals resume from PlayerPrefs, and a missing key leaves the field at its serialized
        // value. Example: with DVWTotal stored as 3, the next death watch sends Total 4.
        if (PlayerPrefs.HasKey("DVWTotal"))
        {
            m_DeathVideosWatchedTotal = PlayerPrefs.GetInt("DVWTotal");
        }

        if (PlayerPrefs.HasKey("AVWTotal"))
        {
            m_AmmoVideosWatchedTotal = PlayerPrefs.GetInt("AVWTotal");
        }

        if (PlayerPrefs.HasKey("PVWTotal"))
        {
            m_PowerUpVideosWatchedTotal = PlayerPrefs.GetInt("PVWTotal");
        }

        Instance = this;
        ResetLevelCounts();
    }

    /// <summary>
    /// Unity calls this after each scene load, so the Level counts cover one scene only.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        ResetLevelCounts();
    }

    void ResetLevelCounts()
    { 
        m_NumberOfDeaths = 0;
        m_NumberOfDeathWatches = 0;
        m_NumberOfAmmoWatches = 0; 
    }

    public void SendOffDeathVideos()
    {
        string aCustomEventName = "DeathVideoWatched";
        Dictionary<string, object> aEventData = new Dictionary<string, object>();
        aEventData.Add("Total", m_DeathVideosWatchedTotal);
        aEventData.Add("Session", m_DeathVideosWatchedSession);
        aEventData.Add("Level", m_NumberOfDeathWatches);
        UnityEngine.Analytics.Analytics.CustomEvent(aCustomEventName, aEventData);
    }

    public void SendOffAmmoVideos()
    {

        string aCustomEventName = "AmmoVideoWatched";
        Dictionary<string, object> aEventData = new Dictionary<string, object>();
        aEventData.Add("Total", m_AmmoVideosWatchedTotal);
        aEventData.Add("Session", m_AmmoVideosWatchedSession);
        aEventData.Add("Level", m_NumberOfAmmoWatches);
        UnityEngine.Analytics.Analytics.CustomEvent(aCustomEventName, aEventData);
    }

    /// <summary>
    /// Power-up watches have no per-level counter, so this event carries only Total and Session.
    /// </summary>
    public void SendOffPowerUpVideos()
    {

        string aCustomEventName = "PowerUpVideoWatched";
        Dictionary<string, object> aEventData = new Dictionary<string, object>();
        aEventData.Add("Total", m_PowerUpVideosWatchedTotal);
        aEventData.Add("Session", m_PowerUpVideosWatchedSession);
        UnityEngine.Analytics.Analytics.CustomEvent(aCustomEventName, aEventData);
    }
    public void IncrementDeathWatches()
    {

        m_DeathVideosWatchedTotal++;
        m_DeathVideosWatchedSession++;
        m_NumberOfDeathWatches++;
        // PlayerPrefs keeps this write in memory until Unity saves it on quit or through
        // PlayerPrefs.Save.
        PlayerPrefs.SetInt("DVWTotal", m_DeathVideosWatchedTotal);
    }

    public void IncrementAmmoWatches()
    {
        m_AmmoVideosWatchedTotal++;
        m_AmmoVideosWatchedSession++;
        m_NumberOfAmmoWatches++;
        PlayerPrefs.SetInt("AVWTotal", m_AmmoVideosWatchedTotal);
    }

    public void IncrementPowerUpWatches()
    {
        m_PowerUpVideosWatchedTotal++;
        m_PowerUpVideosWatchedSession++;
        PlayerPrefs.SetInt("PVWTotal", m_PowerUpVideosWatchedTotal);
    }



}

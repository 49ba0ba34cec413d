/*
 * Times a level and reports it as a single custom Unity Analytics event carrying death and ammo
 * counters, elapsed time, the finished flag and the wave count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class LevelAnalytics : MonoBehaviour
{
  [SerializeField]
  private string levelName;
  public int deathAds;
  public int ammoAds;
  [SerializeField]
  private float levelTime;
  [SerializeField]
  public bool isLevelfinished;
  [SerializeField]
  private bool isActive = true;
  [SerializeField]
  public int waves = 1;
  
  private void Start()
  {
    if (!this.isActive)
      return;
  }

  private void Update()
  {
    // Time stops accumulating once isLevelfinished is set or the component is inactive.
    if (!this.isActive || this.isLevelfinished)
      return;
    this.levelTime += Time.deltaTime;
  }

  public void SendAnalytics()
  {
    // Example: levelName Forest gives the event name Forest_Played.
    string eventName = this.levelName + "_Played";
    Debug.LogFormat("Analytic Event sent: {0}", eventName);
    // isLevelFinished is sent as the string True or False, while the other values keep their
    // numeric types.
    Analytics.CustomEvent(eventName, new Dictionary<string, object>()
    {
      {
        "NumberOfDeaths",
        this.deathAds
      },
      {
        "AmmoWatch",
        this.ammoAds
      },
      {
        "LevelTime",
        this.levelTime
      },
      {
        "isLevelFinished",
        this.isLevelfinished.ToString()
      },
      {
        "numberOfWavesPlayed",
        this.waves
      }
    });
  }

  private void CancelAnalytics()
  {
    // Reports only an unfinished level; a finished one is never sent from here.
    if (this.isLevelfinished)
      return;
    this.SendAnalytics();
  }
}

/*
 * Collects the signed-in player's all-time rank and score on six leaderboards into the public
 * ranks and scores arrays, one slot per level. After sign-in succeeds, LoadAllScores starts one
 * asynchronous request per slot and tells NewLevelSelectManager to read the data. It also starts a
 * coroutine that repeats that read every timeToRefresh seconds for as long as the coroutine runs.
 */
using System;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;
using UnityEngine.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardUserDataManager : MonoBehaviour
{
  [SerializeField]
  private string[] leaderboardIds = new string[6];
  [SerializeField]
  private float timeToRefresh;
  public string[] ranks = new string[6];
  public string[] scores = new string[6];
  private IScore playerScore;

  private void Awake()
  {
    // Overwrites any IDs serialized in the inspector with the six fixed keys before LogIn uses
    // them.
    this.leaderboardIds[0] = "LEADERBOARD_LEVEL1_ID";
    this.leaderboardIds[1] = "LEADERBOARD_LEVEL2_ID";
    this.leaderboardIds[2] = "LEADERBOARD_LEVEL3_ID";
    this.leaderboardIds[3] = "LEADERBOARD_LEVEL4_ID";
    this.leaderboardIds[4] = "LEADERBOARD_LEVEL5_ID";
    this.leaderboardIds[5] = "LEADERBOARD_LEVEL6_ID";
    this.LogIn();
  }

  public void LogIn()
  {
    if (!Social.localUser.authenticated)
    {
      Social.localUser.Authenticate(success =>
      {
        // If sign-in fails, nothing is loaded and the arrays keep their initial entries.
        if (success)
          this.LoadAllScores();
      });
    }
    else
      this.LoadAllScores();
  }

  private void SignOut()
  {
    ((PlayGamesPlatform) Social.Active).SignOut();
  }

  public void LoadScores(string leaderboardID, int index, LeaderboardTimeSpan TimeSpan = LeaderboardTimeSpan.AllTime)
  {
    if (PlayGamesPlatform.Instance == null)
      return;
    PlayGamesPlatform.Instance.LoadScores(leaderboardID, LeaderboardStart.TopScores, 25, LeaderboardCollection.Public, TimeSpan, data =>
    {
      this.playerScore = data.PlayerScore;
      // Each callback writes only the slot passed in as index, so responses that arrive in any
      // order land in their own slot.
      this.ranks[index] = this.playerScore.rank.ToString();
      this.scores[index] = this.playerScore.formattedValue.ToString();
    });
  }

  private void LoadAllScores()
  {
    // The loop is bounded by ranks.Length, so leaderboardIds must be at least that long.
    for (int index = 0; index < this.ranks.Length; ++index)
      this.LoadScores(this.leaderboardIds[index], index, LeaderboardTimeSpan.AllTime);
    // This first read runs right after the requests are sent, before any callback can have filled
    // the arrays; the coroutine's later reads pick up the results.
    NewLevelSelectManager.instance.GetLeaderboardData();
    this.StartCoroutine("GetLbData");
  }

  private IEnumerator GetLbData()
  {
    while (true)
    {
      yield return new WaitForSeconds(this.timeToRefresh);
      NewLevelSelectManager.instance.GetLeaderboardData();
    }
  }
}

/*
 * Drives a leaderboard panel backed by Google Play Games: three time-span buttons, a fixed grid of
 * rank, name and score Text rows, and calls to show the native UI or report scores. A button
 * handler highlights its image and calls LoadScores. The LoadScores callback refills the parallel
 * lists and calls DisplayScores, which fills ranks and scores and then asks Social.LoadUsers for
 * names. That callback fills the names and ends in DisplayPlayerScore. The last grid row is
 * reserved for the signed-in player, and the row arrays need at least four entries and one shared
 * length.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class LeaderboardManager : MonoBehaviour
{
  /// <summary>
  /// rankList, userIds and scoreValues are filled together for each loaded score, so one index
  /// refers to the same entry in each; userNames is filled later, in the order the profiles come
  /// back.
  /// </summary>
  private List<int> rankList = new List<int>();
  private List<string> userIds = new List<string>();
  private List<string> userNames = new List<string>();
  private List<string> scoreValues = new List<string>();
  /// <summary>
  /// An empty value makes OnShowLeaderBoard open the list of all leaderboards instead of this one.
  /// </summary>
  public string leaderboardID = "LEADERBOARD_LEVEL1_ID";
  public Text messageLog;
  public Text[] leaderboardRanks;
  public Text[] leaderboardNames;
  public Text[] leaderboardScores;
  private string statusMessage;
  [SerializeField]
  private Image allTimeButtonImage;
  [SerializeField]
  private Image weekButtonImage;
  [SerializeField]
  private Image todayButtonImage;
  /// <summary>
  /// Index 0 colours the selected button and index 1 the deselected ones, so at least two entries
  /// are needed.
  /// </summary>
  public Color[] buttonStatesColors;
  public GameObject[] lbButtons;
  private Image selectedButtonImage;
  /// <summary>
  /// Kept from the last load so DisplayPlayerScore can fall back on the player's own rank.
  /// </summary>
  private IScore playerScore;
  [SerializeField]
  private GameObject leaderboardPathForAmazon;

  private void Awake()
  {
    this.leaderboardPathForAmazon.SetActive(false);
  }

  private void Start()
  {
    this.LogIn();
  }

  private void OnEnable()
  {
    // Only resets the highlight on enable; no scores are requested until a Show handler runs.
    this.HighlightButton(LeaderboardTimeSpan.AllTime);
  }

  public void ShowAllTimeResults()
  {
    this.HighlightButton(LeaderboardTimeSpan.AllTime);
    this.LoadScores(LeaderboardTimeSpan.AllTime);
  }

  public void ShowWeekResults()
  {
    this.HighlightButton(LeaderboardTimeSpan.Weekly);
    this.LoadScores(LeaderboardTimeSpan.Weekly);
  }

  public void ShowTodayResults()
  {
    this.HighlightButton(LeaderboardTimeSpan.Daily);
    this.LoadScores(LeaderboardTimeSpan.Daily);
  }

  private void HighlightButton(LeaderboardTimeSpan timeSpan)
  {
    // The previously selected image is reverted first; on the very first call none is set yet.
    if (this.selectedButtonImage)
      this.selectedButtonImage.color = this.buttonStatesColors[1];
    switch (timeSpan)
    {
      case LeaderboardTimeSpan.AllTime:
        this.selectedButtonImage = this.allTimeButtonImage;
        break;
      case LeaderboardTimeSpan.Weekly:
        this.selectedButtonImage = this.weekButtonImage;
        break;
      case LeaderboardTimeSpan.Daily:
        this.selectedButtonImage = this.todayButtonImage;
        break;
    }
    // A time span outside the three cases leaves the previous image selected and recolours it.
    this.selectedButtonImage.color = this.buttonStatesColors[0];
  }

  public void LogIn()
  {
    if (Social.localUser.authenticated)
      return;
    Social.localUser.Authenticate(success =>
    {
      if (!success)
        return;
    });
  }

  public void OnShowLeaderBoard()
  {
    if (string.IsNullOrEmpty(this.leaderboardID))
      Social.ShowLeaderboardUI();
    else
      ((PlayGamesPlatform) Social.Active).ShowLeaderboardUI(this.leaderboardID);
  }

  public void AddScore(int score, string Leaderboard)
  {
    if (!Social.localUser.authenticated)
      return;
    // Uses the leaderboard passed in rather than leaderboardID; when the user is not signed in,
    // the score is dropped without a request.
    Social.ReportScore(score, Leaderboard, success =>
    {
      if (!success)
        return;
    });
  }

  private void SignOut()
  {
    ((PlayGamesPlatform) Social.Active).SignOut();
  }

  public void LoadScores(LeaderboardTimeSpan TimeSpan = LeaderboardTimeSpan.AllTime)
  {
    if (PlayGamesPlatform.Instance == null)
      return;
    // Requests the top 25 public entries for the chosen span; DisplayScores later caps the rows
    // shown by the grid size.
    PlayGamesPlatform.Instance.LoadScores(this.leaderboardID, LeaderboardStart.TopScores, 25, LeaderboardCollection.Public, TimeSpan, data =>
    {
      this.playerScore = data.PlayerScore;
      // All lists are cleared before refilling, so a second load never mixes in entries from the
      // previous span.
      this.rankList.Clear();
      this.userNames.Clear();
      this.userIds.Clear();
      this.scoreValues.Clear();
      foreach (IScore score in data.Scores)
      {
        this.rankList.Add(score.rank);
        this.userIds.Add(score.userID);
        this.scoreValues.Add(score.formattedValue.ToString());
        this.OnScoreLoaded(score);
      }
      this.DisplayScores();
    });
  }

  public void ClearLeaderboard()
  {
    // Blanks only the first four rows, whatever the arrays' length.
    for (int index = 0; index < 4; ++index)
    {
      this.leaderboardRanks[index].text = string.Empty;
      this.leaderboardNames[index].text = string.Empty;
      this.leaderboardScores[index].text = string.Empty;
    }
  }

  private void DisplayScores()
  {
    for (int index = 0; index < this.leaderboardRanks.Length; ++index)
    {
      this.leaderboardRanks[index].text = string.Empty;
      this.leaderboardNames[index].text = string.Empty;
      this.leaderboardScores[index].text = string.Empty;
    }
    this.leaderboardNames[0].text = "No data";
    // One row is held back for the player. Example: four rows and 25 loaded scores give min(3, 25)
    // = 3, so indexes 0 to 2 are filled. With no scores the loop is skipped and the first name
    // stays No data.
    int rowCount = Mathf.Min(this.leaderboardRanks.Length - 1, this.rankList.Count);
    for (int index = 0; index < rowCount; ++index)
    {
      if (this.leaderboardRanks[index] != null)
      {
        // A degree sign is appended as a suffix to the rank, so 1 becomes 1°.
        this.leaderboardRanks[index].text = this.rankList[index].ToString() + "°";
        this.leaderboardScores[index].text = this.scoreValues[index];
      }
    }
    // Names arrive in a later callback; if the user is not authenticated, LoadUserNames returns
    // and the name column and player row keep what was set here.
    this.LoadUserNames(this.userIds.ToArray());
  }

  private void LoadUserNames(string[] ids)
  {
    if (!Social.localUser.authenticated)
      return;
    Social.LoadUsers(ids, this.OnUsersLoaded);
  }

  private void OnUsersLoaded(IUserProfile[] users)
  {
    this.userNames.Clear();
    foreach (IUserProfile userProfile in users)
      this.userNames.Add(userProfile.userName);
    // Names are placed by position, so the n-th returned profile goes on the n-th row, with the
    // same one-row reserve as DisplayScores.
    int rowCount = Mathf.Min(this.leaderboardNames.Length - 1, this.userNames.Count);
    for (int index = 0; index < rowCount; ++index)
      this.leaderboardNames[index].text = this.userNames[index];
    this.DisplayPlayerScore();
  }

  private void DisplayPlayerScore()
  {
    // The first loaded name equal to the player's display name copies that entry into row 3 and
    // returns.
    for (int index = 0; index < this.userNames.Count; ++index)
    {
      if (PlayGamesPlatform.Instance.GetUserDisplayName() == this.userNames[index])
      {
        this.leaderboardRanks[3].text = this.rankList[index].ToString() + "°";
        this.leaderboardNames[3].text = this.userNames[index];
        this.leaderboardScores[3].text = this.scoreValues[index];
        return;
      }
    }
    // With no match, the rank comes from the PlayerScore of the last load and the score from the
    // point system found through Locator, or No data when none is registered.
    UIPoitSystemController uiPoitSystemController = Locator.Get<UIPoitSystemController>();
    this.leaderboardRanks[3].text = this.playerScore.rank.ToString() + "°";
    this.leaderboardNames[3].text = PlayGamesPlatform.Instance.GetUserDisplayName();
    this.leaderboardScores[3].text = uiPoitSystemController != null ? uiPoitSystemController.Scores[4].ToString() : "No data";
  }

  private void OnScoreLoaded(IScore score)
  {
  }
}

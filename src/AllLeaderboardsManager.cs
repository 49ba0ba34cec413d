/*
 * Drives a leaderboard panel for six levels over daily, weekly and all-time spans, backed by the
 * Google Play Games platform. OnClick and pageChange pick a level or time span, and
 * LoadLeaderboard then requests the top 25 public scores. Its callback refills the parallel rank,
 * ID and score lists and schedules openLeaderboard one second later. That method writes ranks and
 * scores into grid rows and requests user profiles. The profile callback fills in names and then
 * marks the local player's row. The panel also shows the cube balance, grants cubes from its ad
 * button and registers with BackButton while it is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms.GameCenter;

public class AllLeaderboardsManager : MonoBehaviour, IPopup
{

    /// <summary>
    /// Number of cubes added to BlockCurrency each time the plus-cubes button triggers ShowAd.
    /// </summary>
    [SerializeField]
    private int rewaredCubes;
    /// <summary>
    /// Set in Start to this instance, so the most recently started manager is the one it points to.
    /// </summary>
    public static AllLeaderboardsManager _ALM;
    [SerializeField]
    private Text cubesLabel, messageLog;
    [SerializeField]
    private UIButton weaponUpgradesButton, plusCubesButtons;

    private string levelForLeaderboard;

    /// <summary>
    /// Passed to LoadScores on every request; level changes replace it with the matching level's
    /// ID.
    /// </summary>
    [SerializeField]
    public string leaderboardID = "LEADERBOARD_LEVEL1_ID";
    /// <summary>
    /// One flag per level; index level-1 is true for the selected level, which lets OnClick ignore
    /// a repeat click on the current level.
    /// </summary>
    private bool[] isClicked;

    /// <summary>
    /// These three arrays are indexed in step with the grid's child rows and are filled by
    /// InitializeUIRanks.
    /// </summary>
    [SerializeField] Text[] leaderboardRanks;
    [SerializeField] Text[] leaderboardNames;
    [SerializeField] Text[] leaderboardScores;
    /// <summary>
    /// Parallel lists: entry i of scoreRank, namesList and scoresList all describe the i-th
    /// returned score, and namesList holds player IDs, not display names.
    /// </summary>
    private List<int> scoreRank = new List<int>();
    private List<string> namesList = new List<string>();
    private List<string> scoresList = new List<string>();
    /// <summary>
    /// Display names resolved from profiles, in the same order as namesList; it stays empty until
    /// profiles load.
    /// </summary>
    private List<string> namesNewList = new List<string>();

    [SerializeField] Transform grid;
    [SerializeField] Text info;

    /// <summary>
    /// Time span used by every reload triggered from level or page changes; it changes only through
    /// the span buttons.
    /// </summary>
    LeaderboardTimeSpan leaderbordTimeOption = LeaderboardTimeSpan.Daily;

    [SerializeField]
    GameObject[] rowsPrefabs;

    /// <summary>
    /// buttonSelected holds one toggle per level (index level-1); buttonModeSelected holds span
    /// markers, where OnClick uses 0 for today, 1 for week and 2 for all time.
    /// </summary>
    [SerializeField]
    GameObject[] buttonSelected, buttonModeSelected;

    string leaderboardTile = "AllTime"; //Today // Week // AllTime

    /// <summary>
    /// Level currently shown, from 1 to 6, and the number displayed by SwitchPageRecord.
    /// </summary>
    int currentLevel = 1;

    static Dictionary<string, int> rankPages;

    /// <summary>
    /// Unity runs OnEnable before Start on first activation, so the first load request goes out
    /// before the rows are collected here. InitializeUIRanks must run before the clear, because
    /// clearing writes through the Text arrays it fills.
    /// </summary>
    void Start()
    {
        isClicked = new bool[6];
        isClicked[0] = true;
        _ALM = this;

        InitializeUIRanks();
        ResetUIIteams();
        updateCollectedCubes();
    }

    /// <summary>
    /// Registration with BackButton and the two button handlers are undone in OnDisable, so
    /// repeated enable/disable cycles do not stack handlers.
    /// </summary>
    private void OnEnable()
    {
        BackButton.AddPopup(this);

        LoadLeaderboard(leaderbordTimeOption);

        weaponUpgradesButton.up += UpgradesWeaponButton;
        plusCubesButtons.up += ShowAd;
    }

    private void OnDisable()
    {
        weaponUpgradesButton.up -= UpgradesWeaponButton;
        plusCubesButtons.up -= ShowAd;
        BackButton.RemovePopup(this);
    }

    /// <summary>
    /// Authenticates only when the local user is not already signed in; a successful login reloads
    /// the daily board after a two-second delay through firstLeaderboardData. Every step is
    /// appended to messageLog.
    /// </summary>
    public void LogIn()
    {
        messageLog.text += "Checking if user is logged...\n";
        // authenticate user:
        if (!Social.localUser.authenticated)
        {
            messageLog.text += "Logging in..\n";
            Social.localUser.Authenticate((bool success) =>
               {
                   if (success)
                   {
                       messageLog.text += "Login Sucess\n";
                       StartCoroutine(firstLeaderboardData());
                   }
                   else
                   {
                       messageLog.text += "Login failed\n";
                   }
               });
        }
        else
        {
            messageLog.text += "Already Logged In\n";
        }
    }

    /// <summary>
    /// The cast requires the active social platform to be a PlayGamesPlatform; any other platform
    /// makes it throw.
    /// </summary>
    void LogOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
        messageLog.text += "Log Out";
    }

    void ResetUIIteams()
    {
        CleaningUIData();
    }

    /// <summary>
    /// Expects each grid row to hold the rank text under child 0's first child, the name text at
    /// child 1 and the score text at child 2. The arrays must be at least as long as the grid's row
    /// count.
    /// </summary>
    void InitializeUIRanks() //get all the uiLabels and put in an array
    {
        int i = 0;
        foreach (Transform row in grid)
        {
            leaderboardRanks[i] = row.GetChild(0).GetChild(0).GetComponent<Text>();
            leaderboardNames[i] = row.GetChild(1).GetComponent<Text>();
            leaderboardScores[i] = row.GetChild(2).GetComponent<Text>();
            i++;
        }

    }

    /// <summary>
    /// Dispatches on the clicked object's name. Level buttons change the board only when that level
    /// is not already selected. Span buttons always reload with the current level ID. Every name,
    /// including unknown ones, ends by refreshing the level label.
    /// </summary>
    public void OnClick(GameObject button)
    {
        switch (button.name)
        {

            // For example, with level 3 selected, clicking Lvl1Btn sets isClicked to
            // {T,F,F,F,F,F}, clears the rows, switches the ID, reloads and turns on toggle 0.
            case "Lvl1Btn":
                if (!isClicked[0])
                {
                    ChangeLevel(1);
                    CleaningUIData();
                    leaderboardID = "LEADERBOARD_LEVEL1_ID";
                    LoadLeaderboard(leaderbordTimeOption);
                    messageLog.text += "Getting leaderboard Level1...\n";
                    currentLevel = 1;
                    SetButtonColor(0, 0);
                }
                break;
            case "Lvl2Btn":
                if (!isClicked[1])
                {
                    ChangeLevel(2);
                    CleaningUIData();
                    leaderboardID = "LEADERBOARD_LEVEL2_ID";
                    LoadLeaderboard(leaderbordTimeOption);
                    messageLog.text += "Getting leaderboard Level2...\n";
                    currentLevel = 2;
                    SetButtonColor(0, 1);
                }
                break;
            case "Lvl3Btn":
                if (!isClicked[2])
                {
                    ChangeLevel(3);
                    CleaningUIData();
                    leaderboardID = "LEADERBOARD_LEVEL3_ID";
                    LoadLeaderboard(leaderbordTimeOption);
                    messageLog.text += "Getting leaderboard Level3...\n";
                    currentLevel = 3;
                    SetButtonColor(0, 2);
                }
                break;
            case "Lvl4Btn":
                if (!isClicked[3])
                {
                    ChangeLevel(4);
                    CleaningUIData();
                    leaderboardID = "LEADERBOARD_LEVEL4_ID";
                    LoadLeaderboard(leaderbordTimeOption);
                    messageLog.text += "Getting leaderboard Level4...\n";
                    currentLevel = 4;
                    SetButtonColor(0, 3);
                }
                break;
            case "Lvl5Btn":
                if (!isClicked[4])
                {
                    ChangeLevel(5);
                    CleaningUIData();
                    leaderboardID = "LEADERBOARD_LEVEL5_ID";
                    LoadLeaderboard(leaderbordTimeOption);
                    messageLog.text += "Getting leaderboard Level5...\n";
                    currentLevel = 5;
                    SetButtonColor(0, 4);
                }
                break;
            case "Lvl6Btn":
                if (!isClicked[5])
                {
                    ChangeLevel(6);
                    CleaningUIData();
                    leaderboardID = "LEADERBOARD_LEVEL6_ID";
                    LoadLeaderboard(leaderbordTimeOption);
                    messageLog.text += "Getting leaderboard Level6...\n";
                    currentLevel = 6;
                    SetButtonColor(0, 5);
                }
                break;
            // Span buttons do not check the current span, so clicking the active one still sends a
            // new request.
            case "LdrBrdAllTimeBtn":
                leaderbordTimeOption = LeaderboardTimeSpan.AllTime;
                LoadLeaderboard(leaderbordTimeOption);
                leaderboardTile = "AllTime";
                SetButtonColor(1, 2);
                break;
            case "LdrBrdWeekBtn":
                leaderbordTimeOption = LeaderboardTimeSpan.Weekly;
                LoadLeaderboard(leaderbordTimeOption);
                leaderboardTile = "Week";
                SetButtonColor(1, 1);
                break;
            case "LdrBrdTodayBtn":
                leaderbordTimeOption = LeaderboardTimeSpan.Daily;
                LoadLeaderboard(leaderbordTimeOption);
                leaderboardTile = "Today";
                SetButtonColor(1, 0);
                break;
            case "ButtonLogIn":
                LogIn();
                break;
            case "ButtonLogOut":
                LogOut();
                break;
            // This name is handled separately by pageChange; here it only falls through to the
            // label refresh.
            case "LdrBrdPageChangeBtn":
                break;
            default:
                break;
        }
        SwitchPageRecord(currentLevel, leaderboardTile);
    }

    /// <summary>
    /// Shows the balance as "x " followed by the number, e.g. "x 40".
    /// </summary>
    void updateCollectedCubes()
    {
        cubesLabel.text = "x " + BlockCurrency.Balance;
    }

    /// <summary>
    /// Loads the upgrade scene, then deactivates the GameObject of the UIManager found through
    /// Locator.
    /// </summary>
    void UpgradesWeaponButton()
    {
        SceneManagement.Load("WeaponUpgrade");
        UIManager _uimanager = Locator.Get<UIManager>();
        _uimanager.gameObject.SetActive(false);
    }

    /// <summary>
    /// The cubes are added as soon as AdCentral.ShowAd returns, in the same call, and the label is
    /// refreshed right after.
    /// </summary>
    void ShowAd()
    {
        AdCentral.ShowAd("Ad5Death");

        BlockCurrency.Add(rewaredCubes);
        updateCollectedCubes();
    }

    /// <summary>
    /// Deactivating the GameObject also runs OnDisable, which removes this popup from BackButton
    /// and detaches the button handlers.
    /// </summary>
    public void RemovePopup()
    {
        CloseAllLeaderboard();
    }

    /// <summary>
    /// When the object was inactive, activating it also runs OnEnable before this method's own load
    /// request.
    /// </summary>
    public void OpenAllLeaderboard()
    {
        gameObject.SetActive(true);
        LoadLeaderboard(leaderbordTimeOption);
    }

    public void CloseAllLeaderboard()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Steps to the next level and wraps from 6 back to 1. For example, at level 3 it loads the
    /// level-4 ID and turns on toggle 3 before currentLevel becomes 4. The toggle index equals the
    /// old level because indexes are level-1.
    /// </summary>
    public void pageChange()
    {
        CleaningUIData();
        if (currentLevel < 6)
        {
            switch (currentLevel)
            {
                case 1:
                    ChangeLevel(2);
                    leaderboardID = "LEADERBOARD_LEVEL2_ID";
                    break;
                case 2:
                    ChangeLevel(3);
                    leaderboardID = "LEADERBOARD_LEVEL3_ID";
                    break;
                case 3:
                    ChangeLevel(4);
                    leaderboardID = "LEADERBOARD_LEVEL4_ID";
                    break;
                case 4:
                    ChangeLevel(5);
                    leaderboardID = "LEADERBOARD_LEVEL5_ID";
                    break;
                case 5:
                    ChangeLevel(6);
                    leaderboardID = "LEADERBOARD_LEVEL6_ID";
                    break;
            }
            LoadLeaderboard(leaderbordTimeOption);
            SetButtonColor(0, currentLevel);
            // Incremented only after SetButtonColor, which needs the old value as the new level's
            // toggle index.
            currentLevel++;
        }
        else
        {
            leaderboardID = "LEADERBOARD_LEVEL1_ID";
            LoadLeaderboard(leaderbordTimeOption);
            SetButtonColor(0, 0);
            currentLevel = 1;
            ChangeLevel(1);
        }
        SwitchPageRecord(currentLevel, leaderboardTile);
    }

    /// <summary>
    /// Sends the event with an empty parameter dictionary.
    /// </summary>
    public void AnalyticsForLeaderboard()
    {
        Debug.Log("Analytics");
        Analytics.CustomEvent("SixLevelsLeaderboard", new Dictionary<string, object>());
        
    }

    /// <summary>
    /// Takes a 1-based level. ChangeLevel(3) gives {F,F,T,F,F,F}, and a value outside 1 to 6 leaves
    /// every flag false.
    /// </summary>
    void ChangeLevel(int _buttonClick)
    {
        for (int i = 0; i < isClicked.Length; i++)
        {
                if (i == _buttonClick - 1)
                {
                    isClicked[i] = true;
                }
                else
                {
                    isClicked[i] = false;
                }
        }
    }

    /// <summary>
    /// Coordinate 0 turns all level toggles off and then one on. Coordinate 1 hides all span
    /// markers and then shows one. Any other coordinate does nothing. buttonClicked must be a valid
    /// index of the chosen array.
    /// </summary>
    void SetButtonColor(int coordinate, int buttonClicked)
    {
        if (coordinate == 0)
        {
            for (int i = 0; i < buttonSelected.Length; i++)
            {
                buttonSelected[i].GetComponent<Toggle>().isOn = false;
            }
            buttonSelected[buttonClicked].GetComponent<Toggle>().isOn = true;
        }
        else if (coordinate == 1)
        {
            for (int i = 0; i < buttonModeSelected.Length; i++)
            {
                buttonModeSelected[i].SetActive(false);
            }
            buttonModeSelected[buttonClicked].SetActive(true);
        }

    }

    /// <summary>
    /// The title argument does not appear in the label; only the level number is shown, e.g. "Level
    /// 3".
    /// </summary>
    void SwitchPageRecord(int lvl, string titleTodayAllTimeWeek)
    {
        info.text = "Level " + lvl;
    }

    /// <summary>
    /// Returns without doing anything when no Play Games instance exists. Otherwise it requests up
    /// to 25 top public scores for leaderboardID over the given span.
    /// </summary>
    private void LoadLeaderboard(LeaderboardTimeSpan leaderboardOption = LeaderboardTimeSpan.Daily)
    {
        if (PlayGamesPlatform.Instance == null)
        {
            return;
        }
        PlayGamesPlatform.Instance.LoadScores(
           leaderboardID,
           LeaderboardStart.TopScores,
           25,
           LeaderboardCollection.Public,
           leaderboardOption,
           (LeaderboardScoreData data) =>
           {
               // namesNewList is cleared too, so names from the previous board cannot line up with
               // the new scores before profiles reload.
               scoreRank.Clear();
               namesList.Clear();
               namesNewList.Clear();
               scoresList.Clear();

               foreach (IScore p in data.Scores)
               {
                   scoreRank.Add(p.rank);
                   namesList.Add(p.userID);
                   scoresList.Add(p.formattedValue);
               }
               // Invoke finds the method by its string name one second later, so renaming
               // openLeaderboard would silently stop the rows from filling.
               Invoke("openLeaderboard", 1);
           }
        );

    }

    /// <summary>
    /// Clears the first 100 entries, so each Text array must hold at least 100 elements. It then
    /// hides every grid row until openLeaderboard shows the rows it needs.
    /// </summary>
    void CleaningUIData()
    {
        for (int i = 0; i < 100; i++)
        {
            leaderboardRanks[i].text = string.Empty;
            leaderboardNames[i].text = string.Empty;
            leaderboardScores[i].text = string.Empty;
        }
        //hide child rows
        foreach (Transform row in grid)
        {
            row.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Clears every row, then shows row 0 with "No data" as a placeholder name. For each score, row
    /// i gets a rank like "3°" for rank 3 and the formatted score. Names are written later, once
    /// profiles arrive.
    /// </summary>
    void openLeaderboard()
    {
        for (int i = 0; i < (leaderboardRanks.Length); i++)
        {
            leaderboardRanks[i].text = string.Empty;
            leaderboardNames[i].text = string.Empty;
            leaderboardScores[i].text = string.Empty;
        }
        grid.GetChild(0).gameObject.SetActive(true);
        leaderboardNames[0].text = "No data";
        for (int i = 0; i < scoreRank.Count; i++)
        {
            messageLog.text += "LeaderbardRank: " + leaderboardRanks[i];
            if (leaderboardRanks[i] != null)
            {
                grid.GetChild(i).gameObject.SetActive(true); //grabs row and makes visible
                leaderboardRanks[i].text = (scoreRank[i].ToString() + "°");
                leaderboardScores[i].text = (scoresList[i]);
                messageLog.text += "LeaderbardRowUpdated: " + i;
            }
        }
        // The player IDs go to the profile lookup in score order.
        LoadUserProfiles(namesList.ToArray());
    }

    /// <summary>
    /// Profiles are requested only when the local user is authenticated; otherwise names stay
    /// blank, row 0 keeps "No data" and the local row is never marked.
    /// </summary>
    private void LoadUserProfiles(string[] idList)
    {
        messageLog.text += "There was " + idList.Length + " user ids \n";
        if (Social.localUser.authenticated)
        {
            Social.LoadUsers(idList, ShowUserInfoInLeaderboard);
        }
    }

    /// <summary>
    /// Logs every loaded profile name, then writes a name into each score row in score order.
    /// </summary>
    private void ShowUserInfoInLeaderboard(IUserProfile[] profiles)
    {
        messageLog.text += "There was " + profiles.Length + " profiles loaded \n";
        namesNewList.Clear();
        foreach (IUserProfile user in profiles)
        {
            messageLog.text += "PROFILE NAME = " + user.userName + " \n";
        }
        for (int i = 0; i < scoreRank.Count; i++)
        {
            // Each score gets the profile with its player ID; an ID with no profile loaded shows blank.
            IUserProfile user = System.Array.Find(profiles, p => p.id == namesList[i]);
            namesNewList.Add(user != null ? user.userName : string.Empty);
            leaderboardNames[i].text = namesNewList[i];
        }
        // Runs after the names are resolved, because the local-user overlay copies its name from
        // namesNewList.
        AssignCellValuesLocalDevice();
    }

    /// <summary>
    /// First hides the local-user overlay (child 3) in grid rows 0 to 99, which requires at least
    /// 100 rows. It then shows the overlay on each row whose player ID equals the local user's ID,
    /// copying that row's rank, name and score into it.
    /// </summary>
    private void AssignCellValuesLocalDevice()
    {
        messageLog.text += "Local User ID: " + Social.localUser.id;
        for (int i = 0; i < 100; i++)
        {
            messageLog.text += "clearing to standard record UI, index: " + i;
            grid.GetChild(i).GetChild(3).gameObject.SetActive(false); //hide local data in all rows 
        }
        for (int i = 0; i < scoreRank.Count; i++)
        {
            messageLog.text += "\nUser ID: " + namesList[i]; //server name
            // Matches by player ID, so another player with the same name is not highlighted.
            if (Social.localUser.id == namesList[i])
            {
                messageLog.text += "\nLocal User Rank Found" + i;
                if (i < 100)
                {
                    // Overlay layout: rank text under child 0's first child, name at child 1,
                    // score at child 2.
                    grid.GetChild(i).GetChild(3).gameObject.SetActive(true);
                    grid.GetChild(i).GetChild(3).GetChild(0).GetChild(0).GetComponent<Text>().text = scoreRank[i].ToString() + "°";
                    grid.GetChild(i).GetChild(3).GetChild(1).GetComponent<Text>().text = namesNewList[i];
                    grid.GetChild(i).GetChild(3).GetChild(2).GetComponent<Text>().text = scoresList[i];
                }
            }
            else
            {
                messageLog.text += "\nLocal User Rank Not Found";
            }
        }
    }

    /// <summary>
    /// Always reloads the daily span after the two-second wait, whatever span is currently
    /// selected.
    /// </summary>
    IEnumerator firstLeaderboardData()
    {
        yield return new WaitForSeconds(2);
        LoadLeaderboard(LeaderboardTimeSpan.Daily);
    }

}

using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NewLevelSelectManager : MonoBehaviour
{
   //--- SINGLETON ---
    public static NewLevelSelectManager instance;

    [SerializeField]
    private BoxCollider[] platformsCollider; //Contains the colliders of each level button

    [SerializeField]
    private LevelInfoManager levelInfoManager; //Script that controls the panel with mission information

    //--- CAMERA ANIMATIONS ---
    [Header("Camera animations")]
    [SerializeField]
    private Animator cameraAnimator; //Animator of the camera

    [SerializeField]
    private Animator missionInfoAnimator; //Animator that shows and hides the mission panel

    [SerializeField]
    private float timeToStartNewAnimation; //Time the game waits until start a new camera animation

    //--- LOCKED/UNLOCKED LEVELS ---
    [Header("Locked/Unlocked levels")]
    [SerializeField]
    private Light sceneLight; //Light to hide sheets of unlocked levels
    [SerializeField]
    private LayerMask[] layerMasks; //Masks to show sheets depending the on the level unlocked
    [SerializeField]
    private LevelSelected[] levelsInScene; //Control the visibility of each level sheet
    [SerializeField]
    private GameObject[] unlockedAnimations; //Animations to play when a new level is unlocked

    //--- LEADERBOARDS ---
    [Header("Leaderboard")]
    [SerializeField]
    private LeaderboardUserDataManager leaderboardData; //Script with information about the top 3 players for each level
    [SerializeField]
    private Text[] UIScores; //Panel scores
    [SerializeField]
    private Text[] UIRanks; //Panel rankings
    [SerializeField]
    private Image[] rankTrophyImgs; //Trophy image for the rank
    [SerializeField]
    private GameObject[] standardMedal; //Medal image
    [SerializeField]
    private Sprite goldenTrophy; 
    [SerializeField]
    private Sprite silverTrophy;
    [SerializeField]
    private Sprite bronzeTrophy;
    [SerializeField]
    private Sprite normalMedal;

    //--- STARS ---
    [Header("Stars")]
    [SerializeField]
    private Sprite[] starsSprites; //Golden star and empty star
    [SerializeField]
    private Image[] starsLevel1; //Stars to show of level 1
    [SerializeField]
    private Image[] starsLevel2; //Stars to show of level 2
    [SerializeField]
    private Image[] starsLevel3; //Stars to show of level 3
    [SerializeField]
    private Image[] starsLevel4; //Stars to show of level 4
    [SerializeField]
    private Image[] starsLevel5; //Stars to show of level 5
    [SerializeField]
    private Image[] starsLevel6; //Stars to show of level 6


    //--- DIFFICULTY SELECTION ---
    [Header("Difficulty selection")]
    [SerializeField]
    private GameObject[] difficultyButtons; //Buttons to select the game difficulty

    [SerializeField]
    private Color difficultyBtnSelectedColor; //Image color of the chosen difficulty
    [SerializeField]
    private Color difficultyOutlineSelectedColor; //Outline color of the chosen difficulty

 //--- GOLDEN CUBES ---
    [Header("Golden cubes")]
    [SerializeField]
    private Text earnedCubes; //Number of golden cubes that the player has in the game

    [SerializeField]
    private GameObject levelInfoPanel;

    //Variables
    private int currentLevel;
    private bool panelIsOpen;
    private bool warningAlreadyShowed = false;
    private Color normalColor;
    private Color normalOutlineColor;
    private int currentDifficulty;
    private string levelUnlockedKey = string.Empty;
    private DynamicDifficultyManager difficultyManager;
    private UIManager uIManager;
    void Awake() {
        //Start singleton
		if (instance == null) {
			// Only the first instance registers itself. Any later instance leaves the existing
			// reference in place.
			instance = this;
		}
    }
    
    void Start() {

        // Start runs these steps in this order. difficultyManager and uIManager are fetched last,
        // and StartLevel relies on both of them.
        CheckPlayerPrefs();

        //Unlocks levels that has been played before
        UnlockedLevels();

        //Set the stars for each level
        StarsForEachLevel();

        //Set the normal colors and outline for difficulty buttons
        SetDifficultyButtonsColor();

        //Load the total earned cubes
        LoadPlayerPrefs();

        //Get the scripts
        difficultyManager = Locator.Get<DynamicDifficultyManager>();
        uIManager = Locator.Get<UIManager>();
    }

    /*
    * Move to the next level
    */
    public void NextLevel() {

        //Show an animation from level to level
        cameraAnimator.SetInteger("selectedLevel", 0);

        // This wraps forward, so level 6 goes to 1.
        if(currentLevel < 6) {
            currentLevel++;
        } else {
            currentLevel = 1;
        }

        // Each press starts a separate coroutine. With rapid presses, several run at once, and
        // every one of them applies the final currentLevel after its own delay.
        StartCoroutine("StartNewAnimation");
    }

    /*
    * Move to the previous level
    */
    public void PreviousLevel() {

        //Show an animation from level to level
        cameraAnimator.SetInteger("selectedLevel", 0);

        // This wraps backward, so level 1 goes to 6.
        if(currentLevel > 1) {
            currentLevel--;
        } else {
            currentLevel = 6;
        }

        StartCoroutine("StartNewAnimation");
    }

    /*
    * Coroutine that waits and then shows the camera animation and info of the current level
    */
    private IEnumerator StartNewAnimation() {
        // The camera was sent to state 0 first. This wait gives the level-to-level transition time
        // to play before the camera focuses on the new level.
        yield return new WaitForSeconds(timeToStartNewAnimation);

        cameraAnimator.SetInteger("selectedLevel", currentLevel);
        // currentLevel is 1-based (1 to 6), while levelsInScene is 0-based. Level 3 reads
        // levelsInScene[2].
        bool isLocked = levelsInScene[currentLevel-1].GetState();
        levelInfoManager.SetInfo(currentLevel, isLocked);

        //Reset the difficulty buttons to the default one - Medium
        SelectMediumMode();
    }

    /*
    * Close the panel that shows mission information
    */
    public void CloseInfoCanvas() {

        //Hide mission panel
        missionInfoAnimator.SetTrigger("hideInfo");
        // Sending the camera to state 0 moves it off the focused level while the panel hides.
        cameraAnimator.SetInteger("selectedLevel", 0);
        // This undoes DisableLevelSelecteds, so the platforms can be clicked again once the panel
        // is hidden.
        SetPlatformsCollider();
        panelIsOpen = false;

        //Return to the normal difficulty mode - Medium
        SelectMediumMode();
    }

    /*
    * Select a level and open the mission panel if it is closed
    */
    public void SetLevel(int level) {
        // level must be between 1 and 6, because it indexes levelsInScene[level - 1].
        currentLevel = level;
        cameraAnimator.SetInteger("selectedLevel", currentLevel);
        bool isLocked = levelsInScene[level - 1].GetState();
        levelInfoManager.SetInfo(level, isLocked);

        if(!panelIsOpen) {
            panelIsOpen = true;
            ShowMissionInfo();
            // The platform colliders stay disabled while the panel is open, so clicks can't select
            // another level through the panel. CloseInfoCanvas re-enables them.
            DisableLevelSelecteds();
        }
    }

    /*
    * Show mission panel
    */
    private void ShowMissionInfo() {
        missionInfoAnimator.SetTrigger("showInfo");
    }

    /* 
    * Set not interactable the platforms colliders
    */
    private void DisableLevelSelecteds() {
        for(int i = 0; i < platformsCollider.Length; i++) {
            platformsCollider[i].enabled = false;
        }
    }

    /* 
    * Set platforms colliders interactables
    */
    private void SetPlatformsCollider() {
        for(int i = 0; i < platformsCollider.Length; i++) {
            platformsCollider[i].enabled = true;
        }
    }

    //Changes the level sheets depending the available levels. When a new level is unlocked triggers a new animation
    private void UnlockedLevels() {
        int numLevelsUnlocked = 0;  //Number of available levels
        int levelAnimIndex = 0;

        /*
        * Check the available level in game and adapts the interface
        */
        for (int i = 1; i < 7; i++) { //1-6
            // Keys run from "levelUnlocked1" to "levelUnlocked6". PlayerPrefs.GetInt returns 0 for
            // a missing key, so a key that was never written counts as locked.
            levelUnlockedKey = string.Format("levelUnlocked{0}", i);

            if (PlayerPrefs.GetInt(levelUnlockedKey) == 1 || i == 1) {//If the level is unlocked
                numLevelsUnlocked++; //1-6
                levelAnimIndex = i;
                LevelSelected levelSelected = levelsInScene[i - 1];
                levelSelected.UnlockLevel();
            }
            // layerMasks is indexed by the count of levels unlocked so far, so it needs seven
            // entries (0 to 6). The mask is reassigned on every pass, and the last pass leaves the
            // one matching the total count. For example, levels 1 to 3 unlocked leaves
            // layerMasks[3].
            sceneLight.cullingMask = layerMasks[numLevelsUnlocked];
        }

        // levelAnimIndex ends as the highest unlocked level number, at least 1 since level 1 is
        // always open. Only that one level's unlock animation is activated.
        if(levelAnimIndex == 1) {
            unlockedAnimations[0].SetActive(true);

        } else if(levelAnimIndex > 1 && levelAnimIndex < 6) {
            unlockedAnimations[levelAnimIndex-1].SetActive(true);

        } else if(levelAnimIndex == 6 && PlayerPrefs.GetInt("GameFinished") == 0) {
            unlockedAnimations[levelAnimIndex-1].SetActive(true);
        }
    }

    //Check all playerPrefs to avoid them not being set (when unitndentified)
    private void CheckPlayerPrefs() {

        // Absent keys are seeded to 0 so later reads find an explicit value. Keys that already
        // exist are never overwritten.
        if(!PlayerPrefs.HasKey("UnlockedLevel2")) {
            PlayerPrefs.SetInt("UnlockedLevel2", 0);
        }
        if(!PlayerPrefs.HasKey("UnlockedLevel3")) {
            PlayerPrefs.SetInt("UnlockedLevel3", 0);
        }

        if(!PlayerPrefs.HasKey("UnlockedLevel4")) {
            PlayerPrefs.SetInt("UnlockedLevel4", 0);
        }

        if(!PlayerPrefs.HasKey("UnlockedLevel5")) {
            PlayerPrefs.SetInt("UnlockedLevel5", 0);
        }

        if(!PlayerPrefs.HasKey("UnlockedLevel6")) {
            PlayerPrefs.SetInt("UnlockedLevel6", 0);
        }

        // GameFinished starts at 0, which is what lets the last level's unlock animation play in
        // UnlockedLevels.
        if(!PlayerPrefs.HasKey("GameFinished")) {
            PlayerPrefs.SetInt("GameFinished", 0);
        }
    }

    //Sets the number of stars on the interface for all levels
    private void StarsForEachLevel() {
        //Sets all stars to the normal mode - empty star
        for (int i = 0; i < starsLevel1.Length; i++) {
            // All six star arrays must be at least as long as starsLevel1. starsSprites[0] is the
            // empty star and starsSprites[1] is the golden one. Every star is reset first, so only
            // the earned ones end up golden.
            starsLevel1[i].sprite = starsSprites[0];
            starsLevel2[i].sprite = starsSprites[0];
            starsLevel3[i].sprite = starsSprites[0];
            starsLevel4[i].sprite = starsSprites[0];
            starsLevel5[i].sprite = starsSprites[0];
            starsLevel6[i].sprite = starsSprites[0];
        }

        for (int i = 1; i <= 6; i++ ) {
            //Load the stars for eack level
            string starsName = string.Format("levelStars{0}", i);
            // A missing key reads as 0, and any value other than 1, 2 or 3 leaves all three stars
            // empty. For example, a value of 2 fills stars 0 and 1.
            int levelStars = PlayerPrefs.GetInt(starsName);

            //Set stars
            switch (i)
            {
                case 1:
                    switch (levelStars)
                    {
                        case 1:
                            starsLevel1[0].sprite = starsSprites[1];
                            break;
                        case 2:
                            starsLevel1[0].sprite = starsSprites[1];
                            starsLevel1[1].sprite = starsSprites[1];
                            break;
                        case 3:
                            starsLevel1[0].sprite = starsSprites[1];
                            starsLevel1[1].sprite = starsSprites[1];
                            starsLevel1[2].sprite = starsSprites[1];
                            break;
                        default:
                            break;
                    }
                    break;
                case 2:
                    switch (levelStars)
                    {
                        case 1:
                            starsLevel2[0].sprite = starsSprites[1];
                            break;
                        case 2:
                            starsLevel2[0].sprite = starsSprites[1];
                            starsLevel2[1].sprite = starsSprites[1];
                            break;
                        case 3:
                            starsLevel2[0].sprite = starsSprites[1];
                            starsLevel2[1].sprite = starsSprites[1];
                            starsLevel2[2].sprite = starsSprites[1];
                            break;
                        default:
                            break;
                    }
                    break;
                case 3:
                    switch (levelStars)
                    {
                        case 1:
                            starsLevel3[0].sprite = starsSprites[1];
                            break;
                        case 2:
                            starsLevel3[0].sprite = starsSprites[1];
                            starsLevel3[1].sprite = starsSprites[1];
                            break;
                        case 3:
                            starsLevel3[0].sprite = starsSprites[1];
                            starsLevel3[1].sprite = starsSprites[1];
                            starsLevel3[2].sprite = starsSprites[1];
                            break;
                        default:
                            break;
                    }
                    break;
                case 4:
                    switch (levelStars)
                    {
                        case 1:
                            starsLevel4[0].sprite = starsSprites[1];
                            break;
                        case 2:
                            starsLevel4[0].sprite = starsSprites[1];
                            starsLevel4[1].sprite = starsSprites[1];
                            break;
                        case 3:
                            starsLevel4[0].sprite = starsSprites[1];
                            starsLevel4[1].sprite = starsSprites[1];
                            starsLevel4[2].sprite = starsSprites[1];
                            break;
                        default:
                            break;
                    }
                    break;
                case 5:
                    switch (levelStars)
                    {
                        case 1:
                            starsLevel5[0].sprite = starsSprites[1];
                            break;
                        case 2:
                            starsLevel5[0].sprite = starsSprites[1];
                            starsLevel5[1].sprite = starsSprites[1];
                            break;
                        case 3:
                            starsLevel5[0].sprite = starsSprites[1];
                            starsLevel5[1].sprite = starsSprites[1];
                            starsLevel5[2].sprite = starsSprites[1];
                            break;
                        default:
                            break;
                    }
                    break;
                case 6:
                    switch (levelStars)
                    {
                        case 1:
                            starsLevel6[0].sprite = starsSprites[1];
                            break;
                        case 2:
                            starsLevel6[0].sprite = starsSprites[1];
                            starsLevel6[1].sprite = starsSprites[1];
                            break;
                        case 3:
                            starsLevel6[0].sprite = starsSprites[1];
                            starsLevel6[1].sprite = starsSprites[1];
                            starsLevel6[2].sprite = starsSprites[1];
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /*
    * Starts a new level depending the current level
    */
    public void StartLevel() {
        // The finishInfo trigger is fired before loading, and the coroutine's one-second delay
        // gives this animation time to play.
        missionInfoAnimator.SetTrigger("finishInfo");

        //Set the chosen difficulty
        difficultyManager.DifficultySelected(currentDifficulty);

        //Loads the scene of the current level
        StartCoroutine("WaitAndStartLevel");
    }

    private IEnumerator WaitAndStartLevel() {
        yield return new WaitForSeconds(1);

        // The scene name is built from the level number, so level 4 loads "Level4". A scene with
        // that name has to exist for each of the six levels.
        uIManager.Loader.LoadAsync("Level"+currentLevel);
    }

    //Gets leaderboard data to the scene, with the scores and trophy sprites
    public void GetLeaderboardData() {
        Debug.Log("Getting leaderboard data to the UI");

        // UIRanks, rankTrophyImgs, standardMedal and the leaderboardData scores and ranks must
        // each hold at least UIScores.Length entries.
        for(int i = 0; i < UIScores.Length; i++) {
            UIScores[i].text = leaderboardData.scores[i];
            UIRanks[i].text = leaderboardData.ranks[i];

            // Ranks are compared as text. Any rank other than "1", "2" or "3" leaves that row's
            // trophy and medal as they already were.
            if(UIRanks[i].text.Equals("1")) {
                FillGoldenTrophy(i);
                
            } else if(UIRanks[i].text.Equals("2")) {
                FillSilverTrophy(i);

            } else if(UIRanks[i].text.Equals("3")) {
                FillBronzeTrophy(i);
            }
        }
    }

    public void BackToMenu() {
        SceneManagement.Load("Menu");
    }

    /*
    * Set the difficulty buttons color
    */
    private void SetDifficultyButtonsColor() {
        //Save normal difficulty button properties
        normalColor = difficultyButtons[0].GetComponent<Image>().color;
        // The normal colours are read from the first button before any highlight is applied. This
        // must run before SelectMediumMode, or the stored "normal" colours would be the highlight
        // colours.
        normalOutlineColor = difficultyButtons[0].GetComponent<Outline>().effectColor;

        //Set medium mode as the default due to be the regular one
        SelectMediumMode();
    }

    /*
    * Select easy mode
    */
    public void SelectEasyMode() {

        //Set all difficulty buttons to normal
        SetNormalDifficultyButtons();

        //Set chosen difficulty mode to highlight
        difficultyButtons[0].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        difficultyButtons[0].GetComponent<Image>().color = difficultyBtnSelectedColor;
        difficultyButtons[0].GetComponent<Outline>().effectColor = difficultyOutlineSelectedColor;

        // Difficulty codes are 0 for easy, 1 for medium and 2 for hard. This value is passed to
        // DifficultySelected when the level starts.
        currentDifficulty = 0;
    }

    /*
    * Select medium mode
    */
    public void SelectMediumMode() {

        //Set all difficulty buttons to normal
        SetNormalDifficultyButtons();

        //Set chosen difficulty mode to highlight
        difficultyButtons[1].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        difficultyButtons[1].GetComponent<Image>().color = difficultyBtnSelectedColor;
        difficultyButtons[1].GetComponent<Outline>().effectColor = difficultyOutlineSelectedColor;

        currentDifficulty = 1;
    }

    /*
    * Select hard mode
    */
    public void SelectHardMode() {

        //Set all difficulty buttons to normal
        SetNormalDifficultyButtons();

        //Set chosen difficulty mode to highlight
        difficultyButtons[2].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        difficultyButtons[2].GetComponent<Image>().color = difficultyBtnSelectedColor;
        difficultyButtons[2].GetComponent<Outline>().effectColor = difficultyOutlineSelectedColor;

        currentDifficulty = 2;
    }
    
    /*
    * Set all buttors to normal color and size
    */
    private void SetNormalDifficultyButtons() {
        for(int i=0; i<difficultyButtons.Length; i++) {
            // The 1.3 scale and the highlight colours are cleared from every button before one is
            // highlighted again. That keeps only a single button highlighted.
            difficultyButtons[i].transform.localScale = Vector3.one;
            difficultyButtons[i].GetComponent<Image>().color = normalColor;
            difficultyButtons[i].GetComponent<Outline>().effectColor = normalOutlineColor;
        }
    }
    
    //Loads all player prefs
    private void LoadPlayerPrefs() {

        //Load total earned cubes
        earnedCubes.text = PlayerPrefs.GetInt("CubesPickup").ToString();
    }

    //Sets the golden trophy for the ranking position
    private void FillGoldenTrophy(int pos) {
        rankTrophyImgs[pos].sprite = goldenTrophy;
        // The standard medal is hidden and the trophy image shown in its place.
        standardMedal[pos].SetActive(false);
        rankTrophyImgs[pos].gameObject.SetActive(true);
    }

    //Sets the silver trophy for the ranking position
    private void FillSilverTrophy(int pos) {
        rankTrophyImgs[pos].sprite = silverTrophy;
        standardMedal[pos].SetActive(false);
        rankTrophyImgs[pos].gameObject.SetActive(true);
    }

    //Sets the bronze trophy for the ranking position
    private void FillBronzeTrophy(int pos) {
        rankTrophyImgs[pos].sprite = bronzeTrophy;
        standardMedal[pos].SetActive(false);
        rankTrophyImgs[pos].gameObject.SetActive(true);
    }
}

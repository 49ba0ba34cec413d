using DeltaDNA;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Counts time spent in the level and reports missionStarted and missionCompleted to DeltaDNA. The
/// time is measured from this component's Start.
/// </summary>
public class ABTest_LevelTimer : MonoBehaviour {

    public static ABTest_LevelTimer instance = null;

    private float elapsedSeconds;
    private bool timerRunning;
    private string alteredLevelName;
    private int minutes;
    private int seconds;

    public ABTest_LevelTimer()
    {
    }

    // Use this for initialization
    void Start()
    {
        // The first instance is kept. A duplicate still runs SetUp, and so sends missionStarted,
        // before its object is destroyed.
        if (instance == null)
        {
            //if not, set instance to this
            instance = this;
            instance.SetUp();
        }
        else
        {
            SetUp();
            Destroy(this.gameObject);
        }
       
    }

    // Update is called once per frame
    void Update()
    {
        
        if (timerRunning)
        {
            // Grows by scaled delta time, so the count does not advance while Time.timeScale is 0.
            elapsedSeconds += Time.deltaTime;

        }

    }
    
    
    private void SetUp()
    {
        elapsedSeconds = 0;
        timerRunning = true;

        alteredLevelName = SceneManager.GetActiveScene().name;

        if (alteredLevelName == "Level1var1")
        {
            alteredLevelName = "Level1"; //Remove the variant name, because the analytics will put it wrongly in the variant names otherwise, since the main game (control) also has level1 variations but will send that as Level1 variation1, while variant 1 in the A/B testing would also send Level1 variation1. This way we remove level 1 variations from the missions to avoid confusion (since there are no other level variations anyway) - variations will still get sent in other parameters.
        }

        LevelStarted();
    }

    // Player has started a level
    void LevelStarted()
    {
      
        if (DDNA.Instance.HasStarted) //If DDNA took longer to start, skip the analytics otherwise the game will crash
        {
            GameEvent gameEvent = new GameEvent("missionStarted");
            gameEvent.AddParam("isTutorial", false)
                .AddParam("missionName", alteredLevelName);
            DDNA.Instance.RecordEvent(gameEvent);
        }
    }

    // Player finished level
    public void LevelFinished()
    {
        if (DDNA.Instance.HasStarted)
        {
            // The timer stops only when DDNA has started. Otherwise it keeps counting.
            timerRunning = false;

            // Casting to int drops the fraction, so 135.9 seconds becomes 135.
            int elapsedTime = (int)elapsedSeconds;

            // For example, 135 s gives "2:15". Seconds are not zero-padded, so 65 s gives "1:5".
            minutes = (elapsedTime / 60);
            seconds = (elapsedTime % 60);
            string elapsedTimeString = minutes + ":" + seconds;

            GameEvent gameEvent = new GameEvent("missionCompleted");
            gameEvent.AddParam("isTutorial", false)
                .AddParam("missionName", alteredLevelName)
                .AddParam("missions_levelFinishedTimestamp", elapsedTimeString);
            if(ABTest_AdCounter.instance != null) //Only send ad count if there is an adcounter in the scene that's tracking them to avoid point values that would equal 0 - since the game is running behind LBS.
            {
                gameEvent.AddParam("ads_numberOfAds", ABTest_AdCounter.instance.AdCount);
            }
            DDNA.Instance.RecordEvent(gameEvent);
        }
    }
}

/// <summary>
///
/// Arguments:
/// hordePanel: a canvas in which the waves (wave number and timer) and the enemy counter are displayed;
/// enemyManagerObject: the object that holds the EnemyManager script;
/// radarPanel: a canvas in which the radar and a text showing the level name and the time are displayed;
/// uiResultScreen: a canvas in which the level result is displayed at the end of the level;
///
/// enemyCounterTxt: text object in which the number of enemies is shown during the levels;
/// waveNumberTxt: text object in which the number of the current wave is shown during the levels;
/// endWaveTxt: text to be displayed at the end of each wave;
/// waveTimerTxt: text to be displayed at the beginning of the waves;
///
/// spawnPoints: a variable that holds the array of spawn positions of the enemies for each wave;
/// wavesSpawnRate: the array that contains the spawn rate of the enemies for each wave,
/// it is basically the amount seconds between the spawning of enemies;
/// wavesNumberOfTotalEnemies: an array that contains the number of total enemies that should
/// be spawned for each wave;
/// timeToWaitBetweenWaves: the amount of seconds to wait before starting a new wave;
///
/// objectsSpawnPoints: a variable that holds the array of spawn positions of the objects such as healthpacks for each wave;
/// objectSpawnRate: the rate that controls the rate of spawning the objects;
/// healthPack: the gameobject prefab of the healthpack;
/// weaponsList: the weapon prefabs that can be spawned as pickups;
///
/// wave1Enemies ... wave10Enemies: the enemy prefabs to be spawned for each wave.
///
/// </summary>
/// <summary>
/// currentWave: the wave that is currently taking place,
/// starts from 0, and when it reaches 9, the game is over;
/// spawnedCount: the number of enemies spawned by the spawner in the current wave;
/// currentSpawnIndex: the index of currently spawned enemy in the wave;
/// otherEnemyCounter: to keep the number of helicopters spawned in a wave;
/// enemyManager: helps to count the number of alive enemies at any time;
/// enemy: not necessary but helps to get inherited enemy scripts, can be turned into
/// an array for different enemy types;
/// isLevelTimeRunning: this is for measuring the duration of the level.
/// </summary>

using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class ABTest_HordeModeManager : MonoBehaviour
{

    /// PUBLIC VARIABLES *** START ***
    [SerializeField]
    GameObject hordePanel;

    [Header("Scripts and objects")]
    [SerializeField]
    GameObject enemyManagerObject;
    [SerializeField]
    GameObject radarPanel;
    [SerializeField]
    GameObject uiResultScreen;

    [Header("UI elements")]
    ///waves
    [SerializeField]
    private Text enemyCounterTxt = null;
    [SerializeField]
    private Text waveNumberTxt = null;
    [SerializeField]
    private Text endWaveTxt = null;
    [SerializeField]
    private Text waveTimerTxt = null;

    /// These are the UI buttons and joysticks that need to be deactivated
    public GameObject runButton;
    public GameObject staminaButton;
    public GameObject jumputton;
    public GameObject zoomButton1;
    public GameObject zoomButton2;
    public GameObject weaponswap1;
    public GameObject weaponswap2;
    public GameObject strafearrows;
    public UIGamePlay UIMan;


    [Header("Waves")]
    [SerializeField]
    Transform[] spawnPoints;
    [SerializeField]
    float[] wavesSpawnRate;
    [SerializeField]
    int[] wavesNumberOfTotalEnemies;
    [SerializeField]
    float timeToWaitBetweenWaves;

    [Header("Objects")]
    [SerializeField]
    Transform[] objectsSpawnPoints;
    [SerializeField]
    float objectSpawnRate;
    [SerializeField]
    GameObject healthPack;
    [SerializeField]
    GameObject[] weaponsList;

    [Header("Wave 1")]
    [SerializeField]
    GameObject[] wave1Enemies;

    [Header("Wave 2")]
    [SerializeField]
    GameObject[] wave2Enemies;

    [Header("Wave 3")]
    [SerializeField]
    GameObject[] wave3Enemies;

    [Header("Wave 4")]
    [SerializeField]
    GameObject[] wave4Enemies;

    [Header("Wave 5")]
    [SerializeField]
    GameObject[] wave5Enemies;

    [Header("Wave 6")]
    [SerializeField]
    GameObject[] wave6Enemies;

    [Header("Wave 7")]
    [SerializeField]
    GameObject[] wave7Enemies;

    [Header("Wave 8")]
    [SerializeField]
    GameObject[] wave8Enemies;

    [Header("Wave 9")]
    [SerializeField]
    GameObject[] wave9Enemies;

    [Header("Wave 10")]
    [SerializeField]
    GameObject[] wave10Enemies;


    /// PUBLIC VARIABLES *** END ***

    /// PRIVATE VARIABLES *** START ***
    /// ------------------------------

    ///waves
    [SerializeField]
    int currentWave = 0;
    int spawnedCount = 0;

    public int otherEnemyCounter;

    ///enemy
    EnemyManager enemyManager;
    BaseEnemy enemy;
    Animator hordePanelAnimator;
    ///timer
    [SerializeField, ReadOnly] bool isLevelTimeRunning;
    [SerializeField, ReadOnly] float levelTimer;

    /// PRIVATE VARIABLES *** END ***

    // special shot variable
    [SerializeField] public bool isSpecialShot = false;

    [SerializeField, ReadOnly] int currentSpawnIndex = 0;

    // off-screen indicator
    private OffScreenStuff.OffScreenIndicator offScreenIndicators;

    // Use this for initialization
    void Start()
    {
        currentWave = 0;
        spawnedCount = 0;

        enemyManager = enemyManagerObject.GetComponent<EnemyManager>();

        // Sniper scenes skip the lookup here, though spawning still searches for the indicator
        // later.
        if (!SceneManagement.Name.Contains("Sniper"))
        {
            offScreenIndicators = FindObjectOfType<OffScreenStuff.OffScreenIndicator>();
        }
        isLevelTimeRunning = true;

        hordePanel = GetInactiveObject("horde_wave_panel");
        hordePanelAnimator = hordePanel.GetComponent<Animator>();

        hordePanel.SetActive(true);

        radarPanel = GetInactiveObject("radar_panel");

        // Horde_Woods keeps its controls unchanged; OnDisable uses the same check so only the
        // buttons hidden here are restored.
        if (!SceneManagement.Name.Contains("Horde_Woods"))
        {
            UIMan = Locator.Get<UIGamePlay>();
            runButton = UIMan.runButton;
            staminaButton = UIMan.staminaButton;
            jumputton = UIMan.jumputton;
            weaponswap1 = UIMan.weaponswap1;
            weaponswap2 = UIMan.weaponswap2;
            zoomButton1 = UIMan.zoomButton1;
            zoomButton2 = UIMan.zoomButton2;
            strafearrows = UIMan.strafearrows;
            //Deactivate buttons
            runButton.SetActive(false);
            staminaButton.SetActive(false);
            jumputton.SetActive(false);
            weaponswap1.SetActive(false);
            weaponswap2.SetActive(false);
            zoomButton1.SetActive(false);
            // Vehicle scenes show the strafe arrows and crosshair instead of the second zoom
            // button.
            if (!SceneManagement.Name.Contains("Vehicle"))
            {
                zoomButton2.SetActive(true);
            }
            if (SceneManagement.Name.Contains("Vehicle"))
            {
                strafearrows.SetActive(true);
                UIMan.crosshairsAim.SetActive(true);
            }
        }

        enemyCounterTxt = GetInactiveObject("enemy_counter_text").GetComponent<Text>();
        radarPanel.SetActive(false);
        enemyCounterTxt.text = "0";
        // A two-second delay before the first wave countdown begins.
        Invoke("InitialWait", 2);
    }

    GameObject GetInactiveObject(string objectName)
    {

        // FindObjectsOfTypeAll also returns inactive objects, which GameObject.Find skips; returns
        // the first name match or null.
        Transform[] testObjects = Resources.FindObjectsOfTypeAll<Transform>();
        Debug.LogFormat("Number of objects: {0}", testObjects.Length);
        for (int i = 0; i < testObjects.Length; i++)
        {
            if (testObjects[i].name == objectName)
            {
                Debug.LogFormat("{0} found", objectName);
                return testObjects[i].gameObject;
            }
        }
        Debug.LogFormat("{0} not found", objectName);
        return null;
    }

    // Update is called once per frame
    void Update()
    {
        if (isLevelTimeRunning)
        {
            levelTimer += Time.deltaTime;
        }
        // Special shot is enabled only while exactly one tracked enemy is alive.
        if (enemyManager.Enemies.Length == 1)
        {
            isSpecialShot = true;
        } else
        {
            isSpecialShot = false;
        }
    }

    // has not been used
    void RecordLevelNotCompleted()
    {
        string levelName = UIInformationManager.Instance.m_LevelText.text;
        string analyticsKey = "Level" + levelName + "Not Completed";

        var metrics = new System.Collections.Generic.Dictionary<string, object>();
        metrics.Add("NumberOfDeaths", AnalyticsManager.Instance.m_NumberOfDeaths);
        metrics.Add("NumberOfDeathWatches", AnalyticsManager.Instance.m_NumberOfDeathWatches);
        metrics.Add("NumberOfAmmoWatches", AnalyticsManager.Instance.m_NumberOfAmmoWatches);
        metrics.Add("TimeOnLevel", levelTimer);
        Analytics.CustomEvent(analyticsKey, metrics);
    }

    void InitialWait()
    {
        Debug.Log("Initial wait");
        StartCoroutine("Counter");
    }

    void EnemySpawnerActivate()
    {
        GameObject spawnedObject = Instantiate(GetCurrentWaveEnemies());
        Debug.LogFormat("enemy type: {0}",spawnedObject.name);

        Vector3 randomPosition = spawnPoints[Random.Range(0, spawnPoints.Length)].position;

        // Helicopters are told apart by prefab name; they skip the NavMesh placement and the
        // enemy-manager list and are counted in otherEnemyCounter instead.
        if (!spawnedObject.name.Contains("Helicopter"))
        {
            spawnedObject.transform.rotation = Quaternion.Euler(0, 270, 0);
            UnityEngine.AI.NavMeshAgent navmesh = spawnedObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
            // Warp places the agent onto the NavMesh at the spawn point; setting the position
            // directly can leave it off the mesh.
            navmesh.Warp(randomPosition);
            spawnedObject.transform.SetParent(enemyManagerObject.transform);

            enemy = spawnedObject.GetComponent<Enemy>();
            // Large follow and listen distances make every spawned enemy react to the player
            // anywhere on the map.
            enemy.distance.follow = 1000;
            enemy.distance.listen = 1000;

            // The indicator may not exist yet at Start, and Sniper scenes skip the lookup there,
            // so it is searched again on each spawn.
            if (offScreenIndicators == null)
            {
                offScreenIndicators = FindObjectOfType<OffScreenStuff.OffScreenIndicator>();
            }
            if (offScreenIndicators)
            {
                offScreenIndicators.AddIndicator(spawnedObject.transform, 0);
                Debug.Log("AddEnemyToOffScreen.......................");
            }

            // The list is rebuilt after parenting so the new enemy is counted in the number shown
            // below.
            enemyManager.FindEnemies();
            enemyManager.SetEnemies();
        } else
        {
            spawnedObject.SetActive(true);
            // Helicopters get a random whole-number height from 0 to 7 above the spawn point.
            randomPosition.y = Random.Range(0, 8);
            spawnedObject.transform.position = randomPosition;
            otherEnemyCounter += 1;
        }
        spawnedCount++;
        enemyCounterTxt.text = enemyManager.Enemies.Length.ToString();
    }

    GameObject GetCurrentWaveEnemies()
    {
        switch (currentWave)
        {
            case 0:
                return wave1Enemies[Random.Range(0, wave1Enemies.Length)];
            case 1:
                return wave2Enemies[Random.Range(0, wave2Enemies.Length)];
            case 2:
                return wave3Enemies[Random.Range(0, wave3Enemies.Length)];
            case 3:
                return wave4Enemies[Random.Range(0, wave4Enemies.Length)];
            case 4:
                return wave5Enemies[Random.Range(0, wave5Enemies.Length)];
            case 5:
                return wave6Enemies[Random.Range(0, wave6Enemies.Length)];
            case 6:
                return wave7Enemies[Random.Range(0, wave7Enemies.Length)];
            case 7:
                return wave8Enemies[Random.Range(0, wave8Enemies.Length)];
            case 8:
                return wave9Enemies[Random.Range(0, wave9Enemies.Length)];
            case 9:
                return wave10Enemies[Random.Range(0, wave10Enemies.Length)];
            // Any index outside 0 to 9 falls back to the wave 1 enemy set.
            default:
                return wave1Enemies[Random.Range(0, wave1Enemies.Length)];
        }
    }



    //keeps track of the total number of enemies, and then starts the WaitForNewWave coroutine
    IEnumerator EnemyCounter()
    {
        yield return new WaitForSeconds(3);
        while (true)
        {
            // Polls one second slower than the spawn rate, e.g. a rate of 2 checks every 3
            // seconds; the rate is read each pass, so it follows the wave change.
            yield return new WaitForSeconds(wavesSpawnRate[currentWave] + 1.0f);

            enemyManager.FindEnemies();
            enemyCounterTxt.text = enemyManager.Enemies.Length.ToString();

            // The wave ends only when no tracked enemies remain, no helicopter is counted as
            // alive, and the full quota has been spawned; the index check keeps a momentary empty
            // list before the last spawn from ending the wave early.
            if (enemyManager.Enemies.Length == 0 && otherEnemyCounter == 0 && currentSpawnIndex >= wavesNumberOfTotalEnemies[currentWave])
            {
                StartCoroutine("WaitForNewWave");
                // Stopping by name ends this coroutine instance, so the check does not start
                // WaitForNewWave a second time on the next tick.
                StopCoroutine("EnemyCounter");
            }
        }
    }


    IEnumerator SpawnController() //handles spawning of the enemies for each wave
    {
        {
            StartCoroutine("EnemyCounter");
            currentSpawnIndex++;
            EnemySpawnerActivate();
        }
        while (true)
        {
            yield return new WaitForSeconds(wavesSpawnRate[currentWave]);
            Debug.Log("CURRENT WAVE " + currentWave);
            // spawnedCount already includes the immediate first spawn, so a quota of 5 gives one
            // immediate spawn plus four timed ones.
            if (spawnedCount < wavesNumberOfTotalEnemies[currentWave])
            {
                currentSpawnIndex++; //updating current spawned index
                EnemySpawnerActivate();
            }
            else
            {
                Debug.Log("The wave has finished spawning");
                // Stopping before starting keeps only one pickup loop running when a later wave
                // finishes spawning.
                StopCoroutine("SpawnObjects");
                StartCoroutine("SpawnObjects");
                StopCoroutine("SpawnController");
            }
        }
    }



    //Starts when an enemy wave is cleared and then starts the new enemy wave.
    IEnumerator WaitForNewWave()
    {
        hordePanelAnimator.SetTrigger("finishWave");
        yield return new WaitForSeconds(0.3f);

        if (this.endWaveTxt == null) this.endWaveTxt = GetInactiveObject("end_wave_text").GetComponent<Text>();
        this.endWaveTxt.text = "End of wave " + (currentWave + 1);
        yield return new WaitForSeconds(timeToWaitBetweenWaves);

        // Reset before the next wave so the end-of-wave check needs the new wave's quota to be
        // reached again.
        currentSpawnIndex = 0;

        // Waves are numbered 0 to 9, so after wave index 9 (shown as wave 10) the level ends
        // instead of advancing.
        if (currentWave < 9)
        {
            currentWave += 1;
            if (FindObjectOfType<LevelAnalytics>())
            {
                LevelAnalytics levelAnalytics = FindObjectOfType<LevelAnalytics>();
                // The analytics component stores a 1-based wave number, e.g. index 2 is reported
                // as 3.
                levelAnalytics.waves = currentWave + 1;
            }
            spawnedCount = 0;
            Debug.Log("The new wave has begunnnnn");
            StartCoroutine("Counter");
            StopCoroutine("WaitForNewWave");
        }
        else
        {
            Debug.Log("The game has finished");
            isLevelTimeRunning = false;
            StopCoroutine("SpawnObjects");
            StopCoroutine("SpawnController");
            StopCoroutine("EnemyCounter");

            if (ABTest_HordeModeEventRecorder.instance != null)
            {
                ABTest_HordeModeEventRecorder.instance.HordeModeFinished();
            }


            string levelName = UIInformationManager.Instance.m_LevelText.text;
            string analyticsKey = "Level" + levelName + "Completed";
            var metrics = new System.Collections.Generic.Dictionary<string, object>();
            metrics.Add("NumberOfDeaths", AnalyticsManager.Instance.m_NumberOfDeaths);
            metrics.Add("NumberOfDeathWatches", AnalyticsManager.Instance.m_NumberOfDeathWatches);
            metrics.Add("NumberOfAmmoWatches", AnalyticsManager.Instance.m_NumberOfAmmoWatches);
            metrics.Add("TimeToFinishLevel", levelTimer);
            Analytics.CustomEvent(analyticsKey, metrics);

            if (FindObjectOfType<LevelAnalytics>())
            {
                LevelAnalytics levelAnalytics = FindObjectOfType<LevelAnalytics>();
                levelAnalytics.isLevelfinished = true;
                levelAnalytics.SendAnalytics();
            }
            StartCoroutine("OpenResultScreen");
            StopCoroutine("WaitForNewWave");
        }
    }


    IEnumerator OpenResultScreen()//starts after the method above and opens the result panel
    {
        // Real-time wait, so the result screen still opens if game time has been slowed or paused.
        yield return new WaitForRealSeconds(3);

        StartResultScreen();
    }

    void StartResultScreen()
    {
        //set the "levelend" flag to true in the PointSystemManager (so that no new extraz increases are given)
        PointSystemManager pointSystemMan = Locator.Get<PointSystemManager>();
        if (!pointSystemMan) { return; }
        pointSystemMan.levelEndTriggered = true;
        if (!pointSystemMan.levelcomplete) { return; }
        pointSystemMan.SetTimeBonusPoints();

        // Open Game Result Screen
        ResultScreenController results = Locator.Get<ResultScreenController>();
        if (!results) { return; }
        results.Open();
        // Cleared after opening so a second call does not reopen the result screen or re-add the
        // time bonus.
        pointSystemMan.levelcomplete = false;             

    }

    IEnumerator SpawnObjects()
    {
        while (true)
        {
            yield return new WaitForSeconds(objectSpawnRate);
            // Each tick has a one-in-three chance each of nothing, a health pack, or a random
            // weapon.
            switch (Random.Range(0, 3))
            {
                case 0:
                    break;
                case 1:
                    GameObject itemToSpawn = Instantiate(healthPack);
                    Vector3 spawnPosition = objectsSpawnPoints[Random.Range(0, objectsSpawnPoints.Length)].position;

                    // Offset only along x by up to 5.5 units so items around the same point do not
                    // stack.
                    itemToSpawn.transform.position = new Vector3(spawnPosition.x + Random.Range(0.0f, 5.5f), spawnPosition.y, spawnPosition.z);
                    break;
                case 2:
                    GameObject weaponItem = Instantiate(weaponsList[Random.Range(0, weaponsList.Length)]);
                    spawnPosition = objectsSpawnPoints[Random.Range(0, objectsSpawnPoints.Length)].position;

                    weaponItem.transform.position = new Vector3(spawnPosition.x + Random.Range(0.0f, 5.5f), spawnPosition.y, spawnPosition.z);
                    break;
            }
        }
    }


    IEnumerator Counter()
    {
        hordePanelAnimator.SetTrigger("startWave");

        if (this.waveNumberTxt == null) this.waveNumberTxt = GetInactiveObject("wave_number_text").GetComponent<Text>();
        this.waveNumberTxt.text = (currentWave + 1).ToString();

        yield return new WaitForSeconds(0.5f);

        if (this.waveTimerTxt == null) this.waveTimerTxt = GetInactiveObject("wave_timer_text").GetComponent<Text>();

        // Shows 3, 2, 1, 0 one second each, so spawning starts about 4.5 seconds after the wave is
        // announced.
        for (int i = 3; i >= 0; i--)
        {
            this.waveTimerTxt.text = i.ToString();
            yield return new WaitForSeconds(1.0f);
        }

        hordePanelAnimator.SetTrigger("finishCounter");

        StartCoroutine("SpawnController");

        if (ABTest_HordeModeEventRecorder.instance != null)
        {
            // Reports the 1-based wave number once the countdown is over and spawning has started.
            ABTest_HordeModeEventRecorder.instance.EnterWave(currentWave + 1);
        }
    }

    public void OnDisable()
    {

        if (hordePanel) hordePanel.SetActive(false);
        // Restores the radar and the gameplay buttons that Start hid, in reverse of its setup.
        radarPanel.SetActive(true);
        //activate the gameplay buttons
        if (!SceneManagement.Name.Contains("Horde_Woods"))
        {
            runButton.SetActive(true);
            staminaButton.SetActive(true);
            jumputton.SetActive(true);
            weaponswap1.SetActive(true);
            weaponswap2.SetActive(true);
            zoomButton1.SetActive(true);
            zoomButton2.SetActive(false);
            strafearrows.SetActive(false);
        }
    }
}

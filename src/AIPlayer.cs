/*
 * Drives an FPS player character without input. While isActive is true, Update rescans the scene
 * for reachable pickups and Enemy objects and keeps squared distances to the closest of each.
 * States then picks an AIState, which steers the NavMeshAgent and sets the active weapon's aiFire
 * flag. Timer answers gameplay popups (revive, ammo reward, result screen) so a run continues
 * unattended, and it records deaths. Log text goes to a local HTML file and, batched by PostLog,
 * to a server by form posts, together with PNG screenshots. InitParameters must run after isActive
 * becomes true, because Timer, Update and States use the references it caches.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// Artificial Intelligence Behaviour for FPS character
/// </summary>
public class AIPlayer : MonoBehaviour {

    #region AI States
    /// <summary>
    /// States' switch runs a per-frame action for Idle, 寍, Attack, 峳, 峵 and 島. Update handles 峷, 峸,
    /// 峹 and 峺: each walks to one kind of pickup and falls back to Idle once the agent is within 1
    /// unit of its destination.
    /// </summary>
    public enum AIState { Idle,
        寍,
        Attack,
        峳,
        Reload,
        峴,
        娥,
        峵,
        島,
        峷,
        峸,
        峹,
        峺
    };
    #endregion
    #region Param Fields

    /// <summary>
    /// Compared in States with distanceToTarget, which is the agent's remaining path length and not
    /// a squared value. At 350, a target whose path is longer than 350 units leaves the AI Idle. It
    /// is also drawn as a gizmo sphere.
    /// </summary>
    [Header("Configuration")]
    [Space(10)]
    [Range(100, 500)]
    [SerializeField]
    float listenRadius = 350f;
    /// <summary>
    /// Used two ways. States compares it with the path length, so a target within 25 units of path
    /// gives Attack. Shoot squares it (625 for 25) and compares that with the squared straight-line
    /// distanceToEnemy.
    /// </summary>
    [Range(10, 200)]
    [SerializeField]
    public float attackRadius = 25f;
    /// <summary>
    /// Upper bound for Random.Range(0, rechargeWeapon) when the active weapon is empty; a roll of 0
    /// switches to 島. At 2 that is one chance in two. At 0 or 1, Unity's integer Range always
    /// returns 0, so the switch happens every time.
    /// </summary>
    [Range(0, 6)]
    [SerializeField]
    int rechargeWeapon = 2; //rechange Ammo if not a bullet is left, 
    /// <summary>
    /// speed, angularSpeed, acceleration and stopDistance are copied onto the NavMeshAgent every
    /// active frame, so a change at run time takes effect on the next Update.
    /// </summary>
    [SerializeField]
    float speed = 3.5f;
    [SerializeField]
    float angularSpeed = 120f;
    [SerializeField]
    float acceleration = 8f;
    [SerializeField]
    float stopDistance = 1f;
    /// <summary>
    /// The states rewrite this value. Pickup states set 0 so the agent reaches the item; Shoot sets
    /// 1 at close range, or stopDistanceMax once an enemy is confirmed.
    /// </summary>
    [SerializeField]
    float stopDistanceMin = 4f;
    [SerializeField]
    float stopDistanceMinMelee = 1f;
    /// <summary>
    /// States recomputes this every frame (stopDistanceMinMelee or 1), so the inspector value only
    /// holds until the first States call. Shoot uses it as the melee reach and as the new
    /// stopDistance.
    /// </summary>
    [SerializeField]
    float stopDistanceMax = 10f;
    [SerializeField]
    float zPosOffset = 2f;
    /// <summary>
    /// States squares this into pickupProximityQ because the pickup distances are squared. With 10,
    /// a pickup counts as near within 10 units (squared 100).
    /// </summary>
    [SerializeField]
    float PickupProximity = 10f;
    /// <summary>
    /// Compared directly with the squared cube distance, so 5 allows cubes within about 2.24 units.
    /// </summary>
    [SerializeField]
    float minimalSquareDistanceToDroppedCube = 5f;
    /// <summary>
    /// Compared directly with fpsPlayer.hitPoints in States and GetItem.
    /// </summary>
    [SerializeField]
    int minimumHealth = 1; //Minimum percentage of health that the AI will search for items to get health
    /// <summary>
    /// States compares the squared distanceToEnemy both with this value and with its square. With
    /// 400, pickups are allowed only when the closest enemy is more than 400 units away (squared
    /// 160000). Attack is set when the squared distance is below 400 (within 20 units), and again,
    /// when a target exists, when it is below 160000.
    /// </summary>
    [SerializeField]
    float safeMinimumDistance = 400f; //Minimun distance to the last player to catch health pack or ammo
    [Range(0, 1.5f)]
    [SerializeField]
    public float inaccuracy = .1f;
    /// <summary>
    /// How long getHit stays true after the last UnderAttack call; each new call restarts the wait.
    /// </summary>
    [SerializeField]
    public float UnderAttackTime = 2f;
    [Header("AI internal")]
    [Space(10)]
    bool warningFlag = true;
    /// <summary>
    /// Seconds RetreatTime waits before it sends the agent back toward the target and allows
    /// another retreat. retreatMaxDistance below sets how far the retreat point lies from the
    /// current position.
    /// </summary>
    [SerializeField]
    float retreatMaxTime = 4f;
    [SerializeField]
    float retreatMaxDistance = 5f;
    /// <summary>
    /// Seconds of TargetNoLocked in Attack, counted by LimitTargetYPos, before the state changes to
    /// 峳.
    /// </summary>
    [SerializeField]
    float timeNoLockMax = 5f;
    /// <summary>
    /// Shoot squares this (16 for 4) and compares it with the squared distanceToEnemy when its ray
    /// hits nothing. Both outcomes of that test clear aiFire.
    /// </summary>
    [SerializeField]
    float stuckDistance = 4f;
    [SerializeField]
    float lookTargetOffset = .5f;
    /// <summary>
    /// Local-space offset that Update applies with Transform.Translate, with the agent switched
    /// off. This happens when a partial path is found while the AI is within 1 unit of a navmesh
    /// edge and edgePush is on. The defaults move 1 up and 1 forward.
    /// </summary>
    [SerializeField]
    float jumpForceY = 1f;
    [SerializeField]
    float jumpForceZ = 1f;
    /// <summary>
    /// Path length from NavMeshAgent.remainingDistance. States copies it while a target exists and
    /// the agent is enabled; RetreatTime sets it to Infinity.
    /// </summary>
    [SerializeField]
    [ReadOnlyAttribute]
    float distanceToTarget = Mathf.Infinity;
    /// <summary>
    /// This and the other pickup and enemy distances hold squared straight-line distances as
    /// running minima. UpdateDistanceToGOs only lowers them, so they are reset to Infinity whenever
    /// the remembered closest object disappears or the target is lost.
    /// </summary>
    [SerializeField]
    [ReadOnlyAttribute]
    float distanceToHealthPickup = Mathf.Infinity;
    [SerializeField]
    [ReadOnlyAttribute]
    float distanceToAmmoPickup = Mathf.Infinity;
    float distanceToWeaponPickup = Mathf.Infinity;
    [SerializeField]
    [ReadOnlyAttribute]
    float distanceToEnemy = Mathf.Infinity;
    [SerializeField]
    [ReadOnlyAttribute]
    float distanceToDroppedCubes = Mathf.Infinity;
    float targetRefreshInterval = 0.2f;
    /// <summary>
    /// Sign table for Movement's last retreat option. A random index of 0 or 1 picks +1 or -1 on
    /// the world x axis.
    /// </summary>
    [HideInInspector]
    public int[] ways = new int[] { 1, -1 };
    Vector3 destinationPoint;
    /// <summary>
    /// Nine trigger cells that GlobalPoints builds around the player. States and Shoot read only
    /// the tags of cell 0 (one gridSize ahead) and cell 8 (the player's own position).
    /// </summary>
    [SerializeField]
    [ReadOnlyAttribute]
    private GameObject[] gridObjects = new GameObject[9];
    /// <summary>
    /// Movement treats a null entry as a free cell; this class reads only indexes 2 and 6.
    /// </summary>
    [SerializeField]
    [ReadOnlyAttribute]
    public GameObject[] detectionArray = new GameObject[9];
    /// <summary>
    /// Paired with gridObjectsZ, gives each cell's offset in gridSize units, clockwise from ahead:
    /// 0 ahead, 1 ahead-right, 2 right, 3 behind-right, 4 behind, 5 behind-left, 6 left, 7
    /// ahead-left, 8 centre. The offsets follow the grid's own axes, which Update turns to the
    /// player's forward.
    /// </summary>
    float[] gridObjectsX = new float[] { 0f, 1f, 1f, 1f, 0f, -1f, -1f, -1f, 0f };
    float[] gridObjectsZ = new float[] { 1f, 1f, 0f, -1f, -1f, -1f, 0f, 1f, 0f };
    /// <summary>
    /// InitPickups refills this with only the objects that have a complete navmesh path from the
    /// player and lie less than 100 units above or below it.
    /// </summary>
    [SerializeField]
    [ReadOnlyAttribute]
    private List<GameObject> healthPickups = new List<GameObject>();
    [SerializeField]
    [ReadOnlyAttribute]
    private List<GameObject> ammoPickups = new List<GameObject>();
    [SerializeField]
    [ReadOnlyAttribute]
    private List<GameObject> weaponPickups = new List<GameObject>();
    [SerializeField]
    [ReadOnlyAttribute]
    private List<GameObject> droppedCubesPickups = new List<GameObject>();
    [SerializeField]
    [ReadOnlyAttribute]
    private bool canRetreat = true;
    /// <summary>
    /// Added to the position so Shoot's ray starts one unit above the pivot.
    /// </summary>
    [SerializeField]
    Vector3 heightOffset = new Vector3(0, 1, 0);
    [SerializeField]
    float lateralDistance = 2f;
    /// <summary>
    /// Spacing and footprint of the grid cells. States also compares the squared enemy distance
    /// with gridSize squared as a close-range threshold.
    /// </summary>
    [SerializeField]
    float gridSize = 1f;
    private string logMessage = string.Empty;
    /// <summary>
    /// Set by CreateHTMLDocument, then overwritten with a fixed relative folder by the screenshot
    /// coroutines. CreateEntry uses playerAIFilePath, which is fixed once in CreateHTMLDocument.
    /// </summary>
    private string playerAIDirectory = string.Empty;
    private string playerAIFilePath = string.Empty;
    private string htmlText = string.Empty;
    [SerializeField]
    bool edgePush = true;
    /// <summary>
    /// States recomputes this every frame; every pickup rule except the first-weapon one requires
    /// it.
    /// </summary>
    [SerializeField]
    [ReadOnlyAttribute]
    bool isSafeToPickup = true;
    /// <summary>
    /// SelectWeapon clears this the first time it finds a ranged weapon with more than 10
    /// bulletsLeft. While it is set, a melee-armed AI heads for a nearby weapon pickup ahead of the
    /// other pickup rules.
    /// </summary>
    [SerializeField]
    [ReadOnlyAttribute]
    bool isFirstTimeWeapon = true;
    [SerializeField]
    [ReadOnlyAttribute]
    List<Weapon> weapons;
    /// <summary>
    /// Seconds between recorded deaths. Timer appends to it along with deathPlaces and a marker
    /// GameObject for each death.
    /// </summary>
    [SerializeField]
    [ReadOnlyAttribute]
    List<float> deathTimes= new List<float>();
    [SerializeField]
    [ReadOnlyAttribute]
    List<Vector3> deathPlaces = new List<Vector3>();
    [SerializeField]
    [ReadOnlyAttribute]
    List<float> deathPlacesDistance = new List<float>();
    [SerializeField]
    [ReadOnlyAttribute]
    List<Vector3> ammoPlaces = new List<Vector3>();
    [SerializeField]
    [ReadOnlyAttribute]
    List<float> ammoPlacesDistance = new List<float>();
    [SerializeField]
    [ReadOnlyAttribute]
    float lowestDieTime = Mathf.Infinity;
    [SerializeField]
    [ReadOnlyAttribute]
    List<GameObject> deathPlacesObjects = new List<GameObject>();
    [SerializeField]
    [ReadOnlyAttribute]
    List<float> TimeBetweenAmmos = new List<float>();

    string messageBase = string.Empty;
    #endregion

    #region Updates Fields
    /// <summary>
    /// UpdateDistanceToGOs sets this to the closest Enemy by squared distance. It compares equal to
    /// null once that object is destroyed, and Update treats that as a lost target.
    /// </summary>
    [SerializeField]
    [ReadOnlyAttribute]
    public Transform target; // target to aim for

    /// <summary>
    /// GlobalPoints creates this on the first active frame; after that it is moved and turned with
    /// the player every Update.
    /// </summary>
    GameObject grid;
    //Physics variables
    Rigidbody rb;
    GameObject playerCamera;
    InputControl ic;
    Movement mo;
    GameObject snapAimeObject;
    GameObject FPSWeapons;
    PlayerWeapons playerWeapons;
    /// <summary>
    /// Assigned only in the Attack case of States, so it stays null until the first Attack; other
    /// states guard it with if (weapon).
    /// </summary>
    Weapon weapon;
    FPSPlayer fpsPlayer;

    [ReadOnlyAttribute]
    [SerializeField]
    GameObject RaycastHitObject;

    /// <summary>
    /// Form endpoints used by InitData, PostData, DeletePlayerAILog and the screenshot uploads.
    /// </summary>
    [Header("AI Server")]
    [Space(10)]
    public string initDataURL = "http://playtest.example/PlayerAI/InitLog.php";
    public string postDataURL = "http://playtest.example/PlayerAI/WriteLog.php";
    public string deleteDataURL = "http://playtest.example/PlayerAI/DeletePreviousLog.php";
    public string screenShotURL = "http://playtest.example/PlayerAI/Screenshot2.php";
    string imagesURL = "http://playtest.example/PlayerAI/upload/";
    /// <summary>
    /// Address of the uploaded screenshot, rebuilt by InitPlayerAILog and TestUtility from the
    /// identifier, version and ReadLoadBVC.BVC. It matches the file name TakeScreenshot uploads
    /// under.
    /// </summary>
    public string screenShot = string.Empty;
    /// <summary>
    /// Sent as the file field with every server request. DeletePlayerAILog, started in Awake, uses
    /// the value it has at that point, before any InitPlayerAILog call.
    /// </summary>
    public string LogName = "PlayerAIData_3.html";
    public string log = "No log added";
    /// <summary>
    /// Batch interval in seconds for PostLog; SendLogTime raises the flag at this interval.
    /// </summary>
    public float sendTime = 5f;
    /// <summary>
    /// While this is true, TestUtility counts play time. It is cleared when the 20-minute limit
    /// fires, so the final report is written once.
    /// </summary>
    public bool forceEnd = true;

    //local variables
    [ReadOnlyAttribute]
    [SerializeField]
    GameObject UI;
    string requestURL = string.Empty;
    /// <summary>
    /// Text that PostLog holds between sends.
    /// </summary>
    string pendingLog = string.Empty;
    /// <summary>
    /// Taken from the same UI child (child 12 of child 0) as IAPPopup, so both fields refer to one
    /// object.
    /// </summary>
    [ReadOnlyAttribute]
    [SerializeField]
    GameObject removeAdsPopup;  // Real value
    [SerializeField]
    [ReadOnlyAttribute]
    GameObject saveMePopup; // Real value
    [ReadOnlyAttribute]
    [SerializeField]
    GameObject rateUsPopup; // Real value
    [SerializeField]
    [ReadOnlyAttribute]
    GameObject IAPPopup; // real value
    [ReadOnlyAttribute]
    [SerializeField]
    GameObject powerUpPopup; // Real Value
    [SerializeField]
    [ReadOnlyAttribute]
    UIRemoveAdsGameplay IAPSave;
    [SerializeField]
    [ReadOnlyAttribute]
    SaveLifeScript saveLifeScript;
    [SerializeField]
    [ReadOnlyAttribute]
    GameObject earnAmmoPopup;
    [SerializeField]
    [ReadOnlyAttribute]
    EarnAmmoScript earnAmmoScript;
    [ReadOnlyAttribute]
    [SerializeField]
    GameObject UIResultScreen; // real value
    [ReadOnlyAttribute]
    [SerializeField]
    GameObject continueButton;  // Real value
    [ReadOnlyAttribute]
    [SerializeField]
    ResultScreenController resultScreenController;
    /// <summary>
    /// Absolute height difference to the target, set by LimitTargetYPos. Update only turns the body
    /// and camera toward the target while this is below 4.
    /// </summary>
    [SerializeField]
    float deltaYpos;
    float distanceHeigt;
    float weaponHeightDifference;
    float ammoHeightDifference;
    float cubeHeightDifference;
    GameObject AIPlayerObject;
    AIPlayerPersistent botManager;
    Scene currentScene;
    string sceneName;
    /// <summary>
    /// All Enemy objects that InitPickups finds, with no reachability filter.
    /// </summary>
    [SerializeField]
    [ReadOnlyAttribute]
    GameObject[] enemies;
    /// <summary>
    /// Public switch. Start clears it, and nothing in Update runs until something sets it true.
    /// </summary>
    [SerializeField]
    [ReadOnlyAttribute]
    public bool isActive;
    [ReadOnlyAttribute]
    [SerializeField]
    bool isMelee;
    /// <summary>
    /// Timer sets this when the save-me or remove-ads popup shows, and clears it in the same call
    /// after reviving.
    /// </summary>
    [ReadOnlyAttribute]
    [SerializeField]
    bool isDead;
    [ReadOnlyAttribute]
    [SerializeField]
    bool needAmmo;
    [SerializeField]
    [ReadOnlyAttribute]
    bool IAPdead;
    [SerializeField]
    [ReadOnlyAttribute]
    bool resultScreenOpen;
    [SerializeField]
    [ReadOnlyAttribute]
    bool currentWeaponNoEmpty;
    /// <summary>
    /// True while Shoot's ray does not confirm an enemy; LimitTargetYPos turns a long enough run of
    /// it into 峳.
    /// </summary>
    [SerializeField]
    [ReadOnlyAttribute]
    bool TargetNoLocked;
    /// <summary>
    /// Inspector copy of weapon.aiFire, taken at the start of each active frame.
    /// </summary>
    [ReadOnlyAttribute]
    [SerializeField]
    bool aiFire;
    /// <summary>
    /// UnderAttack sets this and ImUnderAttack clears it. While it is true, States skips every
    /// pickup rule except the first-weapon one, and goes to Attack when a target exists.
    /// </summary>
    [ReadOnlyAttribute]
    public bool getHit = false;

    /// <summary>
    /// Unit direction to the target, refreshed only in Attack with deltaYpos below 4. Shoot casts
    /// along it, so outside that case the ray uses the last stored direction.
    /// </summary>
    Vector3 fwd;
    Vector3 lookTarget = Vector3.zero;

    //Pickups
    bool canLookForTarget = true;
    [ReadOnlyAttribute]
    public AIState aiState;
    float pickupProximityQ;
    /// <summary>
    /// Shared NavMeshPath that every CalculatePath call in this class overwrites; DrawNavmeshPath
    /// colours by whatever it holds.
    /// </summary>
    NavMeshPath path;
    /// <summary>
    /// GetItem seeks ammo when bulletsLeft falls below this percentage of ammo. With 25 and ammo
    /// 40, that means below 10.
    /// </summary>
    [SerializeField]
    int minimumAmmoPercentage = 25;
    Coroutine dieCounterCoroutine;
    Coroutine retreatCounter;
    /// <summary>
    /// Kept so UnderAttack can stop the previous wait before starting a new one.
    /// </summary>
    Coroutine UnderAttackCoroutine;
    [SerializeField]
    [ReadOnlyAttribute]
    float timeNoLock;
    [SerializeField]
    [ReadOnlyAttribute]
    GameObject closestHeathPickup;
    [SerializeField]
    [ReadOnlyAttribute]
    GameObject closestAmmoPickup;
    [ReadOnlyAttribute]
    [SerializeField]
    GameObject closestWeaponPickup;
    [SerializeField]
    [ReadOnlyAttribute]
    GameObject closestDroppedCubePickup;
    [SerializeField]
    [ReadOnlyAttribute]
    GameObject closestEnemy;
    [ReadOnlyAttribute]
    [SerializeField]
    bool AIPathBlocked;
    [SerializeField]
    [ReadOnlyAttribute]
    bool AIIsOnOffMeshLink;
    //Auxiliar Objects
    [SerializeField]
    bool useDummyTarget;
    /// <summary>
    /// DrawNavmeshPath moves and colours this marker when useDummyTarget is on. The marker must
    /// then be assigned, and dummyTargetColor must hold at least three colours (complete, partial,
    /// invalid).
    /// </summary>
    GameObject dummyTarget;
    [SerializeField]
    Color[] dummyTargetColor;
    [SerializeField]
    [ReadOnlyAttribute]
    float remainingDistanceToTarget;

    [SerializeField]
    [ReadOnlyAttribute]
    Vector3 initPos;
    float targetRefreshTimer = 0;
    /// <summary>
    /// Starts at -1 so the first UpdateTargets call is never skipped as a repeat within the same
    /// frame.
    /// </summary>
    int timeFrame = -1;
    #endregion

    #region FPS Stadistics update fields
    /// <summary>
    /// Deaths counted by Timer, from the revive popup and from the IAP popup alike.
    /// </summary>
    [Header("Stadistics")]
    [Space(10)]
    [SerializeField]
    [ReadOnlyAttribute]
    int dieCounter = 0;
    /// <summary>
    /// Ammo rewards claimed through the earn-ammo popup, one per frame that the popup is visible.
    /// </summary>
    [ReadOnlyAttribute]
    [SerializeField]
    int ammoCounter;
    /// <summary>
    /// Active play time counted by TestUtility toward the 1200-second limit.
    /// </summary>
    [ReadOnlyAttribute]
    [SerializeField]
    float timeInSeconds;
    [ReadOnlyAttribute]
    [SerializeField]
    public int enemyHits;
    /// <summary>
    /// Seconds since the last recorded death; Timer adds the frame time every frame.
    /// </summary>
    float deathTime;
    [SerializeField]
    [ReadOnlyAttribute]
    float averangeDieTime;
    /// <summary>
    /// Stopwatch driven by TimeBetweenAmmo.
    /// </summary>
    [ReadOnlyAttribute]
    [SerializeField]
    float ammoTimer = 0f;
    bool ammoPickedFlag = false;
    /// <summary>
    /// Sprite that CreateInmediatelyGridPoints draws at each map point.
    /// </summary>
    [SerializeField]
    Sprite circle;
    [SerializeField]
    float realAccuracy = 0f;
    float logTimer = 0f;
    /// <summary>
    /// SendLogTime raises this, and PostLog lowers it when a batch is sent.
    /// </summary>
    public bool isSendTime = false;
    #endregion
    /// <summary>
    /// Runs before Start, so the local HTML file is recreated and the server is asked to delete the
    /// log named by LogName before anything is logged.
    /// </summary>
    private void Awake()
    {
        CreateHTMLDocument();
        StartCoroutine(DeletePlayerAILog());
    }
    void Start()
    {
        // With isActive false, the InitParameters call below returns without caching anything. The
        // AI stays idle until something sets isActive and initialisation runs again.
        isActive = false;
        InitParameters();
        currentScene = SceneManager.GetActiveScene();
        // Drops the first five characters of the scene name, so "Level12" gives "12". A name
        // shorter than five characters makes Substring throw.
        sceneName = currentScene.name.Substring(5);

        logMessage = string.Format("Game: <b>{0}</b>", Application.productName);
        UnityEngine.Debug.Log(logMessage);

        // Only the game line is posted. The bundle line built next goes to the Unity console only.
        SendPlayerAILog(logMessage);
        logMessage = string.Format("Bundle: <b>{0}</b>, BVC: <b>{1}</b>", Application.identifier, Application.version);
        UnityEngine.Debug.Log(logMessage);
    }

    private void Test()
    {
    }

    /// <summary>
    /// Caches components and scene objects and hands control from the player input scripts to the
    /// NavMeshAgent. Many places call it again (after deaths, rewards, weapon changes and lost
    /// targets), so every call repeats the Find lookups and resets initPos.
    /// </summary>
    public void InitParameters()
    {
        if (isActive)
        {
            Debug.Log("Player AI init parameters");
            // GameObject.Find only returns active objects, so these named objects must be active
            // when this runs.
            AIPlayerObject = GameObject.Find("PlayerAIPersistent");
            botManager = AIPlayerObject.GetComponent<AIPlayerPersistent>();
            rb = GetComponent<Rigidbody>();
            // Assigning constraints replaces any earlier set and leaves only X rotation frozen.
            // isKinematic stops forces and gravity from moving the body, leaving position to the
            // agent and to Translate calls.
            rb.constraints = RigidbodyConstraints.FreezeRotationX;
            rb.isKinematic = true;
            ic = GetComponent<InputControl>();
            mo = GetComponent<Movement>();
            fpsPlayer = GetComponent<FPSPlayer>();


            playerCamera = GameObject.Find("FPS Camera");
            // Mouse look, aim snapping, InputControl and Movement are switched off so only this
            // script moves and aims the player; Update then aims the camera.
            playerCamera.GetComponent<SmoothMouseLook>().enabled = false;
            playerCamera.transform.forward = transform.forward;

            snapAimeObject = GameObject.Find("SnapAimingObject");
            snapAimeObject.GetComponent<AimingSnap>().enabled = false;

            FPSWeapons = GameObject.Find("FPS Weapons");
            playerWeapons = FPSWeapons.GetComponent<PlayerWeapons>();

            ic.enabled = false;
            mo.enabled = false;
            initPos = transform.position;
            UI = FindObjectOfType<UIManager>().gameObject;
            // The popups are found by child index under the UIManager object (save-me is child 10
            // of child 0, for example). Reordering that hierarchy changes which objects Timer
            // watches.
            powerUpPopup = UI.transform.GetChild(3).gameObject;
            saveMePopup = UI.transform.GetChild(0).GetChild(10).gameObject;
            saveLifeScript = UI.transform.GetChild(0).GetChild(10).GetComponent<SaveLifeScript>();
            earnAmmoPopup = UI.transform.GetChild(0).GetChild(9).gameObject;
            earnAmmoScript = UI.transform.GetChild(0).GetChild(9).GetComponent<EarnAmmoScript>();
            removeAdsPopup = UI.transform.GetChild(0).GetChild(12).gameObject;
            rateUsPopup = UI.transform.GetChild(7).gameObject;

            // The agent is switched on only when the player is more than 1 unit from a navmesh
            // edge, as measured by Raycast.
            if (!AIIsOnOffMeshLink)
            {
                GetComponent<NavMeshAgent>().enabled = true;
            }
            // Each call removes at most one first child whose name contains either string. If
            // another matching child becomes first, a later call removes that one too.
            if (transform.GetChild(0).gameObject.name.Contains("player_navmeshagent"))
            {
                Destroy(transform.GetChild(0).gameObject);
            }
            else if (transform.GetChild(0).gameObject.name.Contains("player_bounce_effect"))
            {
                Destroy(transform.GetChild(0).gameObject);
            }
            IAPPopup = UI.transform.GetChild(0).GetChild(12).gameObject;
            IAPSave = IAPPopup.GetComponent<UIRemoveAdsGameplay>();
            // GetGameObject also finds inactive objects, so the result screen can be found before
            // it is shown. Its continue button is child 2 of child 11 of the canvas child.
            UIResultScreen = GetGameObject("UI (Result Screen)");
            Debug.LogFormat("UIResultScreen: {0}", UIResultScreen.name);
            continueButton = UIResultScreen.transform.GetChild(0).GetChild(11).GetChild(2).gameObject;

            resultScreenController = UIResultScreen.transform.GetChild(0).GetComponent<ResultScreenController>(); // Canvas

        }

    }
    /// <summary>
    /// Finds an object by exact name. It first searches the active children of the roots returned
    /// by SceneManagement.Active, then Resources.FindObjectsOfTypeAll, which also returns inactive
    /// objects and loaded assets such as prefabs. The first match wins; null comes back when
    /// nothing matches.
    /// </summary>
    private static GameObject GetGameObject(string name)
    {
        GameObject[] objs = SceneManagement.Active.GetRootGameObjects();
        for (int i = 0; i < objs.Length; i++)
        {
            Transform[] children = objs[i].GetComponentsInChildren<Transform>();
            foreach (Transform child in children)
            {
                if (child.gameObject.name == name)
                {
                    return child.gameObject;
                }
            }
        }

        Transform[] allTransforms = Resources.FindObjectsOfTypeAll<Transform>();
        for (int i = 0; i < allTransforms.Length; i++)
        {
            if (allTransforms[i].name == name)
            {
                return allTransforms[i].gameObject;
            }
        }
        return null;
    }
    /// <summary>
    /// Per-frame driver, in this order: build the grid if needed, refresh targets and handle
    /// popups, measure height and lock, check test keys and log timers, check the edge, steer the
    /// agent by state, aim, copy agent settings, then run States.
    /// </summary>
    void Update()
    {
        NavMeshHit hTarget;
        if (isActive)
        {
            // The grid must exist before the lines below move it, so it is built on the first active
            // frame.
            if (null == grid)
            {
                GlobalPoints();
            }
            // UpdateTargets runs first so Timer handles popups and the distances are fresh before
            // any steering. Later UpdateTargets calls in this frame return at once.
            UpdateTargets();
            LimitTargetYPos();
            TestUtility();
            Test();
            SendTestLog();
            UploadTestScreenshot();
            SendLogTime();
            Raycast();
            TimeBetweenAmmo(false);

            // The grid follows the player's position and facing every frame, so cell 0 stays one
            // gridSize ahead.
            grid.transform.position = gameObject.transform.position;
            grid.transform.forward = gameObject.transform.forward;

            if (weapon)
            {
                aiFire = weapon.aiFire;
            }

            if (target)
            {
                // In 寍 and Attack the agent is sent to the target on complete, partial and invalid
                // paths alike. The status only changes what is drawn and whether the edge push
                // runs.
                if (aiState == AIState.寍 || aiState == AIState.Attack)
                {
                    path = new NavMeshPath();
                    NavMesh.CalculatePath(transform.position, target.position, -1, path);
                    // NavMesh.Raycast returns true when the straight navmesh line to the target is
                    // interrupted. Here the result is only drawn and reported.
                    AIPathBlocked = NavMesh.Raycast(transform.position, target.position, out hTarget, -1);
                    Debug.DrawLine(transform.position, target.position,(AIPathBlocked) ? Color.magenta : Color.yellow);
                   
                    if (path.status == NavMeshPathStatus.PathComplete)
                    {
                        if (GetComponent<NavMeshAgent>().enabled)
                        {
                            GetComponent<NavMeshAgent>().SetDestination(target.position);
                            DrawNavmeshPath(target.position, path);
                        }
                        
                    }
                    else if (path.status == NavMeshPathStatus.PathPartial)
                    {
                        GetComponent<NavMeshAgent>().SetDestination(target.position);
                        DrawNavmeshPath(target.position, path);
                        if(edgePush)
                        {
                            
                            // AIIsOnOffMeshLink is set by Raycast when the player is within 1 unit
                            // of a navmesh edge. The agent is switched off around the Translate,
                            // which moves the body in local space by jumpForceY up and jumpForceZ
                            // forward.
                            if (AIIsOnOffMeshLink && GetComponent<NavMeshAgent>().isOnNavMesh)
                            {
                                logMessage = "AI is on Off Mesh Link... Jumping Forward";
                                Debug.LogFormat(logMessage);
                                GetComponent<NavMeshAgent>().enabled = false;
                                transform.Translate(new Vector3(0, jumpForceY, jumpForceZ));
                                GetComponent<NavMeshAgent>().enabled = true;
                            }
                        }
                        else 
                        {
                            if (path.status == NavMeshPathStatus.PathInvalid)
                            {
                                string errorMessage = string.Format("Enemy is not reachable: {0}, path status: {1}, path pending: {2}, Path blocked? {3}, Has path? {4}, Has stop {5}",
                                       target.gameObject.name, path.status, GetComponent<NavMeshAgent>().pathPending, AIPathBlocked.ToString(), GetComponent<NavMeshAgent>().hasPath, GetComponent<NavMeshAgent>().isStopped);
                                if (warningFlag)
                                {
                                    warningFlag = false;
                                }
                            }
                        }
                        
                    }
                    else
                    {
                        if (GetComponent<NavMeshAgent>().enabled)
                        {
                            GetComponent<NavMeshAgent>().SetDestination(target.position);
                            DrawNavmeshPath(target.position, path);
                        }
                    }
                    
                }
                else if (aiState == AIState.峷)
                {
                    // Pickup states stop firing and set stopDistance to 0 so the agent reaches the
                    // item itself.
                    if (weapon)
                    {
                        weapon.aiFire = false;
                    }
                    stopDistance = 0;
                    InitPickups();
                    UpdateDistanceToGOs();
                    // The health pickup is targeted only while it is within PickupProximity
                    // (squared comparison) and reachable by a complete path. Otherwise its
                    // distance is reset so the next scan can pick another.
                    if (closestHeathPickup && (distanceToHealthPickup < pickupProximityQ))
                    {
                        path = new NavMeshPath();
                        NavMesh.CalculatePath(transform.position, closestHeathPickup.transform.position, -1, path);
                        if (path.status == NavMeshPathStatus.PathComplete)
                        {
                            GetComponent<NavMeshAgent>().SetDestination(closestHeathPickup.transform.position);
                            DrawNavmeshPath(closestHeathPickup.transform.position, path);
                            logMessage = "Going to the Health pickup";
                            Debug.LogFormat(logMessage);
                        }
                    }
                    else
                    {
                        distanceToHealthPickup = Mathf.Infinity;
                    }

                    // Once the agent is within 1 unit of its destination, the state returns to
                    // Idle and States chooses again.
                    if (GetComponent<NavMeshAgent>().remainingDistance < 1.0f)
                    {
                        aiState = AIState.Idle;
                    }
                }
                else if (aiState == AIState.峺)
                {
                    if (weapon)
                    {
                        weapon.aiFire = false;
                    }
                    stopDistance = 0;
                    InitPickups();
                    UpdateDistanceToGOs();
                    // The cube is chosen only while its squared distance is below
                    // minimalSquareDistanceToDroppedCube and it is active. No fresh path is
                    // calculated here, so DrawNavmeshPath colours by the last stored path.
                    if (closestDroppedCubePickup && (distanceToDroppedCubes < minimalSquareDistanceToDroppedCube) && closestDroppedCubePickup.activeSelf)
                    {
                        GetComponent<NavMeshAgent>().SetDestination(closestDroppedCubePickup.transform.position);
                        DrawNavmeshPath(closestDroppedCubePickup.transform.position, path);
                    }
                    else
                    {
                        distanceToDroppedCubes = Mathf.Infinity;
                    }


                    if (GetComponent<NavMeshAgent>().remainingDistance < 1.0f)
                    {
                        aiState = AIState.Idle;
                    }
                }
                else if (aiState == AIState.峹)
                {
                    if (weapon)
                    {
                        weapon.aiFire = false;
                    }
                    stopDistance = 0;
                    InitPickups();
                    UpdateDistanceToGOs();
                    if (closestWeaponPickup && (distanceToWeaponPickup < pickupProximityQ))
                    {
                        path = new NavMeshPath();
                        NavMesh.CalculatePath(transform.position, closestWeaponPickup.transform.position, -1, path);
                        if (path.status == NavMeshPathStatus.PathComplete)
                        {
                            GetComponent<NavMeshAgent>().SetDestination(closestWeaponPickup.transform.position);
                            DrawNavmeshPath(closestWeaponPickup.transform.position, path);
                            logMessage = "Going to the Weapon pickup";
                            Debug.LogFormat(logMessage);
                        }
                    }
                    else
                    {
                        distanceToWeaponPickup = Mathf.Infinity;
                    }


                    if (GetComponent<NavMeshAgent>().remainingDistance < 1.0f)
                    {
                        aiState = AIState.Idle;
                    }
                }
                else if (aiState == AIState.峸)
                {
                    if (weapon)
                    {
                        weapon.aiFire = false;
                    }
                    stopDistance = 0;
                    InitPickups();
                    UpdateDistanceToGOs();
                    // Same pattern as the health branch, applied to the closest ammo pickup.
                    if (closestAmmoPickup && (distanceToAmmoPickup < pickupProximityQ))
                    {
                        path = new NavMeshPath();
                        NavMesh.CalculatePath(transform.position, closestAmmoPickup.transform.position, -1, path);
                        if (path.status == NavMeshPathStatus.PathComplete)
                        {
                            GetComponent<NavMeshAgent>().SetDestination(closestAmmoPickup.transform.position);
                            DrawNavmeshPath(closestAmmoPickup.transform.position, path);
                            logMessage = "Going to the Ammo pickup";
                            Debug.LogFormat(logMessage);
                        }
                    }
                    else
                    {
                        distanceToAmmoPickup = Mathf.Infinity;
                    }

                    if (GetComponent<NavMeshAgent>().remainingDistance < 1.0f)
                    {
                        aiState = AIState.Idle;
                    }
                }
            }
            else
            {
                // With no target, every remembered minimum is reset to Infinity, InitParameters
                // runs again and the scene is rescanned.
                distanceToEnemy = Mathf.Infinity;
                distanceToAmmoPickup = Mathf.Infinity;
                distanceToHealthPickup = Mathf.Infinity;
                distanceToWeaponPickup = Mathf.Infinity;
                distanceToDroppedCubes = Mathf.Infinity;
                aiFire = false;
                InitParameters();
                InitPickups();
                UpdateDistanceToGOs();
                logMessage = "Target missing or changing target";
                Debug.LogWarningFormat("<color=red><b>{0}</b></color>", logMessage);
            }
            // The camera normally looks along the body. In Attack, with less than 4 units of
            // height difference, both body and camera face the target, including its pitch.
            playerCamera.transform.forward = transform.forward;
            if (target && aiState == AIState.Attack && deltaYpos < 4f)
            {
                fwd = (target.position - transform.position).normalized;
                playerCamera.transform.forward = fwd;
                transform.forward = fwd;
            }
            // stopDistance is applied before States runs, so a value Shoot sets takes effect on
            // the next frame.
            GetComponent<NavMeshAgent>().speed = speed;
            GetComponent<NavMeshAgent>().angularSpeed = angularSpeed;
            GetComponent<NavMeshAgent>().acceleration = acceleration;
            GetComponent<NavMeshAgent>().stoppingDistance = stopDistance;
            States();

            // These resets let the next refresh choose a new closest object. The UpdateTargets
            // calls return at once, because it already ran this frame.
            if(null == target)
            {
                distanceToEnemy = Mathf.Infinity;
                UpdateTargets();
            }
            if (null == closestHeathPickup)
            {
                distanceToHealthPickup = Mathf.Infinity;
                UpdateTargets();
            }
            if (null == closestAmmoPickup)
            {
                distanceToAmmoPickup = Mathf.Infinity;
                UpdateTargets();
            }
            if (null == closestWeaponPickup)
            {
                distanceToWeaponPickup = Mathf.Infinity;
                UpdateTargets();
            }
            if(null == closestDroppedCubePickup)
            {
                distanceToDroppedCubes = Mathf.Infinity;
                UpdateTargets();
            }
        }
    }
    /// <summary>
    /// Debug aid. With useDummyTarget on, it moves dummyTarget to the destination and colours it by
    /// path status using dummyTargetColor[0..2]; otherwise it does nothing.
    /// </summary>
    void DrawNavmeshPath(Vector3 destPosition, NavMeshPath path)
    {
        if (useDummyTarget)
        {
            dummyTarget.transform.position = destPosition;
            switch (path.status)
            {
                case NavMeshPathStatus.PathComplete:
                    dummyTarget.GetComponent<Renderer>().material.color = dummyTargetColor[0];
                    break;
                case NavMeshPathStatus.PathPartial:
                    dummyTarget.GetComponent<Renderer>().material.color = dummyTargetColor[1];
                    break;
                case NavMeshPathStatus.PathInvalid:
                    dummyTarget.GetComponent<Renderer>().material.color = dummyTargetColor[2];
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// The full rescan is throttled to one every targetRefreshInterval seconds (0.2 s by
    /// default, about every 12 frames at 60 fps). Timer runs once per frame: later calls in the
    /// same frame return at once, so neither timer counts a frame twice.
    /// </summary>
    void UpdateTargets()
    {
        if (timeFrame == Time.frameCount)
        {
            return;
        }
        timeFrame = Time.frameCount;
        targetRefreshTimer = targetRefreshTimer + Time.deltaTime;
        if (targetRefreshTimer > targetRefreshInterval)
        {
            targetRefreshTimer = 0;
            InitPickups();
            UpdateDistanceToGOs();
            // isMelee is refreshed only at this interval, so States may use a value up to 0.2 s
            // old after a weapon change.
            isMelee = IsWeaponMelee(playerWeapons.activeWeapon);
            Debug.LogFormat("<color=orange>Refresh Targets</color>");
            // SelectWeapon reads currentWeaponNoEmpty from the previous States call.
            SelectWeapon();
        }
        Timer();
    }
    /// <summary>
    /// Scene-view rings for the listen, attack and safe-distance radii while active.
    /// </summary>
    void OnDrawGizmos()
    {
        if (isActive)
        {
            Gizmos.color = new Color(0.2f, 0.3f, 0f);
            Gizmos.DrawWireSphere(transform.position, listenRadius);
            Gizmos.color = new Color(0.2f, 0.3f, 0.4f);
            Gizmos.DrawWireSphere(transform.position, attackRadius);
            Gizmos.color = new Color(0.1f, 0.7f, 0.4f);
            Gizmos.DrawWireSphere(transform.position, safeMinimumDistance);
        }
    }
    /// <summary>
    /// Rebuilds the candidate lists from every pickup and Enemy component in the scene. A pickup is
    /// kept only with a complete path from the current position and less than 100 units of height
    /// difference; unreachable ones are logged on every call. Enemies are copied without checks.
    /// Each call runs one CalculatePath per pickup, and in the pickup states Update calls it every
    /// frame.
    /// </summary>
    private void InitPickups()
    {
        HealthPickup[] battery = FindObjectsOfType<HealthPickup>();
        AmmoPickupC17[] ammo = FindObjectsOfType<AmmoPickupC17>();
        WeaponPickupC17[] weapons = FindObjectsOfType<WeaponPickupC17>();
        CubePickup[] cubes = FindObjectsOfType<CubePickup>();
        Enemy[] enemyObjects = FindObjectsOfType<Enemy>();
        healthPickups.Clear();
        ammoPickups.Clear();
        weaponPickups.Clear();
        droppedCubesPickups.Clear();
        float distanceHeigt = 0;
        enemies = new GameObject[enemyObjects.Length];
        for (int i = 0; i < battery.Length; i++)
        {
            path = new NavMeshPath();
            NavMesh.CalculatePath(transform.position, battery[i].transform.position, -1, path);
            distanceHeigt = Mathf.Abs(transform.position.y - battery[i].transform.position.y);
            if ((path.status == NavMeshPathStatus.PathComplete) && (distanceHeigt < 100))
            {
                healthPickups.Add(battery[i].gameObject);
            }
            else
            {
                logMessage = string.Format("Health Pickup {0} is not reachable", battery[i].gameObject.name);
                Debug.LogWarningFormat("{0}", logMessage);
            }
        }
        for (int i = 0; i < ammo.Length; i++)
        {
            path = new NavMeshPath();
            NavMesh.CalculatePath(transform.position, ammo[i].transform.position, -1, path);
            distanceHeigt = Mathf.Abs(transform.position.y - ammo[i].transform.position.y);
            if ((path.status == NavMeshPathStatus.PathComplete) && (distanceHeigt < 100))
            {
                ammoPickups.Add(ammo[i].gameObject);
            }
            else
            {
                logMessage = string.Format("Ammo Pickup {0} is not reachable", ammo[i].gameObject.name);
                Debug.LogWarningFormat("{0}", logMessage);
            }
        }
        for (int i = 0; i < weapons.Length; i++)
        {
            path = new NavMeshPath();
            NavMesh.CalculatePath(transform.position, weapons[i].transform.position, -1, path);
            distanceHeigt = Mathf.Abs(transform.position.y - weapons[i].transform.position.y);
            if ((path.status == NavMeshPathStatus.PathComplete) && (distanceHeigt < 100))
            {
                weaponPickups.Add(weapons[i].gameObject);
            }
            else
            {
                logMessage = string.Format("Weapon Pickup {0} is not reachable", weapons[i].gameObject.name);
                Debug.LogWarningFormat("{0}", logMessage);
            }
        }
        for (int i = 0; i < cubes.Length; i++)
        {
            path = new NavMeshPath();
            NavMesh.CalculatePath(transform.position, cubes[i].transform.position, -1, path);
            distanceHeigt = Mathf.Abs(transform.position.y - cubes[i].transform.position.y);
            if ((path.status == NavMeshPathStatus.PathComplete) && (distanceHeigt < 100))
            {
                droppedCubesPickups.Add(cubes[i].gameObject);
            }
            else
            {
                logMessage = string.Format("cube Pickup {0} is not reachable", cubes[i].gameObject.name);
                Debug.LogWarningFormat("{0}", logMessage);
            }
        }
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i] = enemyObjects[i].gameObject;
        }
    }

    /// <summary>
    /// True for exactly the nine listed WeaponID values; any other id counts as ranged.
    /// </summary>
    private bool IsWeaponMelee(Weapon w)
    {
        if (w.id == WeaponID.Katana ||
            w.id == WeaponID.Machete ||
            w.id == WeaponID.PowerKnife ||
            w.id == WeaponID.BlueSword ||
            w.id == WeaponID.DualBlade ||
            w.id == WeaponID.GreenSaber ||
            w.id == WeaponID.RedSword ||
            w.id == WeaponID.Saber ||
            w.id == WeaponID.Sword)
            return true;
        else
            return false;
    }
    /// <summary>
    /// Counts only while in Attack with the target less than 5 units higher or lower. timeNoLock is
    /// cleared only on a locked frame, so after one switch to 峳, a later unlocked Attack frame
    /// switches again at once.
    /// </summary>
    private void LimitTargetYPos()
    {
        if (target)
        {
            deltaYpos = Mathf.Abs(target.position.y - transform.position.y);
            if (aiState == AIState.Attack && deltaYpos < 5f)
            {
                if (TargetNoLocked)
                {
                    timeNoLock += Time.deltaTime;
                    if (timeNoLock > timeNoLockMax)
                    {
                        logMessage = string.Format("Raycast target: No reachable");
                        Debug.LogWarning(logMessage);
                        aiState = AIState.峳;
                    }
                }
                else
                {
                    logMessage = string.Format("Raycast target: Reachable");
                    Debug.LogWarning(logMessage);
                    timeNoLock = 0;
                }
            }
        }
    }
    /// <summary>
    /// UpdateTargets calls this once per frame. It raises flags from popup visibility and handles
    /// them in the same call: revive, IAP video, ammo reward, then next level.
    /// </summary>
    private void Timer()
    {
        // The power-up popup is simply hidden, and the rate-us popup is closed through its
        // RateUsManager.
        if (powerUpPopup.activeSelf)
        {
            powerUpPopup.SetActive(false);
        }
        if (saveMePopup.activeSelf)
        {
            isDead = true;
        }
        if (earnAmmoPopup.activeSelf)
        {
            needAmmo = true;
        }
        // removeAdsPopup and IAPPopup are the same child, so when it shows, both the revive path
        // and the IAP path run in this call.
        if (removeAdsPopup.activeSelf)
        {
            isDead = true;
        }
        if (continueButton.activeSelf && UIResultScreen.activeSelf)
        {
            resultScreenOpen = true;
        }
        if (IAPPopup.activeSelf)
        {
            IAPdead = true;
        }
        if (rateUsPopup.activeSelf)
        {
            rateUsPopup.GetComponent<RateUsManager>().Close();
        }
        deathTime += Time.deltaTime;
        // SaveLife runs on every frame the popup stays visible, but a death is recorded only while
        // canLookForTarget is set. DieCounterTime sets it back after its wait, so a popup that
        // stays up longer than that is counted again.
        if (isDead)
        {
            isDead = false;
            if (saveLifeScript)
            {
                saveLifeScript.SaveLife();
            }
            else {
                Debug.LogFormat("SaveMe life script not found--------------------------");
            }
            InitParameters();
            if (canLookForTarget)
            {
                canLookForTarget = false;
                dieCounter++;
                deathTimes.Add(deathTime);
                // Each recorded death leaves an empty named marker object at the death position.
                GameObject deathPlace = new GameObject();
                deathPlace.name = string.Format("DeathPlace_{0}", dieCounter);
                deathPlace.transform.position = transform.position;
                deathPlacesObjects.Add(deathPlace);
                deathPlaces.Add(transform.position);
                deathTime = 0.0f;
                dieCounterCoroutine = StartCoroutine(DieCounterTime());
            }

        }
        if (IAPdead)
        {
            IAPdead = false;
            IAPSave.WatchVideo();
            InitParameters();
            if (canLookForTarget)
            {
                canLookForTarget = false;
                dieCounter++;
                dieCounterCoroutine = StartCoroutine(DieCounterTime());
            }
        }
        // The earn-ammo popup raises needAmmo. The reward is claimed on each frame the popup is
        // visible, and ammoCounter counts every claim.
        if (needAmmo)
        {
            needAmmo = false;
            earnAmmoScript.RewardAmmo();
            ammoCounter++;
            sceneName = currentScene.name.Substring(5);
            InitParameters();
        }

        // resultScreenOpen needs both the continue button and the result screen to be active.
        if (resultScreenOpen)
        {
            Debug.Log("Result Screen is open............................");
            resultScreenOpen = false;
            resultScreenController.NextLevel();
        }

    }
    /// <summary>
    /// Builds a top-down map. Each kill position gets a flat blue circle sprite and each ammo
    /// position a red one, 100 units above the player's current height, scaled by 10, under a
    /// "mapPoints" object. An orthographic camera named "mapCamera" is then placed over the average
    /// x and z of all points, and MonitorTakeScreenshot photographs it.
    /// </summary>
    private void CreateInmediatelyGridPoints(List<Vector3> killPos, List<Vector3> ammoPos)
    {
        float sumaX = 0;
        float sumaZ = 0;
        GameObject map = new GameObject("mapPoints");
        Vector3 pos;
        Vector3 rot;
        Vector3 scale;
        GameObject sprite;

        foreach (Vector3 kill in killPos)
        {
            sumaX = sumaX + kill.x;
            sumaZ = sumaZ + kill.z;
            pos = new Vector3(kill.x, transform.position.y + 100f, kill.z);
            rot = new Vector3(90, 0, 0);
            scale = new Vector3(10, 10, 10);
            sprite = new GameObject();
            sprite.AddComponent<SpriteRenderer>();
            sprite.GetComponent<SpriteRenderer>().sprite = circle;
            sprite.GetComponent<SpriteRenderer>().color = Color.blue;
            sprite.transform.position = pos;
            sprite.transform.eulerAngles = rot;
            sprite.transform.localScale = scale;
            sprite.transform.parent = map.transform;
        }
        foreach (Vector3 ammo in ammoPos)
        {
            sumaX = sumaX + ammo.x;
            sumaZ = sumaZ + ammo.z;
            pos = new Vector3(ammo.x, transform.position.y + 100f, ammo.z);
            rot = new Vector3(90, 0, 0);
            scale = new Vector3(10, 10, 10);
            sprite = new GameObject();
            sprite.AddComponent<SpriteRenderer>();
            sprite.GetComponent<SpriteRenderer>().sprite = circle;
            sprite.GetComponent<SpriteRenderer>().color = Color.red;
            sprite.transform.position = pos;
            sprite.transform.eulerAngles = rot;
            sprite.transform.localScale = scale;
            sprite.transform.parent = map.transform;
        }
        // With both lists empty this is 0/0 in float, which gives NaN and puts the camera at a NaN
        // position. For example, kills at x 0 and 10 plus one ammo point at x 20 give averangeX
        // 10.
        float averangeX = sumaX / (killPos.Count + ammoPos.Count);
        float averangeZ = sumaZ / (killPos.Count + ammoPos.Count);
        Vector3 posCenter = new Vector3(averangeX, transform.position.y + 105, averangeZ);
        Vector3 rotCenter = new Vector3(90, 0, 0);
        GameObject camMap = new GameObject();
        camMap.gameObject.name = "mapCamera";
        camMap.AddComponent<Camera>(); //add new cam to the array
        camMap.GetComponent<Camera>().orthographic = true;
        // An orthographic size of 105 means half the view height, so the map shows 210 units top
        // to bottom. MapTakeScreenshot looks the camera up by the name set above.
        camMap.GetComponent<Camera>().orthographicSize = 105;
        camMap.transform.eulerAngles = rotCenter;
        camMap.transform.position = posCenter;
        MonitorTakeScreenshot();
    }
    /// <summary>
    /// Stopwatch for the time since the last reset. A call with reset true zeroes ammoTimer and
    /// starts it; every later call (Update passes false each frame) adds the frame time. Before the
    /// first reset it does not count.
    /// </summary>
    private void TimeBetweenAmmo(bool reset = false)
    {
        
        if (reset)
        {
            ammoTimer = 0.0f;
            ammoPickedFlag = true;
        }
        if (ammoPickedFlag)
        {
            ammoTimer += Time.deltaTime;
        }
    }
    /// <summary>
    /// Lets Timer record a death again after the wait.
    /// </summary>
    IEnumerator DieCounterTime()
    {
        yield return new WaitForRealSeconds(2f);
        canLookForTarget = true;
    }
    /// <summary>
    /// A weapon counts as not empty when either ammo or bulletsLeft is above zero.
    /// </summary>
    private bool currentWeaponCheck()
    {
        if ((playerWeapons.activeWeapon.ammo > 0) || (playerWeapons.activeWeapon.bulletsLeft > 0))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Per-frame decision step, called near the end of Update. It refreshes distances and
    /// thresholds, applies the pickup rules (first match wins) and forces Attack when hit or when
    /// an enemy is near. Outside 峳 and the four pickup states it then re-picks the state from the
    /// path distance to the target, and finally runs the action for the chosen state.
    /// </summary>
    private void States()
    {

        Debug.LogFormat("<color=green><b>FINITE STATE MACHINE CALL</b></color>");
        float minimumAmmo = playerWeapons.activeWeapon.ammo * (minimumAmmoPercentage / 100f);
        currentWeaponNoEmpty = currentWeaponCheck();


        if (target && GetComponent<NavMeshAgent>().enabled)
        {
            // Both fields keep their old values when there is no target or the agent is off.
            distanceToTarget = GetComponent<NavMeshAgent>().remainingDistance;
            remainingDistanceToTarget = GetComponent<NavMeshAgent>().remainingDistance;
        }

        if (isMelee)
        {
            stopDistanceMax = stopDistanceMinMelee;
        }
        else
        {
            // With the default stopDistanceMinMelee of 1, both branches give 1. The close-range
            // test compares the squared enemy distance with gridSize squared, which means within 1
            // unit at the default gridSize.
            if ((gridObjects[0].tag == "Enemy" || gridObjects[8].tag == "Enemy") && (aiState == AIState.Attack && distanceToEnemy < (gridSize * gridSize)))
            {
                stopDistanceMax = stopDistanceMinMelee;
            }
            else
            {
                stopDistanceMax = 1f;
            }

        }


        pickupProximityQ = PickupProximity * PickupProximity;

        // For example, an enemy 30 units away has squared distance 900. With 400, pickups are
        // unsafe (900 < 160000), but the next test does not force Attack (900 > 400).
        if (distanceToEnemy > (safeMinimumDistance * safeMinimumDistance))
        {
            isSafeToPickup = true;
        }
        else
        {
            isSafeToPickup = false;
        }

        if (distanceToEnemy < safeMinimumDistance)
        {
            aiState = AIState.Attack;
        }

        // Pickup rules in priority order; the first match wins. A melee AI that has never found a
        // ranged weapon goes for a nearby weapon pickup first. Otherwise, when not hit, safe and
        // not attacking, it picks the nearest health, cube, weapon, then ammo pickup in range.
        if (isMelee && distanceToWeaponPickup < pickupProximityQ && isFirstTimeWeapon)
        {
            aiState = AIState.峹;
            logMessage = "Pickup first weapon";
            Debug.LogFormat(logMessage);
        }
        else if (!getHit && distanceToHealthPickup < pickupProximityQ && isSafeToPickup && (null != closestHeathPickup) && healthPickups.Count != 0 && aiState != AIState.Attack)
        {
            aiState = AIState.峷;
            logMessage = "Pickup closest health pickup";
            Debug.LogFormat(logMessage);
        }
        else if (!getHit && (distanceToDroppedCubes < minimalSquareDistanceToDroppedCube) && isSafeToPickup && (null != closestDroppedCubePickup) && aiState != AIState.Attack)
        {
            aiState = AIState.峺;
            logMessage = "Pickup closest cube";
            Debug.LogFormat(logMessage);
        }
        else if (!getHit && distanceToWeaponPickup < pickupProximityQ && isSafeToPickup && (null != closestWeaponPickup) && weaponPickups.Count != 0 && aiState != AIState.Attack)
        {
            aiState = AIState.峹;
            logMessage = "Pickup closest weapon";
            Debug.LogFormat(logMessage);
        }
        else if (!getHit && distanceToAmmoPickup < pickupProximityQ && isSafeToPickup && (null != closestAmmoPickup) && ammoPickups.Count != 0 && aiState != AIState.Attack)
        {
            aiState = AIState.峸;
            logMessage = "Pickup closest ammo";
            Debug.LogFormat(logMessage);
        }

        // Being hit, or having an enemy within safeMinimumDistance, overrides any pickup choice
        // while a target exists and triggers a full rescan.
        if (getHit || distanceToEnemy < (safeMinimumDistance * safeMinimumDistance))
        {
            if (target)
            {
                aiState = AIState.Attack;
                InitParameters();
                InitPickups();
                UpdateDistanceToGOs();
            }
        }


        // While melee and carrying more than two weapons, ChangeWeapon runs every frame outside
        // Attack. It only cycles when the active weapon's ammo is 0.
        if (isMelee && playerWeapons.Weapons.Count > 2 && aiState != AIState.Attack)
        {
            ChangeWeapon();
        }

        // Outside 峳 and the pickup states, the choice rests on the path length to the target. With
        // defaults, a path of 30 units gives 寍 when hitPoints exceed 1 or the weapon has rounds. A
        // path of 20 units gives Attack for melee, or for a loaded ranged weapon with hitPoints
        // above 1.
        if (aiState != AIState.峳 && aiState != AIState.峷 && aiState != AIState.峸 && aiState != AIState.峹 && aiState != AIState.峺)
        {
            if (distanceToTarget > listenRadius)
            {
                aiState = AIState.Idle;
            }
            else if (distanceToTarget < listenRadius && distanceToTarget > attackRadius)
            {
                if (fpsPlayer.hitPoints > minimumHealth || currentWeaponNoEmpty)
                {
                    aiState = AIState.寍;
                }

                else if (!currentWeaponNoEmpty)
                {

                    int r = Random.Range(0, rechargeWeapon);

                    if (r == 0)
                    {
                        aiState = AIState.島;
                        logMessage = string.Format("Switching weapons");
                        Debug.LogFormat(logMessage);
                    }
                    else
                    {
                        logMessage = string.Format("Recharging Weapon");
                        Debug.LogFormat(logMessage);
                    }
                }
                else if (fpsPlayer.hitPoints < minimumHealth)
                {
                    aiState = AIState.峵;
                    logMessage = string.Format("Player Finding Items");
                    Debug.LogFormat(logMessage);
                }

            }
            else if (distanceToTarget <= attackRadius)
            {
                if (isMelee)
                {
                    aiState = AIState.Attack;
                    logMessage = string.Format("Player Attacking with Melee weapon");
                    Debug.LogFormat(logMessage);
                }
                else if ((currentWeaponNoEmpty) && (fpsPlayer.hitPoints > minimumHealth))
                {
                    aiState = AIState.Attack;
                    logMessage = string.Format("Player Attacking");
                    Debug.LogFormat(logMessage);
                }
                else if (!currentWeaponNoEmpty)
                {

                    int r = Random.Range(0, rechargeWeapon);
                    if (r == 0)
                    {
                        aiState = AIState.島;
                        logMessage = string.Format("Switching weapons");
                        Debug.LogFormat(logMessage);
                    }
                    else
                    {
                        logMessage = string.Format("Recharging Weapon");
                        Debug.LogFormat(logMessage);
                    }
                }
                else if (fpsPlayer.hitPoints < minimumHealth)
                {
                    // Reached with a loaded ranged weapon and hitPoints below minimumHealth.
                    // hitPoints equal to minimumHealth leaves the state as it was.
                    aiState = AIState.峵;
                    logMessage = string.Format("Player Finding Items");
                    Debug.LogFormat(logMessage);
                }
            }
        }
        else if (distanceToTarget <= 0 && aiState != AIState.峳)
        {
            // When the agent reports no remaining distance in a pickup state, the scene is
            // rescanned. UpdateTargets returns at once if it already ran this frame.
            InitPickups();
            UpdateTargets();
        }

        // Idle and 寍 only clear firing and the lock flag. Reload and the pickup states have no
        // action here.
        switch (aiState)
        {
            case AIState.Idle:
                TargetNoLocked = false;
                if (weapon)
                {
                    weapon.aiFire = false;
                }
                break;
            case AIState.寍:
                TargetNoLocked = false;
                if (weapon)
                {
                    weapon.aiFire = false;
                }
                break;

            // This is the only place weapon is assigned. Shoot decides aiFire, and LookAt then
            // turns the body to the target's transform.
            case AIState.Attack:
                weapon = playerWeapons.activeWeapon;
                Shoot();
                transform.LookAt(target);
                break;

            case AIState.峳: // find a way between the enemy using the exact target
                // Shoot runs for its lock and stop-distance updates, but the following lines clear
                // the aiFire it sets, so 峳 ends each frame with aiFire false.
                Movement();
                Shoot();
                if (weapon)
                {
                    weapon.aiFire = false;
                }
                break;
            case AIState.峵: // Low ammo
                // GetItem may switch to 寍 and call States again within this call.
                GetItem();
                if (weapon)
                {
                    weapon.aiFire = false;
                }
                break;
            case AIState.島:
                ChangeWeapon();
                if (weapon)
                {
                    weapon.aiFire = false;
                }

                break;
            case AIState.娥:
                break;
        }
    }
    /// <summary>
    /// Cycles once to the next weapon when the active one has 0 ammo, without checking bulletsLeft,
    /// then runs InitParameters again.
    /// </summary>
    private void ChangeWeapon()
    {
        int nWeaponsInven = playerWeapons.Weapons.Count;
        int previousWeaponIndex = playerWeapons.CurrentWeaponIndex;
        if (playerWeapons.activeWeapon.ammo == 0)
        {
            playerWeapons.SwitchToNext();
            logMessage = string.Format("<color=green><b>Cicling weapon: {0}, Weapon: {1}</b></color>", previousWeaponIndex, playerWeapons.activeWeapon.id);
            Debug.LogFormat("{0}", logMessage);
        }

        InitParameters();
    }

    /// <summary>
    /// For each list, compares every object's squared distance with the stored minimum. The new
    /// value is kept only when it is smaller and, for pickups, the height difference is under 4
    /// units; otherwise the stored minimum is restored. Because the minimum survives between calls,
    /// a closest object is replaced only by a closer one until the distance is reset to Infinity.
    /// For example, with Infinity stored, pickups at squared 50 (height 1) and 30 (height 6) leave
    /// 50 and the first pickup.
    /// </summary>
    void UpdateDistanceToGOs()
    {
        //find closest pickup
        for (int i = 0; i < healthPickups.Count; i++)
        {
            if (null != healthPickups[i])
            {
                Transform healthTransform = healthPickups[i].GetComponent<Transform>();
                float oldSqrDistanceHealth = distanceToHealthPickup;
                distanceToHealthPickup = ((new Vector3(healthTransform.position.x - transform.position.x,
                                      healthTransform.position.y - transform.position.y,
                                      healthTransform.position.z - transform.position.z)).sqrMagnitude);
                distanceHeigt = Mathf.Abs(healthTransform.position.y - transform.position.y);
                if (distanceToHealthPickup < oldSqrDistanceHealth && distanceHeigt < 4)
                {
                    closestHeathPickup = healthPickups[i];
                }
                else
                {
                    distanceToHealthPickup = oldSqrDistanceHealth;
                }
            }
        }

        for (int i = 0; i < ammoPickups.Count; i++)
        {
            if (null != ammoPickups[i])
            {
                Transform ammoTransform = ammoPickups[i].GetComponent<Transform>();
                float oldSqrDistanceAmmo = distanceToAmmoPickup;
                distanceToAmmoPickup = ((new Vector3(ammoTransform.position.x - transform.position.x,
                                      ammoTransform.position.y - transform.position.y,
                                      ammoTransform.position.z - transform.position.z)).sqrMagnitude);
                ammoHeightDifference = Mathf.Abs(ammoTransform.position.y - transform.position.y);
                if (distanceToAmmoPickup < oldSqrDistanceAmmo && ammoHeightDifference < 4)
                {
                    closestAmmoPickup = ammoPickups[i];
                }
                else
                {
                    distanceToAmmoPickup = oldSqrDistanceAmmo;
                }
            }
        }

        for (int i = 0; i < weaponPickups.Count; i++)
        {
            if (null != weaponPickups[i])
            {
                Transform weaponTransform = weaponPickups[i].GetComponent<Transform>();
                float oldSqrDistanceWeapon = distanceToWeaponPickup;
                distanceToWeaponPickup = ((new Vector3(weaponTransform.position.x - transform.position.x,
                                      weaponTransform.position.y - transform.position.y,
                                      weaponTransform.position.z - transform.position.z)).sqrMagnitude);
                weaponHeightDifference = Mathf.Abs(weaponTransform.position.y - transform.position.y);
                if (distanceToWeaponPickup < oldSqrDistanceWeapon && weaponHeightDifference < 4)
                {
                    closestWeaponPickup = weaponPickups[i];
                }
                else
                {
                    distanceToWeaponPickup = oldSqrDistanceWeapon;
                }
            }
        }

        for (int i = 0; i < droppedCubesPickups.Count; i++)
        {
            if (null != droppedCubesPickups[i])
            {
                Transform cubeTransform = droppedCubesPickups[i].GetComponent<Transform>();
                float oldSqrDistanceCube = distanceToDroppedCubes;
                distanceToDroppedCubes = ((new Vector3(cubeTransform.position.x - transform.position.x,
                                      cubeTransform.position.y - transform.position.y,
                                      cubeTransform.position.z - transform.position.z)).sqrMagnitude);
                cubeHeightDifference = Mathf.Abs(cubeTransform.position.y - transform.position.y);
                if (distanceToDroppedCubes < oldSqrDistanceCube && cubeHeightDifference < 4)
                {
                    closestDroppedCubePickup = droppedCubesPickups[i];
                }
                else
                {
                    distanceToDroppedCubes = oldSqrDistanceCube;
                }
            }
        }

        // Enemies have no height filter, and the closest one becomes the target.
        for (int i = 0; i < enemies.Length; i++)
        {
            Transform enemyTransform = enemies[i].GetComponent<Transform>();
            float oldSqrDistanceenemy = distanceToEnemy;
            distanceToEnemy = ((new Vector3(enemyTransform.position.x - transform.position.x,
                                  enemyTransform.position.y - transform.position.y,
                                  enemyTransform.position.z - transform.position.z)).sqrMagnitude);
            if (distanceToEnemy < oldSqrDistanceenemy)
            {
                closestEnemy = enemies[i];
                target = closestEnemy.transform;
            }
            else
            {
                distanceToEnemy = oldSqrDistanceenemy;
            }
        }
    }

    /// <summary>
    /// Sets weapon.aiFire in two passes. The first uses the grid cells and distances; the second, a
    /// physics ray toward fwd, can override it. The ray also decides TargetNoLocked and
    /// stopDistance. Tags are read from grid cells 0 (ahead) and 8 (centre).
    /// </summary>
    private void Shoot()
    {
        RaycastHit hit;
        Vector3 raycastSource = transform.position + heightOffset;
        // The debug ray follows transform.forward, while the physics ray below follows fwd.
        Debug.DrawRay(raycastSource, transform.forward * (attackRadius), Color.green);
        // With attackRadius 25, an enemy in cell 0 or 8 within 25 units (squared 625) during
        // Attack is fired at, and the agent stops 1 unit short.
        if ((gridObjects[0].tag == "Enemy" || gridObjects[8].tag == "Enemy") && (aiState == AIState.Attack && distanceToEnemy <= (attackRadius * attackRadius)) && target)
        {
            weapon.aiFire = true;
            stopDistance = 1;
        }
        else if ((gridObjects[0].tag == "Enemy" && aiState == AIState.峳) || (gridObjects[8].tag == "Enemy" && aiState == AIState.峳 && target))
        {
            weapon.aiFire = true;
        }
        else if (remainingDistanceToTarget < 2 && (aiState == AIState.Attack && distanceToEnemy <= 10) && target)
        {
            // Squared distance 10 is about 3.16 units, so this fires at an enemy almost touching
            // the player when the path is also under 2 units.
            Debug.LogWarningFormat("<color=blue>Firing!!, ENEMY TO CLOSE!!</color>");
            logMessage = "Firing!!, ENEMY TO CLOSE!!, changing stop distance to 1";
            weapon.aiFire = true;
            stopDistance = 1;
        }
        else
        {
            weapon.aiFire = false;
        }
        // Physics.Raycast has no length limit here; multiplying fwd by attackRadius only scales
        // the direction.
        if (Physics.Raycast(raycastSource, fwd * attackRadius, out hit))
        {
            RaycastHitObject = hit.transform.gameObject;
            // Inner case: an enemy tag in cell 0 and squared distance of at most 30 (about 5.5
            // units). If the ray then hits something not tagged Enemy, the target is treated as
            // behind cover: it is marked unlocked, firing stops, stopDistance becomes 0 and the
            // scene is rescanned.
            if (gridObjects[0].tag == "Enemy" && (distanceToEnemy <= 30f))
            {
                Debug.LogWarning("Target is in the inner grid");
                if (distanceToEnemy <= (attackRadius * attackRadius))
                {
                    Debug.LogWarning("Target is in range");
                    if (hit.transform.gameObject.tag != "Enemy")
                    {
                        Debug.LogWarning("Target is behind the corner, raycast get no target");
                        TargetNoLocked = true;
                        InitParameters();
                        UpdateTargets();
                        LimitTargetYPos();
                        weapon.aiFire = false;
                        stopDistance = 0;
                    }
                }
            }
            else if (hit.transform.gameObject.tag == "Enemy" || gridObjects[0].tag == "Enemy" || gridObjects[8].tag == "Enemy")
            {
                // Reached when the ray hits an Enemy, or when cell 0 or 8 holds one outside the
                // inner case; the lock is confirmed.
                TargetNoLocked = false;
                logMessage = string.Format("Enemy found: {0}", hit.transform.gameObject.name);
                Debug.LogFormat("{0}", logMessage);
                // Melee swings only within stopDistanceMax of the hit point or with the enemy in
                // cell 0 or 8; ranged weapons fire whenever this branch runs.
                if (isMelee)
                {
                    if (hit.distance <= stopDistanceMax || gridObjects[0].tag == "Enemy" || gridObjects[8].tag == "Enemy")
                    {
                        weapon.aiFire = true;
                        logMessage = "Hit with the melee weapon";
                        Debug.LogFormat("{0}", logMessage);
                    }
                }
                else
                {
                    weapon.aiFire = true;
                    logMessage = "Firing the weapon";
                    Debug.LogFormat("{0}", logMessage);
                }

                stopDistance = stopDistanceMax;
            }

        }
        else if (gridObjects[0].tag != "Enemy" && (aiState == AIState.Attack && distanceToEnemy <= (stuckDistance * stuckDistance)))
        {
            // With no hit at all, both remaining branches stop firing and mark the lock as lost.
            // Distances are reset only when the target is gone.
            weapon.aiFire = false;
            TargetNoLocked = true;
            if (null == target)
            {
                distanceToEnemy = Mathf.Infinity;
                distanceToAmmoPickup = Mathf.Infinity;
                distanceToHealthPickup = Mathf.Infinity;
                distanceToWeaponPickup = Mathf.Infinity;
                distanceToDroppedCubes = Mathf.Infinity;
                UpdateTargets();
                InitParameters();
            }
        }
        else
        {
            weapon.aiFire = false;
            TargetNoLocked = true;
            if (null == target)
            {
                distanceToEnemy = Mathf.Infinity;
                distanceToAmmoPickup = Mathf.Infinity;
                distanceToHealthPickup = Mathf.Infinity;
                distanceToWeaponPickup = Mathf.Infinity;
                distanceToDroppedCubes = Mathf.Infinity;
                UpdateTargets();
                InitParameters();
            }
        }
    }
    /// <summary>
    /// Starts at most one retreat per RetreatTime window. It picks the free left cell, else the
    /// free right cell, else a point behind and to one side, sends the agent there, and blocks
    /// further retreats until RetreatTime ends.
    /// </summary>
    void Movement()
    {
        weapon.aiFire = false;
        if (canRetreat)
        {
            Vector3 RetreatPos = new Vector3();
            // Grid cell 6 is the left cell and cell 2 the right one; a cell is free while nothing
            // is detected in it.
            if (null == detectionArray[6])
            {
                //move Left
                RetreatPos = (transform.right * (-1)) * retreatMaxDistance + transform.position;
            }
            else if (null == detectionArray[2])
            {
                //move right
                RetreatPos = transform.right * retreatMaxDistance + transform.position;
            }
            else
            {
                // Example: retreatMaxDistance 5 gives (5,0,-5) or (-5,0,-5) from the player's
                // position.
                RetreatPos = new Vector3(ways[UnityEngine.Random.Range(0, 2)], 0, -1) * retreatMaxDistance + transform.position;
            }
            GetComponent<NavMeshAgent>().SetDestination(RetreatPos);
            DrawNavmeshPath(RetreatPos, path);
            logMessage = "Retreating...";
            Debug.LogFormat("{0}", logMessage);
            canRetreat = false;
            retreatCounter = StartCoroutine(RetreatTime());
        }
    }
    /// <summary>
    /// After retreatMaxTime seconds, heads back to the target, drops to Idle so States decides
    /// again, and allows the next retreat. distanceToTarget stays at Infinity until States copies a
    /// fresh remaining distance.
    /// </summary>
    IEnumerator RetreatTime()
    {
        yield return new WaitForSeconds(retreatMaxTime);
        distanceToTarget = Mathf.Infinity;
        if (target)
        {
            GetComponent<NavMeshAgent>().SetDestination(target.position);
            DrawNavmeshPath(target.position, path);
        }
        aiState = AIState.Idle;
        InitParameters();
        canRetreat = true;
    }

    /// <summary>
    /// Chooses one pickup to walk to. Health comes first when hitPoints are below minimumHealth.
    /// Otherwise, when bulletsLeft is below minimumAmmoPercentage of ammo, it picks ammo, or a
    /// weapon when no ammo pickup is known; with ammo 40, bulletsLeft 9 and 25 percent, 9 &lt; 10
    /// gives ammo. When neither applies it rescans, sets 寍 and runs States again in the same frame.
    /// </summary>
    private void GetItem()
    {
        //find closest pickup
        float currentHealth = fpsPlayer.hitPoints;
        int currentAmmo = playerWeapons.activeWeapon.bulletsLeft;
        int currentMaxAmmo = playerWeapons.activeWeapon.ammo;
        stopDistance = 0;
        if (currentHealth < minimumHealth)
        {
            if (null != closestHeathPickup)
            {
                GetComponent<NavMeshAgent>().SetDestination(closestHeathPickup.transform.position);
                DrawNavmeshPath(closestHeathPickup.transform.position, path);

                logMessage = string.Format("Finding Health pickup... distance: {0}", distanceToHealthPickup);
                Debug.LogFormat("{0}", logMessage);
            }
        }
        else if (currentAmmo < currentMaxAmmo * (minimumAmmoPercentage / 100f))
        {
            if (null != closestAmmoPickup)
            {
                GetComponent<NavMeshAgent>().SetDestination(closestAmmoPickup.transform.position);
                DrawNavmeshPath(closestAmmoPickup.transform.position, path);

                logMessage = string.Format("Finding Ammo pickup... distance: {0}", distanceToAmmoPickup);
                Debug.LogFormat("{0}", logMessage);
            }
            else if (null != closestWeaponPickup)
            {
                GetComponent<NavMeshAgent>().SetDestination(closestWeaponPickup.transform.position);
                DrawNavmeshPath(closestWeaponPickup.transform.position, path);

                logMessage = string.Format("Finding Weapon pickup... distance: {0}", distanceToWeaponPickup);
                Debug.LogFormat("{0}", logMessage);
            }
        }
        else
        {
            InitPickups();
            UpdateTargets();
            aiState = AIState.寍;
            States();
        }

    }
    /// <summary>
    /// When the active weapon is empty or melee, picks the last ranged weapon in the list with more
    /// than 10 bulletsLeft. It then calls SwitchToNext until that index is active, giving up after
    /// 100 tries. For example, katana, pistol with 12 and rifle with 5, while holding the katana,
    /// selects index 1. Nothing changes when no weapon qualifies.
    /// </summary>
    private void SelectWeapon()
    {
        weapons = playerWeapons.weapons;
        int currentWeaponIndex = playerWeapons.CurrentWeaponIndex;
        int maxTrys = 100;

        if (!currentWeaponNoEmpty || isMelee)
        {
            for (int i = 0; i < weapons.Count; i++)
            {
                if (!this.IsWeaponMelee(weapons[i]) && weapons[i].bulletsLeft > 10)
                {
                    isFirstTimeWeapon = false;
                    currentWeaponIndex = i;
                }
            }
        }


        if (currentWeaponIndex != playerWeapons.CurrentWeaponIndex)
        {
            do
            {
                maxTrys = maxTrys - 1;
                playerWeapons.SwitchToNext();
                logMessage = string.Format("Changing weapon: Current {0}, desired {1}", playerWeapons.CurrentWeaponIndex, currentWeaponIndex);
                Debug.LogFormat("{0}", logMessage);
            }
            while ((currentWeaponIndex != playerWeapons.CurrentWeaponIndex) && (maxTrys > 0));
        }

    }
    /// <summary>
    /// Public entry point for hits. With UnderAttackTime 2, hits at 0 and 1.5 seconds keep getHit
    /// true until 3.5 seconds.
    /// </summary>
    public void UnderAttack()
    {
        getHit = true;
        if (UnderAttackCoroutine != null)
        {
            StopCoroutine(UnderAttackCoroutine);
        }
        UnderAttackCoroutine = StartCoroutine(ImUnderAttack());
    }
    IEnumerator ImUnderAttack()
    {
        yield return new WaitForSeconds(UnderAttackTime);
        getHit = false;
    }
    /// <summary>
    /// Counts active time while not flagged dead. Past 1200 seconds (20 minutes) it writes a final
    /// report, uploads a screenshot and quits after 8 seconds. forceEnd is cleared first, so this
    /// runs once.
    /// </summary>
    private void TestUtility()
    {
        if (isActive && !isDead && forceEnd)
        {
            timeInSeconds += Time.deltaTime;
            if (timeInSeconds > 1200)
            {
                forceEnd = false;
                CollectMapPoints();

                // Each report line goes through writeLog; the screenshot line sends whatever is
                // still pending. The target line is left out when no target exists at that moment.
                logMessage = "Time to finish level reach more than 20 minutes";
                writeLog(logMessage, false);
                logMessage = string.Format("Game: {0}, Level: {1}", Application.productName, SceneManagement.Name);
                writeLog(logMessage, false);
                logMessage = string.Format("Player position: {0}\nAI state:{1}", transform.position.ToString(), aiState.ToString());
                writeLog(logMessage, false);
                if (target)
                {
                    logMessage = string.Format("Target name: {0}\nTarget Position:{1}", target.gameObject.name, target.position.ToString());
                    writeLog(logMessage, false);
                }
                // This address must use the same suffix as the file name TakeScreenshot uploads,
                // or the report image will not point at the upload.
                screenShot = string.Format("http://playtest.example/PlayerAI/upload/Screenshot_{0}.png", (Application.identifier + "_" + Application.version + "_" + ReadLoadBVC.BVC));
                string screenShotImage = string.Format("<p>Screenshot: <img src='{0}' alt='Last Position' style='width: 1440px; height: 900px;'> </p>", screenShot);
                writeLog(screenShotImage, true);
                CaptureScreenshot();
                StartCoroutine(WaitToEndPlayerAI());
            }
        }
    }
    /// <summary>
    /// The 8-second wait gives the pending requests time to finish before Application.Quit, which
    /// has no effect in the editor.
    /// </summary>
    IEnumerator WaitToEndPlayerAI()
    {
        Debug.LogFormat("Waiting to send last log to server (including screenshoot)");
        yield return new WaitForSeconds(8);
        Application.Quit();
    }
    /// <summary>
    /// Builds the nine-cell sensor grid. The grid starts at the world origin with no rotation, so
    /// each cell's offset is laid along world axes until Update moves and turns the parent.
    /// </summary>
    private void GlobalPoints()
    {
        grid = new GameObject("Grid");
        // Parented to whichever AIPlayer FindObjectOfType returns, which is this one when the
        // scene holds only one.
        grid.transform.parent = FindObjectOfType<AIPlayer>().transform;

        for (int i = 0; i < gridObjects.Length; i++)
        {
            GameObject g = new GameObject("gridOBJ" + i);
            g.AddComponent<BoxCollider>();
            g.GetComponent<BoxCollider>().size = new Vector3(gridSize, 2f, gridSize);
            g.GetComponent<BoxCollider>().isTrigger = true;
            // Trigger messages need a Rigidbody on one of the two colliders. This one has no
            // gravity and is frozen, so it stays in place relative to the grid.
            g.AddComponent<Rigidbody>();
            g.GetComponent<Rigidbody>().useGravity = false;
            g.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            g.AddComponent<GridObjectController>();

            g.transform.position = new Vector3(grid.transform.position.x + (gridObjectsX[i] * gridSize), grid.transform.position.y, grid.transform.position.z + (gridObjectsZ[i] * gridSize));
            g.transform.parent = grid.transform;
            gridObjects[i] = g;
            // Layer 2 is Unity's Ignore Raycast layer, so Shoot's Physics.Raycast passes through
            // the cells.
            g.layer = 2;
            Debug.LogFormat("<color=green><b>Grid Object {0} created</b></color>", g.name);
        }
    }
    
    /// <summary>
    /// AIIsOnOffMeshLink is set when the nearest navmesh edge is less than 1 unit away and cleared
    /// otherwise. When no edge is found, the flag keeps its last value.
    /// </summary>
    private void Raycast()
    {
        NavMeshHit edge;
        if (NavMesh.FindClosestEdge(transform.position, out edge, - 1))
        {
            Debug.DrawRay(edge.position, Vector3.up, Color.black);
            if (edge.distance < 1)
            {
                AIIsOnOffMeshLink = true;
            }
            else
                AIIsOnOffMeshLink = false;
        }
    }

    /// <summary>
    /// Appends a newline and hands the entry to PostLog; immediate true sends the buffer at once.
    /// </summary>
    public void writeLog(string message, bool immediate)
    {
        string entry = (message + "\n");
        PostLog(entry, immediate);
    }

    /// <summary>
    /// Rewrites the local HTML log with message inserted as a new line just above the line that is
    /// exactly "&lt;/body&gt;". The whole file is read and written on every call. An empty file
    /// makes arrLine[0] throw, and with no such line IndexOf gives -1, which List.Insert rejects
    /// with an exception.
    /// </summary>
    public void CreateEntry(string npcName, string message)
    {
        string filePath = playerAIFilePath;
        if (File.Exists(filePath))
        {
            Debug.LogFormat("<color=blue>writting to playerAI log</color>");
            string endTag = "</body>";
            Debug.LogFormat("EndTag: {0}", endTag);
            string line = message;
            string[] arrLine = File.ReadAllLines(filePath);
            Debug.LogFormat("Reading File: {0} and crating string array, num of elements {1}", filePath, arrLine.Length);
            Debug.LogFormat("Element: {0}", (arrLine[0]).ToString());
            List<string> myList = new List<string>(arrLine);
            Debug.LogFormat("Converting array to list, num of elements {0}", myList.Count);
            int index = myList.IndexOf(endTag); // Searcing the index of the closeTag
            Debug.LogFormat("List index where we will insert new element: {0}", index);
            myList.Insert(index, line);
            Debug.LogFormat("Inserting the new line: {0}, in the list, num of elements {1}", line, myList.Count);
            string[] temp = myList.ToArray();
            Debug.LogFormat("Converting List to Array: num of elements {0}", temp.Length);
            File.WriteAllLines(filePath, temp);
            Debug.LogFormat("Writting lines to file at {0}", filePath);
        }
        else
        {
            Debug.LogFormat("<color=red>can't write/add data to player AI log</color>");
        }
    }

    /// <summary>
    /// Uses persistentDataPath on Android and iOS and dataPath elsewhere, creates the folder, and
    /// writes a fresh log file, deleting any file from an earlier run. The result has three lines:
    /// everything through &lt;body&gt;, then &lt;/body&gt;, then &lt;/html&gt;.
    /// </summary>
    public void CreateHTMLDocument()
    {
        playerAIDirectory = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ? Application.persistentDataPath : Application.dataPath;
        playerAIDirectory += "/myDataFolder/";
        playerAIFilePath = playerAIDirectory + "playerAILog.html";
        Debug.Log("File to PlayerAI Log: " + playerAIFilePath);
        htmlText = "<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN' 'http://www.w3.org/TR/html4/loose.dtd'>";
        htmlText += "<html>";
        htmlText += "<head>";
        htmlText += "<meta http-equiv='Content-Type' content='text/html; charset=utf-8'>";
        htmlText += "<title>Player AI Log</title>";
        htmlText += "</head>";
        htmlText += "<body>";
        htmlText += (string.Empty);
        // The end tag stands on a line of its own, above which CreateEntry inserts each entry.
        htmlText += "\n</body>\n";
        htmlText += "</html>";
        if (!Directory.Exists(playerAIDirectory))
        {
            Directory.CreateDirectory(playerAIDirectory);
        }

        if (!File.Exists(playerAIFilePath))
        {
            // File.Create's stream is closed at once; WriteAllText then writes the template, so
            // every run starts with no entries.
            File.Create(playerAIFilePath).Close();
            File.WriteAllText(playerAIFilePath, htmlText);
        }
        else
        {
            File.Delete(playerAIFilePath);
            File.Create(playerAIFilePath).Close();
            File.WriteAllText(playerAIFilePath, htmlText);
        }

        Debug.Log("Creating HTML on NDROID");
        string htmlPath = playerAIFilePath;
        string htmlTemplate = Path.Combine(Application.persistentDataPath, "playerAILogTemplate.html");
        if (File.Exists(playerAIFilePath))
        {
            Debug.Log("HTML Template founded");
        }
        else
        {
            Debug.Log("HTML Template NOT founded on Resources (1)");
        }
    }

    /// <summary>
    /// Only fills htmlText and writes nothing. Here &lt;/body&gt; shares one line with the rest, so
    /// CreateEntry would find no insertion line in a file written from this text.
    /// </summary>
    void MakeHTMLTemplate()
    {
        htmlText = "<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.01 Transitional//EN' 'http://www.w3.org/TR/html4/loose.dtd'>";
        htmlText += "<html>";
        htmlText += "<head>";
        htmlText += "<meta http-equiv='Content-Type' content='text/html; charset=utf-8'>";
        htmlText += "<title>Player AI Log</title>";
        htmlText += "</head>";
        htmlText += "<body>";
        htmlText += (string.Empty);
        htmlText += "</body>";
        htmlText += "</html>";
    }
    #region Send Log
    /// <summary>
    /// Keyboard test hooks that run while active: L posts a sample line, and U uploads a
    /// screenshot.
    /// </summary>
    private void SendTestLog()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            SendPlayerAILog("This is a text");
        }
    }
    private void UploadTestScreenshot()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            Debug.LogFormat("<color=blue>uplading test image</color>");
            CaptureScreenshot();
        }
    }
    /// <summary>
    /// Each call starts its own PostData coroutine with its own request.
    /// </summary>
    public void SendPlayerAILog(string log)
    {
        StartCoroutine(PostData(log));
    }
    /// <summary>
    /// LogName and screenShot share the identifier_version_BVC suffix used by the uploads. This
    /// must run before log posts if they are to reach that file.
    /// </summary>
    public void InitPlayerAILog(string log)
    {
        LogName = string.Format("PlayerAIData_{0}.html", (Application.identifier + "_" + Application.version + "_" + ReadLoadBVC.BVC));
        screenShot = string.Format("http://playtest.example/PlayerAI/upload/Screenshot_{0}.png", (Application.identifier + "_" + Application.version + "_" + ReadLoadBVC.BVC));
        StartCoroutine(InitData(log));
    }
    /// <summary>
    /// Asks the server to delete the file named by LogName; errors are only logged.
    /// </summary>
    IEnumerator DeletePlayerAILog()
    {
        WWWForm form = new WWWForm();
        form.AddField("file", LogName);

        WWW www = new WWW(deleteDataURL, form);
        Debug.Log("Deleting Previous Data");
        yield return www;
        Debug.Log("receiving feedback");
        if (www.error != null)
        {
            Debug.Log("There was an error deleting data: " + www.error);
        }
        else
        {
            Debug.Log("deleting data: " + www.text);
        }
    }
    IEnumerator InitData(string action)
    {
        // A random value in the var query parameter makes each request URL different.
        requestURL = string.Format("{0}?var={1}", initDataURL, UnityEngine.Random.value.ToString());
        WWWForm form = new WWWForm();
        form.AddField("action", action);
        form.AddField("file", LogName);
        WWW www = new WWW(requestURL, form);
        Debug.Log("Sending HTML structure");
        yield return www;
        Debug.Log("receiving feedback from HTML structure");
        if (www.error != null)
        {
            Debug.Log("There was an error saving the HTML structure: " + www.error);
        }
        else
        {
            Debug.Log("HTML structure: " + www.text);
        }
    }
    IEnumerator PostData(string action)
    {
        requestURL = string.Format("{0}?var={1}", postDataURL, UnityEngine.Random.value.ToString());
        WWWForm form = new WWWForm();
        // Each posted entry gets a trailing <br>.
        form.AddField("action", action + "<br>");
        form.AddField("file", LogName);

        WWW www = new WWW(requestURL, form);
        Debug.LogFormat("SendingData to playerAI Log: {0}", LogName);
        yield return www;

        if (www.error != null)
        {
            Debug.Log("There was an error saving data: " + www.error);
        }
        else
        {
            Debug.Log("PlayerAI data added: " + www.text);
        }
    }
    #endregion
    #region Take Screencapture
    void CaptureScreenshot()
    {
        StartCoroutine(TakeScreenshot());
    }
    /// <summary>
    /// Renders the object named Main Camera into an off-screen texture at screen size and reads it
    /// back into a PNG. It posts the PNG as a file upload and, after the response, writes the same
    /// bytes to Assets/PlayerAI/Screenshot.png, replacing the previous one. The capture happens
    /// before the first yield, within the calling frame.
    /// </summary>
    IEnumerator TakeScreenshot()
    {
        var cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        RenderTexture mRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        cam.targetTexture = mRenderTexture;
        cam.Render();
        cam.targetTexture = null;
        // ReadPixels looks at the active RenderTexture.
        RenderTexture.active = mRenderTexture;
        Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenshot.Apply();
        RenderTexture.active = null;
        byte[] bytes = screenshot.EncodeToPNG();
        Debug.LogFormat("Screenshot content: {0}, {1}", bytes.ToString(), bytes.Length);
        Destroy(screenshot);
        // Writing fails if this relative folder does not exist under the working directory.
        playerAIDirectory = "Assets/PlayerAI/";
        string playerAIScreenshotPath = playerAIDirectory + "Screenshot.png";
        WWWForm form = new WWWForm();
        form.AddField("action", "Upload Image");
        string postbackName = string.Format("Screenshot_{0}.png", (Application.identifier + "_" + Application.version + "_" + ReadLoadBVC.BVC));
        form.AddBinaryData("file", bytes, postbackName, "image/png");

        Debug.Log("Calling side server script: " + screenShotURL);
        WWW w = new WWW(screenShotURL, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Uploading screenshot: " + w.error);
        }
        else
        {
            Debug.Log("Uploading screenshot: Done!! " + w.text);
        }
        if (File.Exists(playerAIScreenshotPath))
        {
            File.Delete(playerAIScreenshotPath);
        }
        File.WriteAllBytes(playerAIScreenshotPath, bytes);
    }
    private void CollectMapPoints()
    {
    }
    #endregion

    #region TAke Monitor Screenshoots
    void MonitorTakeScreenshot()
    {
        StartCoroutine(MapTakeScreenshot());
    }
    /// <summary>
    /// Same capture and upload as TakeScreenshot, but from mapCamera and saved under the
    /// MapScreenshot name. It throws if no active object named mapCamera exists.
    /// </summary>
    IEnumerator MapTakeScreenshot()
    {
        Camera aiCameraMapTaker = GameObject.Find("mapCamera").GetComponent<Camera>();
        RenderTexture mRenderTextureMap = new RenderTexture(Screen.width, Screen.height, 24);
        aiCameraMapTaker.targetTexture = mRenderTextureMap;
        aiCameraMapTaker.Render();
        aiCameraMapTaker.targetTexture = null;
        RenderTexture.active = mRenderTextureMap;
        Texture2D screenshotMap = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenshotMap.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenshotMap.Apply();
        RenderTexture.active = null;
        byte[] bytesMap = screenshotMap.EncodeToPNG();
        Debug.LogFormat("Map Screenshot content: {0}, {1}", bytesMap.ToString(), bytesMap.Length);
        Destroy(screenshotMap);
        playerAIDirectory = "Assets/PlayerAI/";
        string postbackNameMap = string.Format("MapScreenshot_{0}.png", (Application.identifier + "_" + Application.version + "_" + ReadLoadBVC.BVC));
        string filePath = playerAIDirectory + postbackNameMap;
        WWWForm form = new WWWForm();
        form.AddField("action", "Upload Image");
        form.AddBinaryData("file", bytesMap, postbackNameMap, "image/png");
        Debug.Log("Calling side server script: " + screenShotURL);
        WWW w = new WWW(screenShotURL, form);
        yield return w;
        if (w.error != null)
        {
            Debug.Log("Uploading screenshot: " + w.error);
        }
        else
        {
            Debug.Log("Uploading screenshot: Done!! " + w.text);
        }
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
        File.WriteAllBytes(filePath, bytesMap);
    }
    /// <summary>
    /// Raises isSendTime every sendTime seconds. Nothing is sent here; the next PostLog call does
    /// the sending.
    /// </summary>
    private void SendLogTime()
    {
        logTimer = logTimer + Time.deltaTime;
        if (logTimer >= sendTime)
        {
            logTimer = 0.0f;
            isSendTime = true;
        }
    }
    /// <summary>
    /// Buffers messages and sends them as one post. With sendTime 5, entries at 1 and 2 seconds are
    /// held, and an entry at 6 seconds sends all three. immediate sends the buffer plus the message
    /// at once, whatever the timer says.
    /// </summary>
    private void PostLog(string message, bool immediate)
    {
        if (immediate)
        {
            isSendTime = false;
            pendingLog += message;
            SendPlayerAILog(pendingLog);
            pendingLog = string.Empty;
            return;
        }
        else if (!isSendTime)
        {
            pendingLog += message;
            return;
        }
        else
        {
            isSendTime = false;
            pendingLog += message;
            SendPlayerAILog(pendingLog);
            pendingLog = string.Empty;
            return;
        }
    }
    #endregion
}

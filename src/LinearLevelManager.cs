/*
 * Runs a linear tutorial as a one-way stage machine. Update waits while the loader is showing.
 * After each stage's delay it calls StateMachine, which runs the handler for the current
 * TutorialStage. Each handler polls one condition: the weapon's clip size, a pickup being
 * destroyed, a Stats group reaching zero health, a PlayerTrigger being passed, or a set of objects
 * being removed. When the condition holds, the handler hides its own prompts, destroys its
 * markers, shows the next stage's prompts and calls AdvanceTutorialStage, so each stage clears
 * what the previous one turned on.
 */
using UnityEngine;
using UnityEngine.UI;

public class LinearLevelManager : MonoBehaviour
{
    /// <summary>
    /// Stages run in declaration order because AdvanceTutorialStage adds one to the current value,
    /// so inserting or reordering members changes the tutorial sequence; End has no handler in
    /// StateMachine.
    /// </summary>
    public enum TutorialStage
    {
        GrabWeapon,
        PickupAmmo,
        ShootEnemy,
        MoveTo,
        ShootEnemy2,
        Unlock,
        MoveTo2,
        ShootEnemyHealth,
        PickupHealth,
        MoveTo3,
        ShootEnemy3,
        MoveTo4,
        ShootBoss,
        End,
    }

    public GameObject[] OriginalDeactivate;

    public AudioSource[] LevelAmbience;

    public FPSPlayer player;

    /// <summary>
    /// Each Stats group is polled by its own check method; a group counts as cleared when every
    /// entry is null, destroyed or at zero or lower Health.
    /// </summary>
    public Stats[] enemies;
    public Stats[] enemies2;
    public Stats[] enemiesHealth;
    public Stats[] pickupSuit;
    public Stats[] pickupHealth;
    public Stats[] enemies3;
    public Stats[] enemiesBoss;
    
    public GameObject TutorialCanvas;
    public GameObject TutorialGun;
    public GameObject PickupTutorial;

    public TextOrImageFader MovementTutorial;
    public GameObject[] GrabWeaponTutorial;

    public GameObject[] SwitchWeaponTutorial;

    public GameObject[] PickUpAmmoTutorial;
    public GameObject ammoPickup;

    public GameObject[] ShootTutorial;

    public GameObject[] ShootTutorialObjs;

    /// <summary>
    /// For each move stage, the prompt array is shown by the stage before it and hidden on
    /// completion, the Objs array is destroyed on completion, and the trigger's passed flag decides
    /// when that happens.
    /// </summary>
    public GameObject[] MoveToTutorial;
    public GameObject[] MoveToTutorialObjs;
    public PlayerTrigger MoveToTutorialTrigger;

    public GameObject[] ShootTutorial2;

    public GameObject[] ShootTutorialObjs2;

    public GameObject[] UnlockTutorial;

    public Animation Unlockanim;
    public GameObject[] UnlockTutorialObjs;

    public GameObject[] MoveToTutorial2;
    public GameObject[] MoveToTutorialObjs2;
    public PlayerTrigger MoveToTutorialTrigger2;

    public GameObject[] ShootTutorialHealth;

    public GameObject[] ShootTutorialObjsHealth;

    public GameObject[] PickupSuitTutorial;

    public GameObject[] PickupSuitObjs;

    public GameObject suitPickup;

    public GameObject[] PickupHealthTutorial;

    public GameObject[] PickupHealthObjs;

    public GameObject healthPickup;

    public GameObject[] MoveToTutorial3;
    public GameObject[] MoveToTutorialObjs3;
    public PlayerTrigger MoveToTutorialTrigger3;

    public GameObject[] ShootTutorial3;

    public GameObject[] ShootTutorialObjs3;

    public GameObject[] MoveToTutorial4;
    public GameObject[] MoveToTutorialObjs4;
    public PlayerTrigger MoveToTutorialTrigger4;

    public GameObject[] ShootTutorialBoss;

    public GameObject[] ShootTutorialObjsBoss;

    public Image EndTutorialObj;

    /// <summary>
    /// Starts at the first stage; only AdvanceTutorialStage changes it.
    /// </summary>
    private TutorialStage m_TutorialStage = TutorialStage.GrabWeapon;

    private Vector3 oldFrameRotation;
    private Vector3 newFrameRotation;
    /// <summary>
    /// Seconds since the current stage began, capped at 3.5 in Update; stage conditions are only
    /// checked once it reaches 3, giving each stage a three second pause after the previous one
    /// completes.
    /// </summary>
    private float m_TutorialDelay = 0;

    /// <summary>
    /// Guards the one-time capture of the player rotation; nothing here resets it, so the capture
    /// happens once per component lifetime rather than once per stage.
    /// </summary>
    private bool rotationRecorded = false;

    [HideInInspector]
    public bool finished = false;

    private bool m_LevelFailed = false;
    private UIManager m_UIManager;
    private UIGamePlay gameplay;
    private UIInformationManager m_UIInformationManager;
    private PlayerWeapons playerWeapons;
    private int AmbientCount = 0;

    private void Awake()
    {
        // Registers this manager with the Locator so other components can fetch it with
        // Locator.Get.
        Locator.Add(this, true);
    }

    // Use this for initialization
    private void Start()
    {     
        // The inspector value of player is replaced below by the instance registered with the
        // Locator, so every later stage check uses that instance.
        m_UIManager = Locator.Get<UIManager>();
        gameplay = Locator.Get<UIGamePlay>();
        player = Locator.Get<FPSPlayer>();
        m_UIInformationManager = UIInformationManager.Instance;

        playerWeapons = Locator.Get<PlayerWeapons>();
        // Both tutorial objects start visible; GrabWeaponTutorialStage turns them off once its
        // weapon condition is met.
        TutorialCanvas.SetActive(true);
        PickupTutorial.SetActive(true);

        //Hide the enemy counter during the tutorial
        m_UIInformationManager.m_EnemyText.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the enemy counter again, since Start hid it for the whole tutorial.
    /// </summary>
    private void OnDisable()
    {
        //Enable the UI elements again
        m_UIInformationManager.m_EnemyText.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns false at the first live enemy and true otherwise, so an empty array counts as
    /// cleared at once; Unity's overloaded null check makes destroyed entries count as gone.
    /// Example: Health values 0, 20 and one destroyed entry give false; once the 20 drops to 0 the
    /// result is true.
    /// </summary>
    private bool CheckEnemies()
    {
        for (int i = 0; i < enemies.Length; ++i)
        {
            if (enemies[i] != null && enemies[i].Health > 0)
                return false;
        }
        return true;
    }

    /// <summary>
    /// True only when every UnlockTutorialObjs entry is null or destroyed; an empty array returns
    /// true right away, so Unlock finishes as soon as its delay ends.
    /// </summary>
    private bool UnlockTutorialArrows()
    {
        for (int i = 0; i < UnlockTutorialObjs.Length; ++i)
        {
            if (UnlockTutorialObjs[i]!=null)
                return false;
        }
        return true;
    }

    /// <summary>
    /// CheckEnemies2, CheckEnemiesHealth, CheckEnemies3 and CheckEnemiesBoss repeat the
    /// CheckEnemies test, each on its own group.
    /// </summary>
    private bool CheckEnemies2()
    {
        for (int i = 0; i < enemies2.Length; ++i)
        {
            if (enemies2[i] != null && enemies2[i].Health > 0)
                return false;
        }
        return true;
    }

    private bool CheckEnemiesHealth()
    {
        for (int i = 0; i < enemiesHealth.Length; ++i)
        {
            if (enemiesHealth[i] != null && enemiesHealth[i].Health > 0)
                return false;
        }
        return true;
    }

    private bool CheckEnemies3()
    {
        for (int i = 0; i < enemies3.Length; ++i)
        {
            if (enemies3[i] != null && enemies3[i].Health > 0)
                return false;
        }
        return true;
    }

    private bool CheckEnemiesBoss()
    {
        for (int i = 0; i < enemiesBoss.Length; ++i)
        {
            if (enemiesBoss[i] != null && enemiesBoss[i].Health > 0)
                return false;
        }
        return true;
    }

    private void Update()
    {             
        // While a loader exists and its object is active, the tutorial is frozen: the delay does
        // not grow and no stage runs. Once the loader is hidden the gameplay UI is switched on,
        // and this repeats every frame after that.
        if (m_UIManager && m_UIManager.Loader)
        {
            if (m_UIManager.Loader.gameObject.activeSelf)
            {
                return;
            }
            else
            {
                gameplay.gameObject.SetActive(true);
            }
        }

        // Capping keeps the value bounded while a stage waits; at 60 fps each frame adds about
        // 0.0167, so the 3.0 threshold is reached after roughly 180 frames.
        m_TutorialDelay = Mathf.Min(m_TutorialDelay + Time.deltaTime, 3.5f);


        // Two seconds into the first stage the player's rotation is stored once as Euler angles.
        if (m_TutorialDelay >= 2.0f && !rotationRecorded)
        {
            rotationRecorded = true;
            oldFrameRotation = player.transform.rotation.eulerAngles;
        }
        if(m_TutorialDelay >=3.0f)
        {

            // From here the current stage's condition is checked every frame until a stage
            // advances and resets the delay.
            StateMachine();
        }
    }

    private void StateMachine()
    {
        // Only the handler for the current stage runs; End, or any value without a case, does
        // nothing.
        switch (m_TutorialStage)
        {
            case TutorialStage.GrabWeapon:
                GrabWeaponTutorialStage();
                break;
            case TutorialStage.PickupAmmo:
                PickupAmmoTutorialStage();
                break;
            case TutorialStage.ShootEnemy:
                ShootEnemyTutorialStage();
                break;
            case TutorialStage.MoveTo:
                MoveToStage();
                break;
            case TutorialStage.ShootEnemy2:
                ShootEnemy2TutorialStage();
                break;
            case TutorialStage.Unlock:
                Unlock();
                break;
            case TutorialStage.MoveTo2:
                MoveToStage2();
                break;
            case TutorialStage.ShootEnemyHealth:
                ShootEnemyHealthTutorialStage();
                break;
            case TutorialStage.PickupHealth:
                PickupHealthTutorialStage();
                break;
            case TutorialStage.MoveTo3:
                MoveToStage3();
                break;
            case TutorialStage.ShootEnemy3:
                ShootEnemyTutorialStage3();
                break;
            case TutorialStage.MoveTo4:
                MoveToStage4();
                break;
            case TutorialStage.ShootBoss:
                ShootBossTutorialStage();
                break;
        }
    }

    /// <summary>
    /// Completes when the player's WeaponBehaviorComponent has bulletsPerClip above 1, so a value
    /// of exactly 1 does not count. It then destroys the tutorial gun, hides the grab prompts,
    /// canvas and pickup prompt, and shows the ammo prompts and pickup.
    /// </summary>
    private void GrabWeaponTutorialStage()
    {
        if(player.WeaponBehaviorComponent.bulletsPerClip > 1)
        {
            foreach (var obj in GrabWeaponTutorial)
            {
                if (obj)
                {
                    obj.SetActive(false);
                }
            }
            if (TutorialGun)
            {
                Destroy(TutorialGun);
            }
            if (TutorialCanvas)
            {
                TutorialCanvas.SetActive(false);
            }
            if (PickupTutorial)
            {
                PickupTutorial.SetActive(false);
            }
            foreach (var obj in PickUpAmmoTutorial)
            {
                if (obj)
                {
                    obj.SetActive(true);
                }
            }
            if (ammoPickup)
            {
                // PickupAmmoTutorialStage waits for this object to be destroyed, so collecting it
                // must destroy it; only deactivating it would leave that stage waiting.
                ammoPickup.SetActive(true);
            }
            AdvanceTutorialStage();
        }
    }

    /// <summary>
    /// Unity's null check turns true once ammoPickup is destroyed; if the field is left unassigned,
    /// the stage passes as soon as its delay ends.
    /// </summary>
    private void PickupAmmoTutorialStage()
    {
        if (!ammoPickup)
        {
            foreach (var obj in PickUpAmmoTutorial)
            {
                if (obj)
                {
                    obj.SetActive(false);
                }
            }
            foreach (var obj in ShootTutorial)
            {
                if (obj)
                {
                    obj.SetActive(true);
                }
            }

            AdvanceTutorialStage();
        }
    }

    /// <summary>
    /// Advances once CheckEnemies reports the first group cleared, destroying the stage's marker
    /// objects and showing the first move prompts.
    /// </summary>
    private void ShootEnemyTutorialStage()
    {
        if (CheckEnemies())
        {
            foreach (var obj in ShootTutorial)
            {
                if (obj)
                {
                    obj.SetActive(false);
                }
            }
            foreach (var obj in ShootTutorialObjs)
            {
                if (obj)
                {
                   Destroy(obj);
                }
            }
            foreach (var obj in MoveToTutorial)
            {
                if (obj)
                {
                    obj.SetActive(true);
                }
            }

            AdvanceTutorialStage();
            // The fire button tint is set to white once the first enemy group is cleared.
            gameplay.fireButtonImage.color = Color.white;
        }
    }


    /// <summary>
    /// Ends when MoveToTutorialTrigger reports passed; the trigger must be assigned, because it is
    /// read without a null check.
    /// </summary>
    private void MoveToStage()
    {
        if (MoveToTutorialTrigger.passed)
        {
            foreach (var obj in MoveToTutorial)
            {
                if (obj)
                {
                    obj.SetActive(false);
                }
            }
            foreach (var obj in MoveToTutorialObjs)
            {
                if (obj)
                {
                    Destroy(obj);
                }
            }
            foreach (var obj in ShootTutorial2)
            {
                if (obj)
                {
                    obj.SetActive(true);
                }
            }
            AdvanceTutorialStage();
        }
    }

    /// <summary>
    /// After the second group is cleared, the unlock prompts are shown and Unlockanim is played if
    /// assigned, then the stage moves to Unlock.
    /// </summary>
    private void ShootEnemy2TutorialStage()
    {
        if (CheckEnemies2())
        {
            foreach (var obj in ShootTutorial2)
            {
                if (obj)
                {
                    obj.SetActive(false);
                }
            }
            foreach (var obj in ShootTutorialObjs2)
            {
                if (obj)
                {
                    Destroy(obj);
                }
            }
            foreach (var obj in UnlockTutorial)
            {
                if (obj)
                {
                    obj.SetActive(true);
                }
            }
            if(Unlockanim)
            {
                Unlockanim.Play();
            }

            AdvanceTutorialStage();
        }
    }

    /// <summary>
    /// Waits for UnlockTutorialArrows, which needs every UnlockTutorialObjs entry already gone,
    /// then opens the second move stage.
    /// </summary>
    private void Unlock()
    {
        if (UnlockTutorialArrows())
        {
            foreach (var obj in UnlockTutorial)
            {
                if (obj)
                {
                    obj.SetActive(false);
                }
            }
            foreach (var obj in UnlockTutorialObjs)
            {
                if (obj)
                {
                    Destroy(obj);
                }
            }
            foreach (var obj in MoveToTutorial2)
            {
                if (obj)
                {
                    obj.SetActive(true);
                }
            }

            AdvanceTutorialStage();
        }
    }

    /// <summary>
    /// Follows the same steps as MoveToStage using the second trigger, and leads into the health
    /// enemy stage.
    /// </summary>
    private void MoveToStage2()
    {
        if (MoveToTutorialTrigger2.passed)
        {
            foreach (var obj in MoveToTutorial2)
            {
                if (obj)
                {
                    obj.SetActive(false);
                }
            }
            foreach (var obj in MoveToTutorialObjs2)
            {
                if (obj)
                {
                    Destroy(obj);
                }
            }
            foreach (var obj in ShootTutorialHealth)
            {
                if (obj)
                {
                    obj.SetActive(true);
                }
            }
            AdvanceTutorialStage();
        }
    }  
    
    /// <summary>
    /// Clearing enemiesHealth reveals the health pickup prompts used by PickupHealthTutorialStage.
    /// </summary>
    private void ShootEnemyHealthTutorialStage()
    {
        if (CheckEnemiesHealth())
        {
            foreach (var obj in ShootTutorialHealth)
            {
                if (obj)
                {
                    obj.SetActive(false);
                }
            }
            foreach (var obj in ShootTutorialObjsHealth)
            {
                if (obj)
                {
                    Destroy(obj);
                }
            }
            foreach (var obj in PickupHealthTutorial)
            {
                if (obj)
                {
                    obj.SetActive(true);
                }
            }

            AdvanceTutorialStage();
        }
    }

    /// <summary>
    /// Like PickupAmmoTutorialStage, this waits for healthPickup to be destroyed, and an unassigned
    /// field passes immediately.
    /// </summary>
    private void PickupHealthTutorialStage()
    {
        if (!healthPickup)
        {
            foreach (var obj in PickupHealthTutorial)
            {
                if (obj)
                {
                    obj.SetActive(false);
                }
            }
            foreach (var obj in PickupHealthObjs)
            {
                if (obj)
                {
                    Destroy(obj);
                }
            }
            foreach (var obj in MoveToTutorial3)
            {
                if (obj)
                {
                    obj.SetActive(true);
                }
            }

            AdvanceTutorialStage();
        }
    }

    /// <summary>
    /// The third trigger leads into the third enemy group.
    /// </summary>
    private void MoveToStage3()
    {
        if (MoveToTutorialTrigger3.passed)
        {
            foreach (var obj in MoveToTutorial3)
            {
                if (obj)
                {
                    obj.SetActive(false);
                }
            }
            foreach (var obj in MoveToTutorialObjs3)
            {
                if (obj)
                {
                    Destroy(obj);
                }
            }
            foreach (var obj in ShootTutorial3)
            {
                if (obj)
                {
                    obj.SetActive(true);
                }
            }
            AdvanceTutorialStage();
        }
    }

    /// <summary>
    /// Clearing enemies3 shows the final move prompts.
    /// </summary>
    private void ShootEnemyTutorialStage3()
    {
        if (CheckEnemies3())
        {
            foreach (var obj in ShootTutorial3)
            {
                if (obj)
                {
                    obj.SetActive(false);
                }
            }
            foreach (var obj in ShootTutorialObjs3)
            {
                if (obj)
                {
                    Destroy(obj);
                }
            }
            foreach (var obj in MoveToTutorial4)
            {
                if (obj)
                {
                    obj.SetActive(true);
                }
            }

            AdvanceTutorialStage();
        }
    }

    /// <summary>
    /// The fourth trigger shows the boss prompts and starts the boss stage.
    /// </summary>
    private void MoveToStage4()
    {
        if (MoveToTutorialTrigger4.passed)
        {
            foreach (var obj in MoveToTutorial4)
            {
                if (obj)
                {
                    obj.SetActive(false);
                }
            }
            foreach (var obj in MoveToTutorialObjs4)
            {
                if (obj)
                {
                    Destroy(obj);
                }
            }
            foreach (var obj in ShootTutorialBoss)
            {
                if (obj)
                {
                    obj.SetActive(true);
                }
            }
            AdvanceTutorialStage();
        }
    }

    /// <summary>
    /// Never calls AdvanceTutorialStage, so the stage stays ShootBoss and this block runs again
    /// every frame once the boss group is cleared. The null checks skip objects already destroyed,
    /// and disabling each ambience AudioSource stops its playback.
    /// </summary>
    private void ShootBossTutorialStage()
    {
        if (CheckEnemiesBoss())
        {
            foreach (var obj in ShootTutorialBoss)
            {
                if (obj)
                {
                    obj.SetActive(false);
                }
            }
            foreach (var obj in ShootTutorialObjsBoss)
            {
                if (obj)
                {
                    Destroy(obj);
                }
            }
            foreach (var amb in LevelAmbience)
            {
                if (amb)
                {
                    amb.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Adding one moves to the next enum member, so the sequence follows the declaration order of
    /// TutorialStage; resetting the delay gives the new stage its three second pause before its
    /// condition is checked.
    /// </summary>
    private void AdvanceTutorialStage()
    {
        m_TutorialStage += 1;
        m_TutorialDelay = 0.0f;
    }
}

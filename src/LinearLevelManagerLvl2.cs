/*
 * Runs this level's tutorial as a one-way sequence of stages. Once the loader screen closes,
 * Update lets a timer run and then calls the handler for the current stage every frame. Each
 * handler polls one completion condition: a group of enemies at zero health, a trigger passed,
 * props destroyed, the player crouched, or night vision switched on. When its condition is met,
 * the handler hides its own prompts, destroys its props, shows the next stage's prompts and calls
 * NextState. Apart from the first stage, a handler relies on the stage before it to have shown its
 * prompts, so the stages must run in enum order.
 */
using UnityEngine;
using UnityEngine.UI;

public class LinearLevelManagerLvl2 : MonoBehaviour
{
    /// <summary>
    /// Every entry is switched on once in Start.
    /// </summary>
    public GameObject[] OriginalDeactivate;
    /// <summary>
    /// Switched off when the boss group is cleared.
    /// </summary>
    public AudioSource[] LevelAmbience;
    /// <summary>
    /// The Inspector value is replaced in Start by the instance registered with Locator; its
    /// rotation is read once, two seconds into the level.
    /// </summary>
    public FPSPlayer player;
    /// <summary>
    /// Each enemy group is polled by its matching Cleared method. A null entry or one with Health
    /// at or below zero counts as dead, so an empty array clears at once.
    /// </summary>
    public Stats[] enemies;
    public Stats[] enemies2;
    public Stats[] enemies3;
    public Stats[] enemiesCore;
    public Stats[] enemies4;
    public Stats[] enemiesBoss;
    /// <summary>
    /// Activated by Update on every frame after the loader has closed.
    /// </summary>
    public GameObject TutorialCanvas;
    public GameObject[] ShootTutorial;
    public GameObject[] ShootTutorialObjs;
    public GameObject[] MoveToTutorial;
    public GameObject[] MoveToTutorialObjs;
    /// <summary>
    /// The MoveMsg stages advance on the passed flag of their trigger; the trigger objects are not
    /// destroyed with the props.
    /// </summary>
    public PlayerTrigger MoveToTutorialTrigger;
    public GameObject[] ShootTutorial2;
    public GameObject[] ShootTutorialObjs2;
    public GameObject[] MoveToTutorial2;
    public GameObject[] MoveToTutorialObjs2;
    public PlayerTrigger MoveToTutorialTrigger2;
    public GameObject[] ShootTutorial3;
    public GameObject[] ShootTutorialObjs3;
    public GameObject[] UnlockTutorial;
    /// <summary>
    /// Optional; it is played only if assigned, when the first unlock prompts appear.
    /// </summary>
    public Animation Unlockanim;
    public GameObject[] UnlockTutorialObjs;
    public GameObject[] MoveToTutorial3;
    public GameObject[] MoveToTutorialObjs3;
    public PlayerTrigger MoveToTutorialTrigger3;
    public GameObject[] BreakTutorial;
    public GameObject[] BreakTutorialObjs;
    public GameObject[] CrouchTutorial;
    /// <summary>
    /// Whatever the Inspector holds is replaced in BreakMsg by the crouch button from UIManager.
    /// That button stays visible until the boss group is cleared.
    /// </summary>
    public GameObject CrouchTutorialObj;
    public GameObject[] MoveToTutorialCrawl;
    public GameObject[] MoveToTutorialObjsCrawl;
    public PlayerTrigger MoveToTutorialTriggerCrawl;
    public GameObject[] ShootTutorialCore;
    public GameObject[] ShootTutorialObjsCore;
    public GameObject[] UnlockTutorial2;
    public Animation Unlockanim2;
    public GameObject[] UnlockTutorialObjs2;
    public GameObject[] VisionTutorial;
    /// <summary>
    /// Assigned in UnlockWeapon2 and hidden again in BossShot, which therefore needs that stage to
    /// have run first.
    /// </summary>
    private GameObject nightVisionGoggles;
    private bool backToNormal = false;
    public GameObject directionalLight;
    /// <summary>
    /// Reassigned in UnlockWeapon2 from the goggles object, so any Inspector value is overwritten
    /// before NightVisionMsg reads it.
    /// </summary>
    public enableNightVision nightVision;
    public GameObject[] MoveToTutorial4;
    public GameObject[] MoveToTutorialObjs4;
    public PlayerTrigger MoveToTutorialTrigger4;
    public GameObject[] ShootTutorial4;
    public GameObject[] ShootTutorialObjs4;
    public GameObject[] ShootTutorialBoss;
    public GameObject[] ShootTutorialObjsBoss;
    public Animation Unlockanim3;
    public Image EndTutorialObj;
	
	/// <summary>
	/// The declaration order is the run order, because NextState adds one to the value. BossShot
	/// never advances, and StateMachine has no case for strtGame.
	/// </summary>
	public enum TutorialStage
	{
		ShootMsg1,
		MoveMsg1,
		ShootMsg2,
		MoveMsg2,
		ShootMsg3,
		Unlock,
		MoveMsg3,
		BreakMsg,
		Crouch,
		MoveCrawl,
		ShootCore,
		UnlockWeapon2,
		NightVision,
		MoveMsg4,
		ShootMsg4,
        BossShot,
        strtGame
	}
	
	private TutorialStage state = TutorialStage.ShootMsg1;
	/// <summary>
	/// Holds the player's rotation as Euler angles, captured once when the timer first reaches two
	/// seconds.
	/// </summary>
	private Vector3 euler = new Vector3();
	private Vector3 rainbow = new Vector3();
    /// <summary>
    /// Counts seconds since the level started or since the last stage change, clamped at 3.5 so it
    /// never grows without bound.
    /// </summary>
    private float timer = 0;
	private bool firstPhasePassed = false;
    [HideInInspector]
    public bool finished = false;
	private bool endReached = false;
	
	private UIManager uiManager;
	private UIGamePlay gameplay;
	private UIInformationManager informationManager;


    /// <summary>
    /// Registering in Awake lets other components fetch this manager from Locator in their own
    /// Start, since every Awake runs before any Start.
    /// </summary>
    void Awake()
    {
        Locator.Add<LinearLevelManagerLvl2>(this, true);
    }
    
	/// <summary>
	/// Caches the UI and player services. These lookups assume the services have already registered
	/// with Locator.
	/// </summary>
	void Start()
	{
		uiManager = Locator.Get<UIManager>();
		gameplay = Locator.Get<UIGamePlay>();
		player = Locator.Get<FPSPlayer>();
		informationManager = UIInformationManager.Instance;
		
		for (int i = 0; i < OriginalDeactivate.Length; i++)
		{
			OriginalDeactivate[i].SetActive(true);
		}
		// Hides the parent of the enemy counter text, so no enemy count shows during the tutorial.
		informationManager.m_EnemyText.transform.parent.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Returns true only when no entry is still alive. For example, Health values {0, 5} give
	/// false; once the second reaches 0, or its entry becomes null, the method gives true.
	/// </summary>
	bool EnemiesCleared()
	{
		for(int i = 0; i < enemies.Length; i++)
		{
			if (enemies[i] != null && enemies[i].Health > 0)
			{
				return false;
			}
		}
		return true;
	}

    /// <summary>
    /// Unity objects compare false once destroyed, so this turns true when every unlock prop has
    /// been destroyed elsewhere or was never assigned.
    /// </summary>
    bool UnlockObjsCleared()
    {
        for (int i = 0; i < UnlockTutorialObjs.Length; i++)
        {
            if (UnlockTutorialObjs[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same test as EnemiesCleared, applied to the second group.
    /// </summary>
    bool Enemies2Cleared()
	{
		for(int i = 0; i < enemies2.Length; i++)
		{
			if (enemies2[i] != null && enemies2[i].Health > 0)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Same test as EnemiesCleared, applied to the third group.
	/// </summary>
	bool Enemies3Cleared()
	{
		for(int i = 0; i < enemies3.Length; i++)
		{
			if (enemies3[i] != null && enemies3[i].Health > 0)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Like UnlockObjsCleared: true once every breakable prop is gone or unassigned.
	/// </summary>
	bool BreakObjsCleared()
	{
		for (int i = 0; i < BreakTutorialObjs.Length; i++)
		{
			if (BreakTutorialObjs[i])
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Same health test, applied to the core group shown after the crawl.
	/// </summary>
	bool EnemiesCoreCleared()
    {
        for (int i = 0; i < enemiesCore.Length; i++)
        {
            if (enemiesCore[i] != null && enemiesCore[i].Health > 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True once every object of the second unlock set has been destroyed or was never assigned.
    /// </summary>
    bool UnlockObjs2Cleared()
    {
        for (int i = 0; i < UnlockTutorialObjs2.Length; i++)
        {
            if (UnlockTutorialObjs2[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same health test, applied to the fourth group shown after night vision.
    /// </summary>
    bool Enemies4Cleared()
    {
        for (int i = 0; i < enemies4.Length; i++)
        {
            if (enemies4[i] != null && enemies4[i].Health > 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same health test, applied to the boss group; an empty array lets the final stage finish at
    /// once.
    /// </summary>
    bool EnemiesBossCleared()
    {
        for (int i = 0; i < enemiesBoss.Length; i++)
        {
            if (enemiesBoss[i] != null && enemiesBoss[i].Health > 0)
            {
                return false;
            }
        }
        return true;
    }
	
    /// <summary>
    /// While the loader object is active, the tutorial is frozen: the timer does not run and no
    /// stage is checked. After the loader closes, the gameplay UI and the tutorial canvas are
    /// activated again on every frame.
    /// </summary>
    void Update()
    {
		if (uiManager != null && uiManager.Loader != null)
		{
			if (uiManager.Loader.gameObject.activeSelf)
				return;
			else
			{
				gameplay.gameObject.SetActive (true);
				TutorialCanvas.SetActive(true);
			}

		}
		// After a stage change the timer restarts at 0, so the next handler first runs about three
		// seconds later. Example: at 60 frames per second that is roughly 180 frames.
		timer = Mathf.Min(timer + Time.deltaTime, 3.5f);
		// The firstPhasePassed flag makes this capture happen once, however long the timer stays
		// at or above two seconds.
		if (timer >= 2.0f && !firstPhasePassed)
		{
			firstPhasePassed = true;
			euler = player.transform.rotation.eulerAngles;
		}
		if (timer >= 3.0f)
		{
			StateMachine();
		}
    }
	
	/// <summary>
	/// Dispatches to exactly one handler per frame, chosen by the current stage.
	/// </summary>
	void StateMachine()
	{
		switch (state)
		{
			case TutorialStage.ShootMsg1:
				ShootMsg1();
				break;
			case TutorialStage.MoveMsg1:
				MoveMsg1();
				break;
			case TutorialStage.ShootMsg2:
				ShootMsg2();
				break;
			case TutorialStage.MoveMsg2:
				MoveMsg2();
				break;
			case TutorialStage.ShootMsg3:
				ShootMsg3();
				break;
			case TutorialStage.Unlock:
                UnlockWeapon();
                break;
            case TutorialStage.MoveMsg3:
                MoveMsg3();
                break;
            case TutorialStage.BreakMsg:
                BreakMsg();
                break;
            case TutorialStage.Crouch:
                Crouch();
                break;
            case TutorialStage.MoveCrawl:
                MoveCrawl();
                break;
            case TutorialStage.ShootCore:
                ShootCore();
                break;
            case TutorialStage.UnlockWeapon2:
                UnlockWeapon2();
                break;
            case TutorialStage.NightVision:
                NightVisionMsg();
                break;
            case TutorialStage.MoveMsg4:
                MoveMsg4();
                break;
            case TutorialStage.ShootMsg4:
                ShootMsg4();
                break;
            case TutorialStage.BossShot:
                BossShot();
                break;
        }
	}
	
	/// <summary>
	/// This is the only handler that shows its own prompts, and it does so on every frame until the
	/// first group is dead, because no earlier stage has shown them.
	/// </summary>
	void ShootMsg1()
	{
		for (int i = 0; i < ShootTutorial.Length; i++)
		{
			if (ShootTutorial[i])
			{
				ShootTutorial[i].SetActive(true);
			}
		}
		if (EnemiesCleared())
		{
			for (int i = 0; i < ShootTutorial.Length; i++)
			{
				if (ShootTutorial[i])
				{
					ShootTutorial[i].SetActive(false);
				}
			}
			
			for (int i = 0; i < ShootTutorialObjs.Length; i++)
			{
				if (ShootTutorialObjs[i])
				{
					Destroy(ShootTutorialObjs[i]);
				}
			}
			for (int i = 0; i < MoveToTutorial.Length; i++)
            {
                if(MoveToTutorial[i])
                {
                    MoveToTutorial[i].SetActive(true);
                }
            }
			NextState();
            // The fire button image is tinted white once the first shooting stage is complete.
            gameplay.fireButtonImage.color = Color.white;
            }
	}

    /// <summary>
    /// Waits for the player to reach the first trigger, then swaps the movement prompts for the
    /// second shooting prompts.
    /// </summary>
    void MoveMsg1()
    {
        if (MoveToTutorialTrigger.passed)
        {
            for (int i = 0; i < MoveToTutorial.Length; i++)
            {
                if (MoveToTutorial[i])
                {
                    MoveToTutorial[i].SetActive(false);
                }
            }
            for (int i = 0; i < MoveToTutorialObjs.Length; i++)
            {
                if (MoveToTutorialObjs[i])
                {
                    Destroy(MoveToTutorialObjs[i]);
                }
            }
            for (int i = 0; i < ShootTutorial2.Length; i++)
            {
                if (ShootTutorial2[i])
                {
                    ShootTutorial2[i].SetActive(true);
                }
            }
            NextState();
        }
    }
	
	/// <summary>
	/// The second group's prompts were shown by MoveMsg1; this stage only waits for the group to
	/// die.
	/// </summary>
	void ShootMsg2()
	{
		if (Enemies2Cleared())
		{
			for (int i = 0; i < ShootTutorial2.Length; i++)
			{
				if (ShootTutorial2[i])
				{
					ShootTutorial2[i].SetActive(false);
				}
			}
			
			for (int i = 0; i < ShootTutorialObjs2.Length; i++)
			{
				if (ShootTutorialObjs2[i])
				{
					Destroy(ShootTutorialObjs2[i]);
				}
			}
			for (int i = 0; i < MoveToTutorial2.Length; i++)
			{
				if (MoveToTutorial2[i])
				{
					MoveToTutorial2[i].SetActive(true);
				}
			}
			NextState();
		}
	}
	
	/// <summary>
	/// Reaching the second trigger brings up the third shooting prompts.
	/// </summary>
	void MoveMsg2()
    {
        if (MoveToTutorialTrigger2.passed)
        {
            for (int i = 0; i < MoveToTutorial2.Length; i++)
            {
                if (MoveToTutorial2[i])
                {
                    MoveToTutorial2[i].SetActive(false);
                }
            }
            for (int i = 0; i < MoveToTutorialObjs2.Length; i++)
            {
                if (MoveToTutorialObjs2[i])
                {
                    Destroy(MoveToTutorialObjs2[i]);
                }
            }
            for (int i = 0; i < ShootTutorial3.Length; i++)
            {
                if (ShootTutorial3[i])
                {
                    ShootTutorial3[i].SetActive(true);
                }
            }
            NextState();
        }
    }
	
	/// <summary>
	/// Clearing the third group shows the unlock prompts and starts the unlock animation, if one is
	/// assigned.
	/// </summary>
	void ShootMsg3()
	{
		if (Enemies3Cleared())
		{
			for (int i = 0; i < ShootTutorial3.Length; i++)
			{
				if (ShootTutorial3[i])
				{
					ShootTutorial3[i].SetActive(false);
				}
			}
			
			for (int i = 0; i < ShootTutorialObjs3.Length; i++)
			{
				if (ShootTutorialObjs3[i])
				{
					Destroy(ShootTutorialObjs3[i]);
				}
			}
			for (int i = 0; i < UnlockTutorial.Length; i++)
			{
				if (UnlockTutorial[i])
				{
					UnlockTutorial[i].SetActive(true);
				}
			}
			if (Unlockanim)
				Unlockanim.Play();
			NextState();
		}
	}
	
	/// <summary>
	/// Waits until every unlock prop is gone before it points the player to the third trigger.
	/// </summary>
	void UnlockWeapon()
	{
		if (UnlockObjsCleared())
		{
			for (int i = 0; i < UnlockTutorial.Length; i++)
			{
				if (UnlockTutorial[i])
				{
					UnlockTutorial[i].SetActive(false);
				}
			}
			
			for (int i = 0; i < UnlockTutorialObjs.Length; i++)
			{
				if (UnlockTutorialObjs[i])
				{
					Destroy(UnlockTutorialObjs[i]);
				}
			}
			for (int i = 0; i < MoveToTutorial3.Length; i++)
			{
				if (MoveToTutorial3[i])
				{
					MoveToTutorial3[i].SetActive(true);
				}
			}
			NextState();
		}
	}
	
	/// <summary>
	/// Reaching the third trigger brings up the prompts for breaking objects.
	/// </summary>
	void MoveMsg3()
    {
        if (MoveToTutorialTrigger3.passed)
        {
            for (int i = 0; i < MoveToTutorial3.Length; i++)
            {
                if (MoveToTutorial3[i])
                {
                    MoveToTutorial3[i].SetActive(false);
                }
            }
            for (int i = 0; i < MoveToTutorialObjs3.Length; i++)
            {
                if (MoveToTutorialObjs3[i])
                {
                    Destroy(MoveToTutorialObjs3[i]);
                }
            }
            for (int i = 0; i < BreakTutorial.Length; i++)
            {
                if (BreakTutorial[i])
                {
                    BreakTutorial[i].SetActive(true);
                }
            }
            NextState();
        }
    }
	
	/// <summary>
	/// When every breakable prop is gone, the crouch prompts and the crouch button are shown.
	/// </summary>
	void BreakMsg()
	{
		if (BreakObjsCleared())
		{
			for (int i = 0; i < BreakTutorial.Length; i++)
			{
				if (BreakTutorial[i])
				{
					BreakTutorial[i].SetActive(false);
				}
			}
			
			for (int i = 0; i < BreakTutorialObjs.Length; i++)
			{
				if (BreakTutorialObjs[i])
				{
					Destroy(BreakTutorialObjs[i]);
				}
			}
			for (int i = 0; i < CrouchTutorial.Length; i++)
			{
				if (CrouchTutorial[i])
				{
					CrouchTutorial[i].SetActive(true);
				}
			}

            // Fetches the crouch button from UIManager, so any Inspector value for
            // CrouchTutorialObj is replaced; BossShot hides it later.
            CrouchTutorialObj = Locator.Get<UIManager>().crouchButton;
            CrouchTutorialObj.SetActive(true);
            NextState();
		}
	}

    /// <summary>
    /// Looks up the walker on every call and advances when its crouched flag is set. No props are
    /// destroyed at this stage.
    /// </summary>
    void Crouch()
    {
        FPSRigidBodyWalker walker = Locator.Get<FPSRigidBodyWalker>();
        if (walker.crouched)
        {
            for (int i = 0; i < CrouchTutorial.Length; i++)
            {
                if (CrouchTutorial[i])
                {
                    CrouchTutorial[i].SetActive(false);
                }
            }

            for (int i = 0; i < MoveToTutorialCrawl.Length; i++)
            {
                if (MoveToTutorialCrawl[i])
                {
                    MoveToTutorialCrawl[i].SetActive(true);
                }
            }
            NextState();
        }
    }

    /// <summary>
    /// Reaching the crawl trigger brings up the prompts for shooting the core group.
    /// </summary>
    void MoveCrawl()
    {
        if (MoveToTutorialTriggerCrawl.passed)
        {
            for (int i = 0; i < MoveToTutorialCrawl.Length; i++)
            {
                if (MoveToTutorialCrawl[i])
                {
                    MoveToTutorialCrawl[i].SetActive(false);
                }
            }
            for (int i = 0; i < MoveToTutorialObjsCrawl.Length; i++)
            {
                if (MoveToTutorialObjsCrawl[i])
                {
                    Destroy(MoveToTutorialObjsCrawl[i]);
                }
            }
            for (int i = 0; i < ShootTutorialCore.Length; i++)
            {
                if (ShootTutorialCore[i])
                {
                    ShootTutorialCore[i].SetActive(true);
                }
            }
            NextState();
        }
    }

    /// <summary>
    /// Clearing the core group shows the second unlock prompts and plays Unlockanim2, if it is
    /// assigned.
    /// </summary>
    void ShootCore()
    {
        if (EnemiesCoreCleared())
        {
            for (int i = 0; i < ShootTutorialCore.Length; i++)
            {
                if (ShootTutorialCore[i])
                {
                    ShootTutorialCore[i].SetActive(false);
                }
            }

            for (int i = 0; i < ShootTutorialObjsCore.Length; i++)
            {
                if (ShootTutorialObjsCore[i])
                {
                    Destroy(ShootTutorialObjsCore[i]);
                }
            }
            for (int i = 0; i < UnlockTutorial2.Length; i++)
            {
                if (UnlockTutorial2[i])
                {
                    UnlockTutorial2[i].SetActive(true);
                }
            }
            if (Unlockanim2)
                Unlockanim2.Play();
            NextState();
        }
    }
	
	/// <summary>
	/// Once the second unlock props are gone, the scene goes dark: ambient light is lowered and the
	/// directional light is switched off. The night vision goggles are then shown.
	/// </summary>
	void UnlockWeapon2()
	{
		if (UnlockObjs2Cleared())
		{
            RenderSettings.ambientLight = new Color32(15, 12, 15, 15);
            for (int i = 0; i < UnlockTutorial2.Length; i++)
			{
				if (UnlockTutorial2[i])
				{
					UnlockTutorial2[i].SetActive(false);
				}
			}
			
			for (int i = 0; i < UnlockTutorialObjs2.Length; i++)
			{
				if (UnlockTutorialObjs2[i])
				{
					Destroy(UnlockTutorialObjs2[i]);
				}
			}
			for (int i = 0; i < VisionTutorial.Length; i++)
			{
				if (VisionTutorial[i])
				{
					VisionTutorial[i].SetActive(true);
				}
			}
            nightVisionGoggles = Locator.Get<UIManager>().nightVisionGoggles;
            nightVisionGoggles.SetActive(true);
            // NightVisionMsg polls this component's nightVision flag, so it must be fetched before
            // that stage runs.
            nightVision = nightVisionGoggles.GetComponent<enableNightVision>();
			directionalLight.SetActive (false);
			NextState();
			
		}
	}
	
	/// <summary>
	/// Advances as soon as night vision is on; turning it off afterwards does not go back a stage.
	/// </summary>
	void NightVisionMsg()
    {
        if (nightVision.nightVision)
        {
            for (int i = 0; i < VisionTutorial.Length; i++)
            {
                if (VisionTutorial[i])
                {
                    VisionTutorial[i].SetActive(false);
                }
            }
            for (int i = 0; i < MoveToTutorial4.Length; i++)
            {
                if (MoveToTutorial4[i])
                {
                    MoveToTutorial4[i].SetActive(true);
                }
            }
            NextState();
        }
    }
	
	/// <summary>
	/// Reaching the fourth trigger brings up the fourth shooting prompts.
	/// </summary>
	void MoveMsg4()
    {
        if (MoveToTutorialTrigger4.passed)
        {
            for (int i = 0; i < MoveToTutorial4.Length; i++)
            {
                if (MoveToTutorial4[i])
                {
                    MoveToTutorial4[i].SetActive(false);
                }
            }
            for (int i = 0; i < MoveToTutorialObjs4.Length; i++)
            {
                if (MoveToTutorialObjs4[i])
                {
                    Destroy(MoveToTutorialObjs4[i]);
                }
            }
            for (int i = 0; i < ShootTutorial4.Length; i++)
            {
                if (ShootTutorial4[i])
                {
                    ShootTutorial4[i].SetActive(true);
                }
            }
            NextState();
        }
    }
	
	/// <summary>
	/// Clearing the fourth group shows the boss prompts and plays Unlockanim3, if it is assigned.
	/// </summary>
	void ShootMsg4()
	{
		if (Enemies4Cleared())
		{
			
			for (int i = 0; i < ShootTutorial4.Length; i++)
			{
				if (ShootTutorial4[i])
				{
					ShootTutorial4[i].SetActive(false);
				}
			}
			
			for (int i = 0; i < ShootTutorialObjs4.Length; i++)
			{
				if (ShootTutorialObjs4[i])
				{
					Destroy(ShootTutorialObjs4[i]);
				}
			}
			for (int i = 0; i < ShootTutorialBoss.Length; i++)
			{
				if (ShootTutorialBoss[i])
				{
					ShootTutorialBoss[i].SetActive(true);
				}
			}
			if (Unlockanim3)
				Unlockanim3.Play();
			NextState();
		}
	}
	
	/// <summary>
	/// This is the last stage checked and it never calls NextState. After the boss group is cleared
	/// it therefore repeats the same hiding on every later frame. Ambient light and the directional
	/// light stay as UnlockWeapon2 left them.
	/// </summary>
	void BossShot()
	{
		if (EnemiesBossCleared())
		{
			for (int i = 0; i < ShootTutorialBoss.Length; i++)
			{
				if (ShootTutorialBoss[i])
				{
					ShootTutorialBoss[i].SetActive(false);
				}
			}
			
			for (int i = 0; i < ShootTutorialObjsBoss.Length; i++)
			{
				if (ShootTutorialObjsBoss[i])
				{
					Destroy(ShootTutorialObjsBoss[i]);
				}
			}
			for (int i = 0; i < LevelAmbience.Length; i++)
			{
				if (LevelAmbience[i])
				{
					LevelAmbience[i].enabled = false;
				}
			}
            // Both objects were assigned by earlier stages; this line relies on BreakMsg and
            // UnlockWeapon2 having run.
            CrouchTutorialObj.SetActive(false);
            nightVisionGoggles.SetActive(false);
		}
	}

	/// <summary>
	/// Moves to the next enum value, for example from ShootMsg1 (0) to MoveMsg1 (1). Resetting the
	/// timer is what creates the pause of about three seconds before the next stage's handler runs.
	/// </summary>
	void NextState()
	{
		state = state + 1;
		timer = 0;
	}
}

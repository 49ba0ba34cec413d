/*
 * Runs the tank's per-frame behaviour by reading the state that TankStateController sets and
 * dispatching to the idle, attack and movement components. It also owns the looping AudioSource,
 * which TankMovement and TurretSoundReset switch between clips.
 */
using UnityEngine;

public class TankAIController : MonoBehaviour {
    [HideInInspector]
    public TankStateController _tankStateController;
    [HideInInspector]
    public TankIdle _tankIdle;
    [HideInInspector]
    public AttackController _attackController;
    [HideInInspector]
    public TankMovement _tankMovement;

    GameObject player;

    public AudioClip[] audioFX;
    public AudioSource idleSound;

	public CubePickupManager CubeManager;

    MeshRenderer enemyColour;

	// Use this for initialization
	void Start () {
        _tankStateController = GetComponent<TankStateController>();
        _tankIdle = GetComponent<TankIdle>();
        _attackController = GetComponent<AttackController>();
        _tankMovement = GetComponent<TankMovement>();

        idleSound = GetComponent<AudioSource>();

        // This requires audioFX to hold at least one clip; clip 0 is the sound used when not
        // driving, and TankMovement later switches to clip 3.
        idleSound.clip = audioFX[0];
        idleSound.loop = true;
        idleSound.Play();

        player = _tankStateController.player;

        // The first child's renderer is kept so that death pickups can take the body's material.
        enemyColour = transform.GetChild(0).GetComponent<MeshRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        ActionsController();
	}

    public void ActionsController()
    {
        //equivilent of create state 
        //Creating this if statement because when we Destroy() an object from the pool at runtime, we lose the reference.
        if(null == player)
        {
            // The player is looked up again by the "Player" tag whenever the cached reference has
            // gone null, for example after a pooled object is destroyed.
            player = GameObject.FindGameObjectWithTag("Player");
        }

        switch (_tankStateController.myAIState)
        {
            // Create lasts one dispatch, then moves straight to Idle.
            case TankStateController.AIStates.Create:
                _tankStateController.myAIState = TankStateController.AIStates.Idle;
                break;

            case TankStateController.AIStates.Idle:
                _tankIdle.IsAIIdle();
                _attackController.StopTurretSound();
                _attackController.SetLostFalse();
                break;

            // While Engaged, the turret keeps aiming at the player and the hull drives toward it,
            // but no shot is fired until the state becomes Attacking.
            case TankStateController.AIStates.Engaged:
                _attackController.IsAiming(player);
                _tankMovement.IsMoving(player);
                _attackController.SetLostFalse();
                break;

            case TankStateController.AIStates.Attacking:
                _attackController.IsAiming(player);
                _attackController.FireProjectile(player);
                TurretSoundReset();
                break;

            case TankStateController.AIStates.Search:
                _tankIdle.IsAISearching();
                // A zero stopping distance makes the agent drive all the way to the search point,
                // so TankIdle's 4-unit check can be reached.
                _tankStateController._agent.stoppingDistance = 0;
                break;

            // The pickups spawn one unit above the tank's position, using the body renderer's
            // material.
            case TankStateController.AIStates.Death:
                //Create Cubes for pickups
                CubeManager.SpawnBlocks(transform.position + Vector3.up*1, enemyColour.material);

                break;
        }
    }

    /// <summary>
    /// TurretSoundReset puts clip 0 back after movement has switched to clip 3, and restarts
    /// playback if it has stopped.
    /// </summary>
    void TurretSoundReset()
    {
        if (idleSound.clip != audioFX[0])
        {
            idleSound.clip = audioFX[0];
        }

        if (!idleSound.isPlaying)
        {
            idleSound.Play();
        }
    }
}

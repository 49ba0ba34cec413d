/*
 * Drives a turret's aiming and firing at a player object. IsAiming turns the head toward the
 * player by a limited angle per call and can hand control to TankIdle when the side probes meet a
 * non-Enemy object. FireProjectile picks a spread aim point and tilts the barrel. It then casts a
 * ray along the barrel and, on a Player hit, starts one WaitAndShoot shot per cooldown; on another
 * hit it starts the IsLostCount timer, which switches TankStateController to Search. Awake must
 * run first, because it caches the animators and audio sources both methods use.
 */
using UnityEngine ;
using UnityEngine.SceneManagement ;
using System.Collections ;
using System.Collections.Generic ;

public class AttackController : MonoBehaviour {

    [Header ( "Canon Settings." ) ]
    [SerializeField]
    [Tooltip("Time between shots.")]
    private float fireRate ;
    [Tooltip("Angular speed of the canon head..")]
    [SerializeField] private float aiming ;
    [SerializeField]
    [Tooltip("Projectile speed.")]
    private float bulletSpeed = 100f;

    [SerializeField]
    [Tooltip("Damage dealt per shot.")]
    private int damage ;
    [SerializeField]
    [Tooltip("Max distance to shoot.")]
    private float fireRange ;
    [SerializeField]
    [Tooltip("Max distance to notice the player.")]
    private float attackRange ;

    [SerializeField]
    [Tooltip("Inaccuracy in degrees.")]
    private float inaccuracyXYDegree = 5f;
    [SerializeField]
    private float inaccuracyZDegree = 2f;
    /// <summary>
    /// Cleared when a shot starts and set again after fireRate seconds in WaitAndShoot, so at most
    /// one shot runs per cooldown.
    /// </summary>
    private bool canFire;

    [Header ( "Object References." ) ]
    public GameObject head ;
    [SerializeField] private GameObject proyectile;
    [SerializeField] private Transform spawnPoint;
    [SerializeField] private Transform barrel;
    private Coroutine aimCoroutine;
    private Animator barrelAnimator ;
    private Animator bodyAnimator ;
    [SerializeField] private GameObject fireParticle;
    [SerializeField] private GameObject dustParticle;

    private AudioSource turretSound ;
    private AudioSource fireSound ;
    private bool isAiming ;

    [Header ( "Searching properties" ) ]
    [SerializeField]
    [Tooltip("Time before the tank looses the player and start serching")]
    private float isLostTime = 10f;

    [Header ( "Developer debug eyes only." ) ]
    public Transform GhostObject ;
    public Transform GhostObject2 ;
    public Vector3 lastPlayerPos ;
    public bool isPlayerLost ;
    public float timeSpeed = 1;
    /// <summary>
    /// Last value written to Time.timeScale; starting at 1 means a timeSpeed left at 1 never
    /// writes.
    /// </summary>
    private float appliedTimeSpeed = 1;
    private Coroutine isLostCoroutine ;

    /// <summary>
    /// Subtracted from the player's y before the elevation angle is computed in FireProjectile.
    /// </summary>
    [SerializeField] private float playerHeightOffset = 73.3f ; 

	// Use this for initialization
	void Awake ( ) {   
        canFire = true ; 
        // The barrel animator sits on the head's first child's first child, so the head must have
        // that nesting or GetChild fails.
        barrelAnimator = head.GetComponent<Transform> ( ).GetChild (0).GetChild (0).GetComponent <Animator> ( );
        bodyAnimator = head.GetComponent<Transform> ( ).parent.GetComponent <Animator> ( );
        fireParticle.SetActive (false) ;
        dustParticle.SetActive (false);
        turretSound = head.GetComponent <AudioSource> ( );
        fireSound = spawnPoint.GetComponent <AudioSource> ();
        // Needs a TankAIController on this object with at least three clips: index 2 is the
        // looping turret sound and index 1 the one-shot fire sound.
        turretSound.clip = GetComponent <TankAIController>().audioFX [2] ;
        turretSound.loop = true ;
        fireSound.clip = GetComponent <TankAIController>().audioFX [1] ;
        fireSound.loop = false ;
	}

    private void Update ( )
    {
        // This sets the global time scale for the whole game only when timeSpeed is changed, so a
        // pause or slow motion set elsewhere holds.
        if ( timeSpeed != appliedTimeSpeed )
        {
            appliedTimeSpeed = timeSpeed ;
            Time.timeScale = timeSpeed ;
        }
    }

    /// <summary>
    /// Rotates the head a bounded step toward the player each call and keeps the turret loop sound
    /// playing.
    /// </summary>
    public void IsAiming ( GameObject player )
    {
        Debug.DrawRay ( spawnPoint.transform.position , spawnPoint.transform.right*2f , Color.black );
        Debug.DrawRay ( spawnPoint.transform.position , spawnPoint.transform.right * -2f , Color.black );
        RaycastHit hit ;
        // Two 2-unit probes, to the spawn point's right and left; a hit on either side counts.
        if ( Physics.Raycast ( spawnPoint.transform.position , spawnPoint.transform.right * -1f , out hit , 2f ) || Physics.Raycast ( spawnPoint.transform.position , spawnPoint.transform.right , out hit , 2f ) )
        {
            // While Attacking, a side hit on anything not tagged Enemy calls TankIdle.IsNotAiming
            // and skips this call's rotation.
            if ( GetComponent<TankStateController> ( ).myAIState == TankStateController.AIStates.Attacking && hit.collider.tag != "Enemy" )
            {
                GetComponent <TankIdle> ( ).IsNotAiming ( ) ;
                return;
            }
        }
        isAiming = true ;
        Vector3 _direction = player.transform.position - barrel.position ;
        // Zeroing y keeps the turn flat, so the head only yaws.
        _direction.y = 0 ;
        // The turn is capped at aiming radians per second; with aiming 1.5 at 60 fps, each call
        // turns at most 0.025 rad, about 1.4°.
        Vector3 _heading = Vector3.RotateTowards ( head.transform.forward , _direction , aiming * Time.deltaTime , 0.5f ) ;
        head.transform.rotation = Quaternion.LookRotation ( _heading );

        Debug.DrawRay(spawnPoint.transform.position, _heading * fireRange, Color.red);
        // The loop clip is started once and keeps playing until StopTurretSound.
        if ( !turretSound.isPlaying )
        {
            turretSound.Play ( );
        }
    }

    public void StopTurretSound ( )
    {
        turretSound.Stop ( ) ;
    }

    private void OnDrawGizmos ( )
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere ( transform.position , fireRange );
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere ( transform.position , attackRange );
    }

    /// <summary>
    /// Aims with random spread, tilts the barrel, and fires only if a ray along the barrel hits the
    /// Player.
    /// </summary>
    public void FireProjectile ( GameObject player )
    {
        Vector3 direction = player.transform.position - spawnPoint.transform.position ;
        float distanceToTransform = Vector3.Distance(player.transform.position, transform.position);

        //Spread per x and y.
        float angle = inaccuracyXYDegree * Mathf.PI / 180.0f;
        // Spread distance grows with range: at 100 units and 5°, tan(0.0873) ≈ 0.0875, so the
        // offset is about 8.75 units.
        float offset = distanceToTransform * Mathf.Tan(angle);

        Vector3 finalPosition = player.transform.position;
        // The int overload of Random.Range excludes its max, so each factor is -1, 0 or 1. That
        // gives nine world-space aim points, with z left unchanged.
        Vector3 vecOffset = new Vector3(offset * Random.Range(-1, 2), offset * Random.Range(-1, 2), 0);
        finalPosition += vecOffset;
        // The ghost is moved to the aim point so spawnPoint.LookAt can target it; it must be
        // assigned.
        GhostObject.position = finalPosition;
        GhostObject.LookAt(transform);
        Vector3 ghostLocalPos = GhostObject.localPosition;

        spawnPoint.LookAt(GhostObject);
        // Elevation in radians from height over distance; for example, a height of 20 at distance
        // 40 gives asin(0.5), which is 30°.
        float elevation = Mathf.Asin((player.transform.position.y - playerHeightOffset) / distanceToTransform);
        float deg = (180.0f * elevation / Mathf.PI);
        deg = Mathf.Clamp(deg, -5f, 60f);
        // After the clamp to -5..60, the float overload adds up to ±inaccuracyZDegree of vertical
        // error.
        deg += Random.Range(inaccuracyZDegree * -1, inaccuracyZDegree);
        // Negated because a positive x rotation in Unity tips the forward axis downward.
        barrel.localEulerAngles = new Vector3(deg * -1f, barrel.localEulerAngles.y, barrel.localEulerAngles.z);


        Vector3 aimDirection = finalPosition - spawnPoint.transform.position;
        Debug.DrawRay(spawnPoint.transform.position, aimDirection * fireRange, Color.magenta);
        Debug.DrawRay(spawnPoint.transform.position, spawnPoint.transform.forward * fireRange, Color.blue);
        Debug.DrawRay(spawnPoint.transform.position, barrel.forward * fireRange * 2.0f, Color.cyan);


        RaycastHit hit ;
        // The fire decision follows the tilted barrel, reaching twice fireRange, not aimDirection.
        if ( Physics.Raycast ( spawnPoint.transform.position , barrel.forward , out hit , fireRange * 2.0f ) )
        {
            lastPlayerPos = player.transform.position;
            if ( hit.collider.tag == "Player" )
            {
                Debug.Log ( "Target looked..." ) ;
                StopTurretSound ( ) ;
                if (canFire)
                {
                    canFire = false;
                    aimCoroutine = StartCoroutine(WaitAndShoot(fireRate, aimDirection ));
                }
                SetLostFalse ( ) ;
            }
            else if ( !isPlayerLost )
            {
                isPlayerLost = true ;
                // Started by name so the name-based StopCoroutine in SetLostFalse can cancel it.
                isLostCoroutine = StartCoroutine ( "IsLostCount" ); ;
            }
        }
    }

    /// <summary>
    /// Clears the lost flag and cancels any running countdown whenever the player is seen.
    /// </summary>
    public void SetLostFalse( )
    {
        isPlayerLost = false ;
        StopCoroutine ( "IsLostCount" );
    }

    private IEnumerator ReturnToIdle ( )
    {
        yield return new WaitForSeconds ( 3f ) ;
        GetComponent<TankStateController> ( ).isSearching = false;
        GetComponent<TankStateController> ( ).myAIState = TankStateController.AIStates.Idle;
    }

    private IEnumerator IsLostCount ( )
    {
        // If SetLostFalse does not run within isLostTime, the tank switches to Search and
        // GhostObject2 marks the last seen position.
        yield return new WaitForSeconds ( isLostTime ) ;
        GetComponent<TankStateController> ( ).isSearching = true ;
        GhostObject2.position = lastPlayerPos ;
        GetComponent<TankStateController> ( ).myAIState = TankStateController.AIStates.Search ;
    }

    private IEnumerator WaitAndShoot ( float waitTime , Vector3 dir )
    {
        fireSound.Play ( ) ;

        Debug.Log ( "FiredBullet" );

        // The projectile takes spawnPoint's rotation, which LookAt already pointed at the ghost.
        GameObject newProyectile = Instantiate ( proyectile , spawnPoint.position , spawnPoint.rotation ) ;

        // The prefab needs a Rigidbody and a proyectileController; the velocity is along
        // spawnPoint's forward, 100 units/s by default.
        newProyectile.GetComponent<Rigidbody> ( ).velocity = spawnPoint.transform.forward * bulletSpeed;

        newProyectile.GetComponent<proyectileController> ( ).damage = damage ;


        barrelAnimator.SetTrigger ( "Fire" );
        bodyAnimator.SetTrigger ( "Fire" );
        fireParticle.SetActive ( true );
        dustParticle.SetActive ( true );
       // WaitForSeconds runs on scaled time, so a timeSpeed other than 1 stretches or shortens the
       // cooldown.
       yield return new WaitForSeconds(waitTime);
        canFire = true;
    }

    public float GetFireRange ( )
    {
        return fireRange ;
    }

    public float GetAttackRange ( )
    {
        return attackRange ;
    }
}

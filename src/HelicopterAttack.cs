/*
 * Drives the helicopter's attack state. StartAttackingMode lowers the helicopter, starts the front
 * tilt and a shooting loop, and sets the flag that lets Update, each frame, fetch the player from
 * HelicopterChase, turn the body toward it and aim the turret. The turret's raycast tracks line of
 * sight: losing the player starts a delayed hand-off to search mode through the states controller,
 * and seeing the player again cancels it. Shooting runs as bursts on a fixed period, each firing
 * pooled bullets, and StopAttackingMode undoes movement, tilt and shooting.
 */
using System.Collections;
using UnityEngine;

public class HelicopterAttack : MonoBehaviour
{

    [SerializeField]
    LayerMask layerMask;
    [SerializeField]
    [Header("Turret gun properties")]
    Transform turretPointTransform;
    [SerializeField]
    Transform turretGunTransform;
    [SerializeField]
    float minimumTurretRotation;
    [SerializeField]
    float maximumTurretRotation;
    [SerializeField]
    float heightOffset;
    [SerializeField]
    [Header("Shooting normal attack")]
    Transform bulletInstantiationTransform;
    [SerializeField]
    Transform ghostObject;
    [SerializeField]
    float inaccuracyDegree;
    [SerializeField]
    float rateBetweenBullets;
    [SerializeField]
    float rateBetweenShots;
    [SerializeField]
    float numberOfBulletsPerShot;
    [SerializeField]
    [Header("Stop attacking state")]
    float secondsToStartSearching;

    HelicopterStatesController heliStates;
    HelicopterMovement heliMovement;
    HelicopterChase heliChase;
    HelicopterAnimations heliAnimations;
    HelicopterSoundManager heliSounds;
    BulletPooling bulletPooling;

    Transform playerTransform;

    RaycastHit hit;
    /// <summary>
    /// Copied once in Start from the states controller's chasing distance; it is the length of
    /// every sight and shot raycast.
    /// </summary>
    float sightRange;

    bool isAttackingMode;
    /// <summary>
    /// Records whether the last turret hit was the player, so the search countdown starts or stops
    /// only once per change of sight.
    /// </summary>
    bool isTargeting;


    bool playerInSight;
    public bool PlayerInSight
    {
        get
        {
            return playerInSight;
        }
    }

    void Start()
    {
        heliStates = GetComponent<HelicopterStatesController>();
        heliMovement = GetComponent<HelicopterMovement>();
        heliChase = GetComponent<HelicopterChase>();
        sightRange = GetComponent<HelicopterStatesController>().GetChasingDistance();
        heliSounds = GetComponent<HelicopterSoundManager>();
        heliAnimations = GetComponent<HelicopterAnimations>();
        bulletPooling = GetComponent<BulletPooling>();
        playerTransform = heliChase.GetPlayerTransform();
    }

    void Update()
    {
        if (isAttackingMode)
        {
            playerTransform = heliChase.GetPlayerTransform();
            RotateToPlayer();
            UpdateGunRotation();
        }

    }

    void RotateToPlayer()
    {
        Vector3 enemyPostion = playerTransform.position - transform.position;
        // Flattened so the body only yaws; with a factor of deltaTime times 10, at 60 fps each
        // frame covers about a sixth of the remaining turn.
        enemyPostion.y = 0;
        Quaternion lookRotation = Quaternion.LookRotation(enemyPostion);
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 10f);

    }

    void UpdateGunRotation()
    {
        Vector3 enemyDirection = playerTransform.position - turretPointTransform.position;
        // newDir starts from the turret's forward before the LookAt below and turns by at most 10
        // radians per second toward the player, so the ray follows the previous aim.
        Vector3 newDir = Vector3.RotateTowards(turretPointTransform.forward, enemyDirection, 10f * Time.deltaTime, 0.5f);

        turretPointTransform.LookAt(playerTransform.position);
        Debug.DrawRay(turretPointTransform.transform.position, newDir * sightRange, Color.red);
        // If the ray hits nothing within sightRange, playerInSight and the countdown are left as
        // they were.
        if (Physics.Raycast(turretPointTransform.transform.position, newDir, out hit, sightRange, layerMask))
        {
            if (hit.collider.CompareTag("Player"))
            {
                playerInSight = true;
                if (!isTargeting)
                {
                    isTargeting = true;
                    StopCoroutine("ChangeToSearchMode");
                }
                RotateTurretGunTransform();
            }
            else
            {
                playerInSight = false;
                if (isTargeting)
                {
                    isTargeting = false;
                    StartCoroutine("ChangeToSearchMode");
                }
            }
        }
    }

    void RotateTurretGunTransform()
    {
        // Pitch for the gun is the height above the player over the straight-line distance,
        // through atan and into degrees: 20 m above at 40 m gives atan(0.5) = 0.464 rad, about
        // 26.6 degrees, inside the 5 to 30 clamp of the setup defaults.
        float heightDifferenceBetweenMissileAndEnemy = transform.position.y - (playerTransform.position.y + heightOffset);
        float distanceBetweenHelicopterAndEnemy = Vector3.Distance(transform.position, playerTransform.position);

        float verticalAngle = Mathf.Atan(heightDifferenceBetweenMissileAndEnemy / distanceBetweenHelicopterAndEnemy);
        float verticalAngleDegree = 180 * verticalAngle / Mathf.PI;
        float rotationAngle = verticalAngleDegree;

        rotationAngle = Mathf.Clamp(rotationAngle, minimumTurretRotation, maximumTurretRotation);

        turretGunTransform.localEulerAngles = new Vector3(rotationAngle, turretGunTransform.localEulerAngles.y, turretGunTransform.localEulerAngles.z);
    }

    void Shoot()
    {
        Vector3 enemyDirection = playerTransform.position - bulletInstantiationTransform.position;

        float distance = Vector3.Distance(playerTransform.position, transform.position);
        // The spread in degrees becomes a world offset at the player's distance: 2 degrees at 50 m
        // gives 50 * tan(0.0349), about 1.75 m.
        float error = inaccuracyDegree * Mathf.PI / 180;
        float dif = distance * Mathf.Tan(error);

        Vector3 temporalPosition = playerTransform.position;
        // The integer Random.Range excludes 2, so world X and Y each move by -dif, 0 or +dif.
        Vector3 randomOffset = new Vector3(dif * Random.Range(-1, 2), dif * Random.Range(-1, 2), 0);
        temporalPosition = temporalPosition + randomOffset;

        // The ghost object marks the aim point so the muzzle can LookAt it; the bullet takes the
        // muzzle's rotation.
        ghostObject.position = temporalPosition;
        ghostObject.LookAt(transform);
        Vector3 offsetFactor = ghostObject.localPosition;

        bulletInstantiationTransform.LookAt(ghostObject);

        Vector3 finalDir = temporalPosition - bulletInstantiationTransform.position;
        Debug.DrawRay(bulletInstantiationTransform.position, finalDir * sightRange, Color.yellow);

        // A bullet spawns only when the first hit along the final direction is the player; a null
        // from an exhausted pool skips the shot.
        if (Physics.Raycast(bulletInstantiationTransform.position, finalDir, out hit, sightRange, layerMask))
        {
            if (hit.collider.CompareTag("Player"))
            {
                GameObject bullet = bulletPooling.GetBullet();
                if (bullet != null)
                {
                    // Position and rotation are set before SetActive because
                    // HelicopterBullet.OnEnable reads transform.forward for its velocity.
                    bullet.transform.position = bulletInstantiationTransform.position;
                    bullet.transform.rotation = bulletInstantiationTransform.rotation;
                    bullet.SetActive(true);
                }
            }
        }
    }

    IEnumerator ChangeToSearchMode()
    {
        yield return new WaitForSeconds(secondsToStartSearching);
        heliStates.FromAttackToSearch();
    }

    public void StartAttackingMode()
    {
        isAttackingMode = true;
        heliMovement.GoDownToAttack();
        heliAnimations.StartFrontTilt();
        StartCoroutine("StartShooting");
    }


    IEnumerator StartShooting()
    {
        while (true)
        {
            // Each period starts a burst, waits rateBetweenShots, then stops what is left of it;
            // with the setup defaults a burst of 10 bullets at 0.2 s lasts about 2 s, well inside
            // the 5 s period.
            StartCoroutine("Shots");
            yield return new WaitForSeconds(rateBetweenShots);
            StopCoroutine("Shots");
        }
    }
    IEnumerator Shots()
    {
        for (int i = 0; i < numberOfBulletsPerShot; i++)
        {
            Shoot();
            heliSounds.PlayShootingSound();
            yield return new WaitForSeconds(rateBetweenBullets);
            heliSounds.StopFxSound();
        }
    }

    public void StopAttackingMode()
    {
        isAttackingMode = false;
        heliMovement.GoUpAgain();
        heliAnimations.StopTilts();
        StopCoroutine("StartShooting");
        StopCoroutine("Shots");
    }

    public Transform GetTurretPointTransform()
    {
        return turretPointTransform;
    }

    public void SetUpHelicopterAttack()
    {
        minimumTurretRotation = 5f;
        maximumTurretRotation = 30f;
        heightOffset = 0;
        // Looks up the ghost object by scene name; with inaccuracyDegree 0 every shot aims
        // straight at the player's position.
        ghostObject = GameObject.Find("GhostObject").transform;
        inaccuracyDegree = 0f;
        rateBetweenBullets = .2f;
        rateBetweenShots = 5f;
        numberOfBulletsPerShot = 10f;
        secondsToStartSearching = 5f;


    }
}

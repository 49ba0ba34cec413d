using UnityEngine;

/* Script to get the flying object aiming, shooting and vectorial knowledge
 */

public class FlyingObjectAttack : MonoBehaviour
{
    [Header("Hearing trigger values")]
    [SerializeField]
    [Tooltip("Maximum value in m for listening the player and start chasing him")]
    private float listenerRange;

    [SerializeField]
    [Tooltip("Maximum value in m for start attacking the player")]
    private float attackRange;

    [SerializeField]
    [Tooltip("When the player walks towards the helicopter, this distance indicates when the helicopter should start searching him (so the player can't hide below without beign noticed)")]
    private float rangeToSearch;

    [Header("Shooting elements")]
    [SerializeField]
    [Tooltip("Transform from the turret gun game object")]
    private Transform turrenGunTransform;

    [SerializeField]
    [Tooltip("Transform from the empty game object that shows where to instantiate the bullets")]
    private Transform bulletInstantiationTransform;

    [SerializeField]
    private float heightOffset;

    [SerializeField]
    [Tooltip("Layer mask that indicates which layer should be taken into account for the raycasts")]
    private LayerMask layerMask;

    [SerializeField]
    [Tooltip("The minimum rotation value (in degrees) that the turret can rotate while aiming the player")]
    private float minmumTurretRotation;

    [SerializeField]
    [Tooltip("The maximum rotation value (in degrees) that the turret can rotate while aiming the player")]
    private float maximumTurretRotation;

    [Header("Normal attack")]
    [SerializeField]
    [Tooltip("The number of bullets per each time the helicopter shoots towards the player")]
    private float numberOfBulletsPerFire;

    [SerializeField]
    [Tooltip("Time between shoots.")]
    private float fireRate;

    [SerializeField]
    [Tooltip("Time between bullets")]
    private float bulletRate;

    [SerializeField]
    [Tooltip("The inaccuracy degree value that the helicopter can get to fail while shooting directly the player")]
    private float inaccuracyDegree;

    [SerializeField]
    [Tooltip("The transform component from an empty game object that works as an auxiliar for the inaccuracy degrees")]
    private Transform ghostObject;

    [Header("Eight movement attack")]
    [SerializeField]
    [Tooltip("The number of bullets per each time the helicopter shoots towards the player (it should be higher than the normal attack)")]
    private float numberOfBulletsPerFireForEight;

    [SerializeField]
    [Tooltip("Time between shoots.")]
    private float fireRateForEight;

    [SerializeField]
    [Tooltip("Time between bullets (can be lower than normal attack)")]
    private float bulletRateForEight;

    [SerializeField]
    [Tooltip("The angle value (in degrees) to move the turret manually and aim to a certain direction")]
    private float turretAngles;


    private RaycastHit hit;

    //Reference to provide the actual rotation of the front tilt
    private FlyingObjectAnimations flyingObjectAnimations;

    private float actualFrontTiltDegrees;

    //Object pooling reference
    private BulletPooling bulletPooling;

    //For testing only
    [Header("For testing only")]
    private bool startAiming = false;

    private void Start()
    {
        flyingObjectAnimations = GetComponent<FlyingObjectAnimations>();
        bulletPooling = GetComponent<BulletPooling>();
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, listenerRange);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
    }

    /*Method to raycast against the player and see if I see the player, in order to object raycasts
     * (like the walls or other objects) we have to move the tower turret
     */
    public bool IsInSight(Vector3 playerPosition)
    {
        // Dirección hacia el jugador
        Vector3 dirToPlayer = playerPosition - turrenGunTransform.position;

        // Interpolar girando en base a la dirección hacia el jugador
        Vector3 rotatedForward = Vector3.RotateTowards(turrenGunTransform.forward, dirToPlayer, 10f * Time.deltaTime, 0.5f);

        // rotar la torre
        turrenGunTransform.LookAt(playerPosition);


        Debug.DrawRay(turrenGunTransform.transform.position, rotatedForward * (listenerRange), Color.red);
        if (Physics.Raycast(turrenGunTransform.transform.position, rotatedForward, out hit, listenerRange, layerMask))
        {
            if (hit.collider.CompareTag("Player"))
            {
                return true;
            }
            return false;

        }
        return false;
    }

    /*
     * Method to aim the player once it's in sight
     * First we calculate the angle between the helicopter (with its defined offset) and the actual position
     * position of the player. Then we sum the current value of the body tilt and subtract it with the value
     * of the angle, to aim the player independently of the tilt animation.
     * After that we apply the value of the angle to rotate the turret, then once it's rotated, we calculate another
     * raycast towards the player to allow shoot only if the raycast hits the player, not any other stuff.
     */
    public bool AimToPlayer(Vector3 playerPosition)
    {
        // Height difference between the helicopter and the aim point, which sits heightOffset
        // above the player.
        float oppositeDist = transform.position.y - (playerPosition.y + heightOffset);
        // The straight-line distance, not the horizontal one, is used as the adjacent side, so the
        // angle is a small-angle approximation.
        float adjacentDist = Vector3.Distance(transform.position, playerPosition);

        //Angle in radians, having as opposite and adjacent measures
        float angleInRadians = Mathf.Atan(oppositeDist / adjacentDist);

        //Conversion from radians to degrees to use the angle value
        float angle = ((180 * angleInRadians) / Mathf.PI);

        // The configured maximum front tilt is read, not the current body pitch, so the
        // compensation assumes the body is fully tilted.
        actualFrontTiltDegrees = flyingObjectAnimations.GetFrontTiltDegrees();
        float angleValue = angle - actualFrontTiltDegrees;
        // Clamping keeps the turret within its mechanical limits, so a player directly below may
        // be out of reach and the ray will miss.
        angleValue = Mathf.Clamp(angleValue, minmumTurretRotation, maximumTurretRotation);
        //Modified rotation, to aims the player independently of its body rotation
        turrenGunTransform.localEulerAngles = new Vector3(angleValue, turrenGunTransform.localEulerAngles.y, turrenGunTransform.localEulerAngles.z);

        Vector3 dirToPlayer = playerPosition - turrenGunTransform.position;
        Debug.DrawRay(turrenGunTransform.position, dirToPlayer * (attackRange), Color.magenta);

        // The direction is not normalized, but Raycast still stops at attackRange; the debug ray
        // is drawn longer than the real test.
        if (Physics.Raycast(turrenGunTransform.position, dirToPlayer, out hit, attackRange, layerMask))
        {
            Debug.Log("RAYCAST TAG: " + hit.collider.tag);
            if (hit.collider.CompareTag("Player"))
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /* Shoot method fires one pooled bullet towards a random point around the player position,
     * offset according to the inaccuracy degree value
     */
    public void Shoot(Vector3 playerPosition)
    {
        //Get the distance to the player actual position
        float distanceToPlayer = Vector3.Distance(playerPosition, transform.position);

        //Get the inaccuracy value
        float inaccuracyValueInRadians = inaccuracyDegree * Mathf.PI / 180;

        //Calculated the minimum inaccuracy max value
        float xyOffset = distanceToPlayer * Mathf.Tan(inaccuracyValueInRadians);

        Vector3 aimPoint = playerPosition;

        // The integer Random.Range excludes the upper bound, so each axis is offset by -1, 0 or +1
        // times xyOffset, which gives nine possible aim points.
        Vector3 randomOffset = new Vector3(xyOffset * Random.Range(-1, 2), xyOffset * Random.Range(-1, 2), 0);

        aimPoint += randomOffset;
        ghostObject.position = aimPoint;
        ghostObject.LookAt(transform);

        // The muzzle is pointed at the ghost object, so the bullet inherits that rotation when it
        // is placed.
        bulletInstantiationTransform.LookAt(ghostObject);
        Vector3 ghostDirection = aimPoint - bulletInstantiationTransform.position;
        Debug.DrawRay(bulletInstantiationTransform.position, ghostDirection * (attackRange), Color.yellow);

        GameObject bullet = bulletPooling.GetBullet();
        // The pool may have no free bullet; in that case this shot is skipped.
        if (bullet != null)
        {
            bullet.transform.position = bulletInstantiationTransform.transform.position;
            bullet.transform.rotation = bulletInstantiationTransform.transform.rotation;
            bullet.SetActive(true);
        }
    }

    //Aims the instantiation transform and shoots towards the defined turretAngles value (instead of shooting towards the player position)
    public void Shoot2()
    {
        //Applies to the turret the angle to rotate
        turrenGunTransform.localEulerAngles = new Vector3(turretAngles, turrenGunTransform.localEulerAngles.y, turrenGunTransform.localEulerAngles.z);

        //Draw the ray
        Debug.DrawRay(bulletInstantiationTransform.position, bulletInstantiationTransform.forward * (attackRange), Color.yellow);

        //Get the bullet from the pooling system
        GameObject bullet = bulletPooling.GetBullet();
        if (bullet != null)
        {
            bullet.transform.position = bulletInstantiationTransform.transform.position;
            bullet.transform.rotation = bulletInstantiationTransform.transform.rotation;
            bullet.SetActive(true);
        }
    }

    /***** GETTERS AND SETTERS *****/
    public float GetListenerRange()
    {
        return listenerRange;
    }

    public float GetAttackRange()
    {
        return attackRange;
    }

    public float GetNumberOfBulletsPerFire()
    {
        return numberOfBulletsPerFire;
    }

    public float GetRangeToSearch()
    {
        return rangeToSearch;
    }

    public float GetFireRate()
    {
        return fireRate;
    }
    public float GetBulletRate()
    {
        return bulletRate;
    }
    public float GetNumberOfBulletsPerFireEight()
    {
        return numberOfBulletsPerFireForEight;
    }

    public float GetFireRateForEight()
    {
        return fireRateForEight;
    }
    public float GetBulletRateForEight()
    {
        return bulletRateForEight;
    }
}

/*
 * Drives a separately controlled helicopter. It drifts in a random direction that changes every
 * one or two seconds, stays inside a box bounded by four scene pivots, always faces a point on the
 * player and fires a physics bullet every bulletTime seconds. Movement and firing run in steps of
 * at least updateTime seconds, each scaled by the time actually elapsed. Each hit flashes the
 * materials red. The hit that brings health to zero stops movement and gives the helicopter a
 * falling Rigidbody with a steady sideways impulse. It also turns on the fire effect, lowers the
 * horde manager's enemy counter once and destroys the object after five seconds.
 */
using System.Collections;
using UnityEngine;

public class HelicopterMovementController : MonoBehaviour
{
    /// <summary>
    /// The random direction vector, with each axis between -velocity and velocity, applied as
    /// local-space movement.
    /// </summary>
    private Vector3 target;

    [SerializeField] private bool isMoving = true;

    [SerializeField] private float health = 100;

    /// <summary>
    /// Start overwrites these. Index 0 is the front pivot, 1 the back, 2 the left and 3 the right;
    /// together they bound x, the y floor and z.
    /// </summary>
    [SerializeField] public Transform[] pivots = new Transform[4];

    [SerializeField] private float velocity = 2f;
    [SerializeField] private float inaccuracy = 1f;

    [SerializeField] private GameObject bullet;
    [SerializeField] private Transform bulletOrigin;
    [SerializeField] private float bulletForce = 1f;
    [ReadOnly][SerializeField] private float firetimer;
    [SerializeField] private float bulletTime = 5f;

    [SerializeField] private GameObject meshObject;

    private Renderer helicopterRenderer;
    private Rigidbody rb;

    /// <summary>
    /// Once the helicopter is dead, this impulse is added every frame.
    /// </summary>
    [SerializeField] private Vector3 isDownVelocity = new Vector3(0.8f, 0f, 0f);

    [SerializeField] private float HelicopterYOffset = 15f;

    [SerializeField] private GameObject fireFX;

    private Transform playerTransform;
    private Transform playerTarget;
    [SerializeField] private float playerTargetHeightOffset = -2f;

    private float time;
    private int randomSwitch;

    private ABTest_HordeModeManager killCountController;
    private bool killNotCounted = true;

    [SerializeField] private float updateTime = 0.02f;
    private float stepTimer;

    void Start()
    {
        target = GetTarget();
        randomSwitch = GetRandomSwitch();

        playerTransform = FindObjectOfType<FPSPlayer>().transform;
        // Transform.Find looks for a child named "target" under the player, which is the point the
        // helicopter faces.
        playerTarget = playerTransform.Find("target");

        pivots[0] = GameObject.Find("ClampHelicpoterFrontPivot").transform;
        pivots[1] = GameObject.Find("ClampHelicpoterBackPivot").transform;
        pivots[2] = GameObject.Find("ClampHelicpoterLeftPivot").transform;
        pivots[3] = GameObject.Find("ClampHelicpoterRightPivot").transform;

        //if null, create empty target and position
        if (playerTarget == null)
        {
            // The fallback aim point is parented to the player and placed playerTargetHeightOffset
            // along local y, which is 2 units below the player by default.
            GameObject go = new GameObject();
            go.name = "target";
            go.transform.parent = playerTransform;
            playerTarget = go.transform;
            Vector3 pos = new Vector3(0, playerTargetHeightOffset, 0);
            playerTarget.localPosition = pos;
        }

        helicopterRenderer = meshObject.GetComponent<Renderer>();
        killCountController = FindObjectOfType<ABTest_HordeModeManager>();
    }

    void Update()
    {
        stepTimer += Time.deltaTime;

        // Movement runs at most once per updateTime (0.02 s), and each step scales by the time
        // elapsed since the last step.
        if (isMoving && stepTimer >= updateTime)
        {
            // For example, with 0.016 s frames the first frame leaves 0.016 below 0.02, and the
            // next runs one step of 0.032 s.
            float step = stepTimer;
            stepTimer = 0f;
            // time advances by each step's interval, so direction changes come after 1 or 2
            // seconds of game time.
            time += step;

            // GetRandomSwitch also resets time to zero, so this restarts the one- or two-second
            // countdown.
            if (time > randomSwitch)
            {
                target = GetTarget();
                randomSwitch = GetRandomSwitch();
            }

            // Translate works in local space here, and the LookAt below turns the helicopter each
            // step, so the drift rotates with its heading. An axis value of 2 moves 20 units per
            // second on that axis.
            transform.Translate(target * 10 * step);

            //hard limits
            Vector3 newPosition = transform.position;

            // x is limited between the front and back pivots and z between the right and left
            // pivots. y runs from the front pivot's height up to HelicopterYOffset above it, for
            // example 0 to 15.
            newPosition.x = Mathf.Clamp(newPosition.x, pivots[0].position.x, pivots[1].position.x);
            newPosition.y = Mathf.Clamp(newPosition.y, pivots[0].position.y, pivots[0].position.y + HelicopterYOffset);
            newPosition.z = Mathf.Clamp(newPosition.z, pivots[3].position.z, pivots[2].position.z);

            transform.position = newPosition;

            transform.LookAt(playerTarget);

            // The fire timer advances only inside the movement step, so firing stops once isMoving
            // is cleared at death.
            firetimer += step;

            if (firetimer >= bulletTime)
            {
                firetimer = 0f;
                Fire();
            }
        }

        //helicopter going down
        if (rb)
        {
            rb.AddForce(isDownVelocity, ForceMode.Impulse);
        }
    }

    private Vector3 GetTarget()
    {
        //random 3d vector to control movement
        return new Vector3(UnityEngine.Random.Range(-velocity, velocity), UnityEngine.Random.Range(-velocity, velocity), UnityEngine.Random.Range(-velocity, velocity));
    }

    private int GetRandomSwitch()
    {
        // Resetting time here keeps the countdown and the new limit in step.
        time = 0f;
        //return random int from 1 to 2
        return UnityEngine.Random.Range(1, 3);
    }

    private void Fire()
    {
        Debug.Log("Helicoper fire");
        GameObject go = Instantiate(bullet, bulletOrigin.position, bulletOrigin.rotation);

        // The impulse acts along the bullet's own z axis, which is the direction bulletOrigin
        // faces when the bullet is spawned.
        go.GetComponent<Rigidbody>().AddRelativeForce(0f, 0f, bulletForce, ForceMode.Impulse);

        // Each bullet is removed after 5 seconds whether or not it hits anything.
        Destroy(go, 5f);
    }

    public void TakeDamage(float damageTaken)
    {
        // The flash starts even at zero health; its one-second white reset is skipped once dead,
        // so the red set on death below stays.
        StartCoroutine("HitColor");
        if (health > 0)
        {
            health -= damageTaken;

            if (health <= 0)
            {
                health = 0;
                isMoving = false;

                // A Rigidbody is added only if the helicopter has none, then it is made
                // non-kinematic with gravity so it falls.
                if (gameObject.GetComponent<Rigidbody>() == null)
                {
                    gameObject.AddComponent<Rigidbody>();
                }

                rb = gameObject.GetComponent<Rigidbody>();

                rb.useGravity = true;
                rb.isKinematic = false;

                fireFX.SetActive(true);

                Destroy(gameObject, 5);

                // killNotCounted makes the horde kill count drop once per helicopter even if several hits
                // land after death.
                if (killCountController.otherEnemyCounter > 0 && killNotCounted)
                {
                    killNotCounted = false;
                    killCountController.otherEnemyCounter -= 1;
                }

                // The death colour is set after the flash's red, and the flash leaves it in place.
                for (int i = 0; i < helicopterRenderer.materials.Length; i++)
                {
                    helicopterRenderer.materials[i].SetColor("_Color", Color.red);
                }
            }
        }
    }

    IEnumerator HitColor()
    {
        
        for (int i = 0; i < helicopterRenderer.materials.Length; i++)
        {
            helicopterRenderer.materials[i].SetColor("_Color", Color.red);
        }
        yield return new WaitForRealSeconds(1);
        for (int i = 0; health > 0 && i < helicopterRenderer.materials.Length; i++)
        {
            helicopterRenderer.materials[i].SetColor("_Color", Color.white);
        }
    }
}

/*
 * Drives one collectible cube. ActivateCube places it near a point with a random offset, color,
 * lifetime and launch force. Update then pulls it toward the player inside a magnet radius and
 * collects it inside a smaller radius. Collection or timeout deactivates the object rather than
 * destroying it, so the same instance can be activated again. OnCollect adds one to BlockCurrency
 * and uses the manager for sound and score, so manager must be assigned before a cube can be
 * collected.
 */
using UnityEngine;


public class CubePickup : MonoBehaviour
{
    /// <summary>
    /// Hidden from the Inspector; OnCollect dereferences it without a null check.
    /// </summary>
    [HideInInspector]
    public CubePickupManager manager;
    /// <summary>
    /// Zero until ActivateCube runs, so a cube enabled without activation hides itself on its first
    /// Update.
    /// </summary>
    private float despawnTime = 0.0f;
    private float despawnDelay = 5.0f;
    /// <summary>
    /// Update compares this and the collection radius as squares, so 2.5 becomes 6.25 and no square
    /// root is taken.
    /// </summary>
    private float magnetRadius = 2.5f;
    private float collectionRadius = 1f;
    private float magnetizationForce = 40f;
    private float playerVelocityEffect = 4f;
    private BoxCollider m_CubeCollider;
    private Material m_CubeMaterial;
    private Transform playerTransform;
    private Rigidbody rb;
    private FPSPlayer player;
    public int m_UpForce = 100;			// adjust in editor                  
    public int m_OutwardForce = 1000;		//adjust in editor

    /// <summary>
    /// Aim point half a unit above the player's pivot. Both the pull and the collection test use
    /// it, and it requires player to be set.
    /// </summary>
    public Vector3 playerPositionOffset
    {
        get { return player.transform.position + Vector3.up * 0.5f; }
    }

    public Vector3 position
    {
        get { return this.transform.position; }
    }

    /// <summary>
    /// Fetches each component only when its cached reference is empty, so repeated activations
    /// reuse them; player comes from Locator.
    /// </summary>
    void SetRequiredComponents()
    {
        if (!m_CubeMaterial)
        {
            m_CubeMaterial = this.GetComponent<MeshRenderer>().material;
        }
        if (!rb)
        {
            rb = this.GetComponent<Rigidbody>();
        }
        if (!m_CubeCollider)
        {
            m_CubeCollider = this.GetComponent<BoxCollider>();
        }
        if (!player)
        {
            player = Locator.Get<FPSPlayer>();
        }
    }

    // Creates cube
    public void ActivateCube(Vector3 position, Color color)
    {
        SetRequiredComponents();

        // custom color
        m_CubeMaterial.color = color;

        // randomize position
        int randomPosX = UnityEngine.Random.Range(-1, 2);
        // Integer Range excludes its maximum, so each axis picks -1, 0 or 1, scaled by 0.1 to 1.
        // For example, X = 1 with a coefficient of 0.5 shifts the cube half a unit, while X = 0
        // keeps it on the spawn point.
        int randomPosZ = UnityEngine.Random.Range(-1, 2);
        float randRadiusCoefficient = UnityEngine.Random.Range(0.1f, 1f);
        float randHeightOffset = UnityEngine.Random.Range(0.25f, 2.5f);
        transform.position = position + new Vector3(randomPosX * randRadiusCoefficient, randHeightOffset, randomPosZ * randRadiusCoefficient);

        // randomize deactivation time 
        despawnDelay = UnityEngine.Random.Range(5, 10);
        // despawnTime holds an absolute time to compare against Time.time, not a remaining
        // duration.
        despawnTime = Time.time + despawnDelay;

        gameObject.SetActive(true);

        // add random initial velocity, carried along the player's facing
        rb.velocity = Vector3.zero;
        // Velocity was just zeroed so a reused cube does not keep its old motion. With the default
        // values, X and Z draw from -1000 to 999 and Y from 100 to 199, because integer Range
        // excludes the top.
        float randomForceX = UnityEngine.Random.Range(-m_OutwardForce, m_OutwardForce);
        float randomForceZ = UnityEngine.Random.Range(-m_OutwardForce, m_OutwardForce);
        float randomForceY = UnityEngine.Random.Range(m_UpForce, m_UpForce + 100);
        // AddForce uses the default Force mode, so the push acts over the next physics step and
        // its effect scales inversely with the Rigidbody's mass.
        rb.AddForce(new Vector3(randomForceX, randomForceY, randomForceZ));
        // Adds 4 units per second on top of the random push, so cubes tend to fly where the player
        // is looking.
        rb.velocity += player.transform.forward * playerVelocityEffect;
    }

    // Update is called once per frame
    void Update()
    {
        // Deactivating does not stop this call, so the magnet and collection checks below still
        // run once in the frame the cube times out.
        if (Time.time >= despawnTime) this.gameObject.SetActive(false);
        if (!player) return;
        

        // apply blackbox style magnetization to player
        Vector3 vectorToPlayer = player.transform.position - position;
        float distanceSqr = Vector3.SqrMagnitude(vectorToPlayer);

        Debug.DrawLine(position, position + vectorToPlayer.normalized * magnetRadius, Color.yellow);

        // Proximity is measured from the player's pivot, but the pull aims at the raised offset
        // point. The velocity is overwritten every frame at 40 units per second, overriding
        // gravity and the launch.
        if (distanceSqr < magnetRadius * magnetRadius)
        {
            rb.velocity = (playerPositionOffset - this.transform.position).normalized * magnetizationForce;
        }

        // collect cube if it enters onto the collection radius
        vectorToPlayer = playerPositionOffset - position;
        distanceSqr = Vector3.SqrMagnitude(vectorToPlayer);

        Debug.DrawLine(position, position + vectorToPlayer.normalized * collectionRadius, Color.green);

        // Radius 1 squared is 1, so the cube is collected within one unit of the point half a unit
        // above the player.
        if (distanceSqr < collectionRadius * collectionRadius)
        {
            OnCollect();
        }
    }

    // Collect cube
    public void OnCollect()
    {
        // Deactivating first stops later Update calls, so later frames cannot collect the same
        // cube again.
        this.gameObject.SetActive(false);
        BlockCurrency.Add(1);   // atm, cube is worth 1 block
        manager.PlaySound();

        // update score UI
        if (manager.PointSystem)
        {
            // PointSystem is tested with Unity's object truthiness, so a missing or destroyed
            // component skips the score update.
            manager.PointSystem.SetEnemyBlockPoints();
        }
    }
}

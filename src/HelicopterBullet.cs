/*
 * Acts as a pooled projectile: each time it is enabled it restarts its lifetime timer, turns its
 * collider back on and sets its velocity along its forward. A collision with the player deals
 * direct damage; any other collision deals area damage if the player is within the radius and
 * spawns a pooled explosion, and either way the bullet deactivates. A trigger with an enemy deals
 * damage equal to that enemy's full health and explodes.
 */
using System.Collections;
using UnityEngine;


public class HelicopterBullet : MonoBehaviour
{
    [SerializeField]
    int damage;
    [SerializeField]
    float secondsForDestroy;
    [SerializeField]
    float speed;
    [SerializeField]
    GameObject explosionPrefab;
    [SerializeField]
    float radiusForAreaDamage;
    [SerializeField]
    float areaDamage;
    [SerializeField]
    bool isBomb;

    bool isCollided;
    BulletPooling pooling;
    GameObject player;
    HelicopterSoundManager heliSounds;
    GameObject helicopter;

    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(transform.position, radiusForAreaDamage);
    }

    void Awake()
    {
        // Awake runs before the first OnEnable, so the pool reference exists before the bullet can
        // hit anything.
        helicopter = GameObject.Find("NPC-Helicopter");
        pooling = helicopter.GetComponent<BulletPooling>();

    }

    void Start()
    {
        player = GameObject.Find("FPS Player");
        heliSounds = helicopter.GetComponent<HelicopterSoundManager>();
        StartCoroutine("DestroyBullet");
    }

    void OnEnable()
    {

        // Deactivating the object stops its coroutines, so a bullet returned early needs a fresh
        // lifetime timer on each reuse.
        StartCoroutine("DestroyBullet");
        isCollided = true;
        // A hit on an enemy disabled the collider; a reused bullet must collide again.
        GetComponent<BoxCollider>().enabled = true;
        // Speed is in m/s, so the launch speed does not depend on frame rate.
        GetComponent<Rigidbody>().velocity = transform.forward * speed;
    }

    void AreaDamage()
    {
        // Squared distances avoid a square root: with radius 5 the limit is 25, so a player 4 m
        // away (16) is hit.
        float sqrDistance = Vector3.SqrMagnitude(player.transform.position - transform.position);
        if (sqrDistance <= radiusForAreaDamage * radiusForAreaDamage)
        {
            FPSPlayer playerScript = player.GetComponent<FPSPlayer>();
            if (playerScript)
            {
                // The cast truncates, e.g. 12.7 becomes 12.
                playerScript.ApplyDamage((int)areaDamage);
            }
        }
    }

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.CompareTag("Player"))
        {
            FPSPlayer playerScript = coll.gameObject.GetComponent<FPSPlayer>();
            if (playerScript)
            {
                playerScript.ApplyDamage(damage);
            }
        }
        else
        {
            AreaDamage();
            Explode();
        }
        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            Stats stats = other.gameObject.GetComponent<Stats>();
            CharacterDamage characterDamage = other.gameObject.GetComponent<CharacterDamage>();
            if (stats)
            {
                // Passing MaxHealth and hitPoints as the amount makes the damage equal to the
                // target's full value.
                stats.Damage(stats.MaxHealth, Vector3.zero, Vector3.zero);
            }
            if (characterDamage)
            {
                characterDamage.ApplyDamage(characterDamage.hitPoints, Vector3.zero, Vector3.zero);
            }
            Explode();
            // Disables the collider so the same bullet cannot trigger again until OnEnable turns it
            // back on when the pool reuses it.
            GetComponent<BoxCollider>().enabled = false;
        }
    }

    void Explode()
    {
        if (isBomb)
        {
            heliSounds.PlayHelicopterExplosionSound();
        }
        else
        {
            heliSounds.PlaybulletExplosionSound();
        }

        // A null from an exhausted pool skips the visual effect; the sound has already played.
        GameObject explosion = pooling.GetExplosion();
        if (explosion != null)
        {
            explosion.SetActive(true);
            explosion.transform.position = transform.position;
            explosion.transform.rotation = transform.rotation;
        }
    }

    IEnumerator DestroyBullet()
    {
        yield return new WaitForSeconds(secondsForDestroy);
        gameObject.SetActive(false);
    }
}

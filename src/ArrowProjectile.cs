using UnityEngine;
using System.Collections;

/// <summary>
/// The arrow flies under physics and faces along its velocity. It damages the player on its first
/// hit, or sticks to anything else for StickTime.
/// </summary>
public class ArrowProjectile : MonoBehaviour {
    private FPSPlayer player;
    private int Damage = 1;  
    public Rigidbody Body;
    public float ShotForce = 1; //how strong the launch force is
    public float LifeSpan = 5.0f; //how long the arrow will live on itś own
    private float lifeTimer; //timed amount
    private bool did_release; //has this arrow been done yet or not
    public float StickTime = 0.75f; //how long it will stay stuck to the object
    public float offsety = 1.0f; //how far up or down an arrow will launch
     
    void Update () {
        lifeTimer += Time.deltaTime; //keeps track of death
        // The life timer keeps running after a hit, so a stuck arrow is still destroyed at
        // LifeSpan even if StickTime is longer.
        if ( lifeTimer >= LifeSpan)
        {
            Destroy(this.gameObject); //destorys the arrow
        }
         
        //points the arrow along its flight
        if (did_release)
            return;     
        // Zero velocity would normalize to a zero vector; skipping it keeps the last facing.
        if ( Body.velocity.sqrMagnitude != 0)
            transform.forward = Body.velocity.normalized;
    }

    //hits the target
    void OnCollisionEnter(Collision o)
    {
        // NPC-layer hits return before did_release is set, so they do not count as the first hit.
        if (o.gameObject.layer == LayerMask.NameToLayer ("NPCs") || did_release) //if it hits npcs or has been released
            return;

        // Set before handling the hit so any later collision returns early.
        did_release = true; //only the first hit counts

        if (o.collider.CompareTag ("Player"))
        {
            if (!player)
            {
                player = o.gameObject.GetComponent<FPSPlayer>();
                
            }
            if (player)
            {
                player.ApplyDamage (Damage); //damages player
            }
            Destroy (this.gameObject);
        } 
        else
        {
             
            // Kinematic freezes the arrow where it hit, and did_release stops Update from turning
            // it.
            Body.isKinematic = true; //stops dead
            StartCoroutine (Kill ());
        }
    }

    //destroys itself after StickTime seconds
    IEnumerator Kill()
    {
        yield return new WaitForSeconds (StickTime);

        Destroy(this.gameObject);
    }

    //launches an object (shot by npc, follow to target player, then have it stick to wall)
    public void Fire(NPCAttack Shooter, int damage, Vector3 Target)
    {
        Damage = damage;
        // Spawns 1 unit in front of the shooter and offsety units up along its up axis.
        transform.position = Shooter.transform.position + Shooter.transform.up * offsety + Shooter.transform.forward * 1.0f;
        // The impulse grows with distance: with ShotForce 1, a target 10 units away gets an
        // impulse of about 10. The aim point sits 1.5 units above the target along the shooter's
        // up.
        Vector3 LaunchForce = ((Target + Shooter.transform.up * 1.5f) - transform.position) * ShotForce;
        Body.AddForce(LaunchForce, ForceMode.Impulse);
        transform.forward = LaunchForce.normalized;
    }

    public void Fire(EnemyWeapon Shooter, int damage, Vector3 target)
    {
        Damage = damage;
        transform.position = Shooter.transform.position + Shooter.transform.up * offsety + Shooter.transform.forward * 1.0f;
        // Unlike the NPCAttack overload, this aims straight at the target point with no upward
        // offset.
        Vector3 LaunchForce = (target - transform.position) * ShotForce;

        Body.AddForce(LaunchForce, ForceMode.Impulse);
        transform.forward = LaunchForce.normalized;
    }
}

/*
 * Logs the tag of whatever the object collides with and applies the configured damage to an
 * FPSPlayer on objects tagged Player; it neither deactivates nor destroys itself.
 */
using UnityEngine;

public class HelicopterBulletController : MonoBehaviour
{
    [SerializeField]
    int damage;

    void OnCollisionEnter(Collision coll)
    {
        Debug.LogFormat("Helicopter bullet hit: {0}", coll.gameObject.tag);
        if (coll.gameObject.CompareTag("Player"))
        {
            FPSPlayer player = coll.gameObject.GetComponent<FPSPlayer>();
            if (player)
            {
                player.ApplyDamage(damage);
            }
        }
    }

}

/*
 * Damage casts a ray forward up to maxDistance against mask. On a hit it sends the amount through
 * methodName up the hit object's hierarchy and plays hitSound from an AudioSource on this object.
 */
using UnityEngine;

public class UFPS_DamageSender : MonoBehaviour
{

    public LayerMask mask;
    public AudioClip hitSound;
    public float maxDistance = 2.1f;
    public string methodName = "Damage";

    private void Damage(float damage)
    {

        RaycastHit hit;

        if (Physics.Raycast(transform.position, transform.forward, out hit, maxDistance, mask))
        {

            hit.transform.SendMessageUpwards(methodName, damage, SendMessageOptions.DontRequireReceiver);
            GetComponent<AudioSource>().PlayOneShot(hitSound);

        }

    }

}

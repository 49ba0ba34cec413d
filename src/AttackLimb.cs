/*
 * Exposes a limb's attack type and turns its own collider on or off when one exists.
 */
using UnityEngine;

public class AttackLimb : MonoBehaviour
{
    public eAttackLimb type;

    public eAttackLimb Type
    {
        get { return type; }
    }

    public void Enable( bool enable)
    {
        if(gameObject.GetComponent<Collider>())
        {
            gameObject.GetComponent<Collider>().enabled = enable;
        }
    }
}

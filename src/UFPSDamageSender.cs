using UnityEngine;

// Class
public class UFPSDamageSender : MonoBehaviour
{

    // Vars
    public float damage;
    public string methodName = "Damage";


    // OnTriggerEnter
    public void OnTriggerEnter(Collider other)
    {

        // Send damage and self destruction

        other.SendMessageUpwards(methodName, damage, SendMessageOptions.DontRequireReceiver);
        Destroy(gameObject);
    }

}

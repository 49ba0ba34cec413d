/*
 * Keeps the tank's hit points, briefly flashes the hull, turret and gun red on each hit, and turns
 * them black before destroying the tank. When health reaches zero, it reports this to
 * TankStateController, whose next check calls TankDisabled.
 */
using UnityEngine;
using System.Collections;

public class TankDamaged : MonoBehaviour {

    [Header("Damage System Settings.")]
    [Tooltip ("HP of the tank")][SerializeField] float health;
    [SerializeField] [Tooltip ("Damage dealt per shot")] int damageDealt;

    private Coroutine coroutine;
    private MeshRenderer enemyColour;
    private MeshRenderer turretColour;
    private MeshRenderer gunColour;

    private Color colourStore;
	
	// Use this for initialization
	void Start () {
        enemyColour = GetComponentInChildren<MeshRenderer>();
        // The turret and gun renderers are found by fixed child paths under AttackController.head,
        // so that hierarchy must exist.
        turretColour = gameObject.GetComponent<AttackController>().head.GetComponent<Transform>().GetChild(0).GetComponent<MeshRenderer>();
        gunColour = gameObject.GetComponent<AttackController>().head.GetComponent<Transform>().GetChild(0).GetChild(0).GetChild(0).GetComponent<MeshRenderer>();

        if (enemyColour)
        {
            // Only the body colour is stored, and the flash restores all three parts to it.
            colourStore = enemyColour.material.color;
        }
    }

    public void ApplyDamage(int damage)
    {
        Debug.Log("Taking damage");
        //Extensible system where damage value can be accepted from other weapon implementations
        int rubbleDamage = damage * damageDealt;
        if (health > 0)
        {
            health -= rubbleDamage;
        }

        // Stopping the running flash first means each hit restarts the half-second red timer.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }

        if (health <= 0)
        {
            // The health value is pushed to the state controller, which only caches it; the Death
            // state comes from that cached value.
            GetComponent<TankStateController>().CheckHealth(health);
        }
        else
        {
            coroutine = StartCoroutine(FlashDamage());
        }
    }

    IEnumerator FlashDamage()
    {
        if (enemyColour)
        {
            enemyColour.material.color = Color.red;
            turretColour.material.color = Color.red;
            gunColour.material.color = Color.red;

            yield return new WaitForSeconds(.5f);

            enemyColour.material.color = colourStore;
            turretColour.material.color = colourStore;
            gunColour.material.color = colourStore;
        }
    }

    public void TankDisabled()
    {
        enemyColour.material.color = Color.black;
        turretColour.material.color = Color.black;
        gunColour.material.color = Color.black;

        // The black colouring shows for 0.3 s before the object is destroyed.
        Destroy(this.gameObject, .3f);
    }

    public float GetHealth()
    {
        return health;
    }
}

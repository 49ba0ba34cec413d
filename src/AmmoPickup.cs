/*
 * Turns a scene object into an ammo pickup for the cached player, triggered by either a collision
 * or a trigger contact. If the player holds the matching weapon, ammo is added up to its maximum.
 * Otherwise the amount is added to a PlayerPrefs counter keyed by the weapon ID's name. Playing
 * the pickup sound is also the point where the object destroys itself when removeOnUse is set.
 */
using UnityEngine;

public class AmmoPickup : MonoBehaviour {

	public WeaponID weaponID;
	public int weaponNumber;
	
	public int ammoToAdd = 1;
	public AudioClip pickupSound;
	public AudioClip fullSound;
	public bool removeOnUse = true;
	public Texture2D ammoPickupReticle;


	private GameObject player;
	private PlayerWeapons weapons;

	
	void Start () {
		player = Locator.Get<FPSPlayer>().gameObject;
		weapons = Locator.Get<PlayerWeapons>();
	}

	/// <summary>
	/// The amount is capped at the maximum: ammo 8, max 10, add 5 gives 10. A full weapon leaves
	/// the pickup in place and only plays fullSound.
	/// </summary>
	public void PickUpItem () {
		Weapon w = weapons[weaponID];
		if (!w) {
			IncrementStoredWeaponPickups();
			PlayPickupSound();

			return;
		}

		if(w.ammo < w.maxAmmo){
			if((w.ammo +ammoToAdd) > w.maxAmmo){
				w.ammo = w.maxAmmo;
			}else{
				w.ammo += ammoToAdd;
			}
			PlayPickupSound();
			
		}else if (fullSound!=null){
			AudioSource.PlayClipAtPoint (fullSound, transform.position, 0.75f);
		}
	}

	/// <summary>
	/// GetInt returns 0 for a missing key, so the first stored pickup saves exactly ammoToAdd.
	/// </summary>
	private void IncrementStoredWeaponPickups()
	{
		int currentPickupCount = PlayerPrefs.GetInt(weaponID.ToString());
		PlayerPrefs.SetInt(weaponID.ToString(), currentPickupCount + ammoToAdd);
		Debug.Log((weaponID.ToString() + " " + PlayerPrefs.GetInt(weaponID.ToString())));
	}

	private void PlayPickupSound()
	{
		if (pickupSound != null)
		{
			AudioSource.PlayClipAtPoint(pickupSound, transform.position, 0.75f);
		}

		// Destruction lives here, so every path that plays the pickup sound also removes the
		// object, including when no clip is set.
		if (removeOnUse)
			Destroy(gameObject);
	}

    /// <summary>
    /// Compares against the player transform cached in Start.
    /// </summary>
    private void OnCollisionEnter(Collision o)
    {
        if (o.transform == player.transform)
        {
            PickUpItem();
        }
    }

    private void OnTriggerEnter(Collider o)
    {
        if (o.transform == player.transform)
        {
            PickUpItem();
        }
    }
}

/*
 * Behaves like the basic ammo pickup, adding capped ammo to the held weapon or counting stored
 * pickups in PlayerPrefs, with extra behavior for scenes whose name contains "Sniper". In those
 * scenes the pickup sound plays at the player's position. When the weapon is full there, a message
 * object is also shown for a set number of seconds. Contact with the cached player through a
 * collision or a trigger starts the pickup.
 */
using UnityEngine;
using System.Collections;

public class AmmoPickupC17 : MonoBehaviour {

	public WeaponID weaponID;
    [HideInInspector]
    public int weaponNumber;
	
	public int ammoToAdd = 1;
	[ReadOnly]
	public AudioClip pickupSound;
    public AudioClip fullSound;
    /// <summary>
    /// Whole seconds that fullText stays visible in FullText.
    /// </summary>
    public int time;
    public GameObject fullText;
	[ReadOnly]
	public bool removeOnUse = true;
	[ReadOnly]
	public Texture2D ammoPickupReticle;


	private GameObject player;
	private PlayerWeapons weapons;

	
	void Start () {
		player = Locator.Get<FPSPlayer>().gameObject;
		weapons = Locator.Get<PlayerWeapons>();
	}

	public void PickUpItem () {
		Weapon w = weapons[weaponID];
		if (!w) {
			IncrementStoredWeaponPickups();
			PlayPickupSound();

			return;
		}
		
		// Capped as in the basic pickup: ammo 8, max 10, add 5 gives 10.
		if(w.ammo < w.maxAmmo){
			if((w.ammo +ammoToAdd) > w.maxAmmo){
				w.ammo = w.maxAmmo;
			}else{
				w.ammo += ammoToAdd;
			}
			PlayPickupSound();
			
		}else{
            if (fullSound!=null){
                // Played at the player's position, unlike the basic pickup, which plays it at the
                // pickup's own position.
                AudioSource.PlayClipAtPoint (fullSound, player.transform.position, 0.75f);
            }

            // Needs both a sniper scene and an assigned fullText. Each full contact starts its own
            // timer, so the earliest timer to finish hides the text.
            if (SceneManagement.Name.Contains("Sniper") && fullText)
            {
                StartCoroutine(FullText());
            }
        }
	}
	
	private void IncrementStoredWeaponPickups()
	{
		// A missing key reads as 0, so the first stored pickup saves exactly ammoToAdd.
		int currentPickupCount = PlayerPrefs.GetInt(weaponID.ToString());
		PlayerPrefs.SetInt(weaponID.ToString(), currentPickupCount + ammoToAdd);
		Debug.Log((weaponID.ToString() + " " + PlayerPrefs.GetInt(weaponID.ToString())));
	}
	
	private void PlayPickupSound()
	{
		if (pickupSound != null)
		{
            // Sniper scenes play the sound at the player, other scenes at the pickup; the object
            // is destroyed afterwards either way when removeOnUse is set.
            if (SceneManagement.Name.Contains("Sniper"))
            {
                AudioSource.PlayClipAtPoint(pickupSound, player.transform.position, 0.75f);
            }
            else
		    AudioSource.PlayClipAtPoint(pickupSound, transform.position, 0.75f);
		}
		
		if (removeOnUse)
			Destroy(gameObject);
	}
	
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
    /// <summary>
    /// Shows the message, waits `time` seconds, then hides it.
    /// </summary>
    IEnumerator FullText()
    {

        fullText.SetActive(true);
        yield return new WaitForSeconds(time);
        fullText.SetActive(false);
    }
}

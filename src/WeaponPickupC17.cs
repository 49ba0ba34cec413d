/*
 * Gives the player the weapon named by weaponID on any contact with the player, whatever the
 * weapon count. PickUpItem adds ammo to an owned unlocked weapon or spawns a missing one. It then
 * plays the pickup sound and destroys the pickup if removeOnUse is set. The weapon is selected
 * only when none is currently selected. In scenes whose name contains "Sniper", the sound plays at
 * the player's position rather than at the pickup's.
 */
using UnityEngine;
using System;

public class WeaponPickupC17 : MonoBehaviour
{
    private GameObject player;
    private PlayerWeapons weapons;

    public WeaponID weaponID;
    [HideInInspector]
    public int weaponNumber;
    public AudioClip pickupSound;
    public AudioClip fullSound;
    public Texture2D weaponPickupReticle;
    public bool removeOnUse = true;

    void Start()
    {
        player = Locator.Get<FPSPlayer>().gameObject;
        weapons = Locator.Get<PlayerWeapons>();
    }

    public void PickUpItem()
    {
        // Only passed along to RemoveDuplicate in the sibling pickup; here it is read and kept.
        Weapon heldWeapon = weapons.activeWeapon;
        Weapon w = weapons[weaponID];

        if (w && w.unlocked)
            AddAmmo(w);

        // Spawning unlocks the new weapon and updates the weapon total through Unlock.
        if (!w)
            w = SpawnWeapon();

        // Runs even when spawning failed, so the pickup can be consumed without giving a weapon.
        DestroyObject();

        // The two nested ifs select the weapon only when no weapon is current and w exists.
        if (weapons.currentWeaponID == WeaponID.NONE)
        if (w != null)
            weapons.SelectWeapon(w.id);
    }

    void Unlock(Weapon weapon)
    {
        weapon.unlocked = true;
        weapon.dropWillDupe = !removeOnUse;
        weapons.UpdateTotalWeapons();
    }

    Weapon SpawnWeapon()
    {
        Weapon w = weapons.SpawnWeapon(weaponID);
        if (!w)
            return null;
        Unlock(w);
        return w;
    }

    void AddAmmo(Weapon w)
    {
        // Example: ammo 8, clip 6, max 12 gives 14, above 12, so ammo is clamped to 12; otherwise
        // the full clip is added.
        if (w.ammo < w.maxAmmo && removeOnUse && w.meleeSwingDelay == 0)
        {
            if (w.ammo + w.bulletsPerClip > w.maxAmmo)
                w.ammo = w.maxAmmo;

            else
                w.ammo += w.bulletsPerClip;
        }
        else if (fullSound)
        {
            AudioSource.PlayClipAtPoint(fullSound, transform.position, 0.75f);
        }
    }

    void RemoveDuplicate(Weapon spawnedWeapon, Weapon previousWeapon)
    {
        // Frees a slot when the count is one over maxWeapons and the new weapon counts, by
        // dropping the held weapon or an unlocked droppable one, or relocking it when the pickup
        // stays.
        if (weapons.totalWeapons == weapons.maxWeapons + 1 && spawnedWeapon.addsToTotalWeaps)
        {
            if (previousWeapon.droppable
                && spawnedWeapon.id != previousWeapon.id)
            {
                weapons.DropWeapon(weapons.currentWeaponID);
            }
            else
            {
                Weapon w = null;
                for (int i = 0; i < weapons.Weapons.Count; i++)
                {
                    w = weapons[i];
                    if (w.droppable && spawnedWeapon.id != w.id && w.unlocked)
                        break;
                }

                if (w && removeOnUse && !spawnedWeapon.dropWillDupe)
                {
                    weapons.DropWeapon(w.id);
                }
                else if (w)
                {
                    w.unlocked = false;
                    w.dropWillDupe = false;
                    spawnedWeapon.dropWillDupe = true;
                }
            }
        }
    }

    void DestroyObject()
    {
        // This check covers only the sound choice; the destroy below runs either way.
        if (pickupSound)
            if (SceneManagement.Name.Contains("Sniper"))
            {
                // PlayClipAtPoint makes a one-shot source at the given spot, so the player's
                // position keeps the sound near the listener.
                AudioSource.PlayClipAtPoint(pickupSound, player.transform.position, 0.75f);
            }
            else
            {
                AudioSource.PlayClipAtPoint(pickupSound, transform.position, 0.75f);
            }


        if (removeOnUse)
            Destroy(gameObject);
    }

    void OnCollisionEnter(Collision o)
    {
        if (player == null)
            return;

        // Unlike the sibling pickup, any player contact triggers pickup, so an owned weapon gets
        // ammo on each touch.
        if (o.transform == player.transform)
            PickUpItem();
    }

    void OnTriggerEnter(Collider o)
    {
        if (player == null)
            return;

        if (o.transform == player.transform)
            PickUpItem();
    }

    [ContextMenu("Set ID")]
    void SetID()
    {
        var ids = WeaponID.GetValues(typeof(WeaponID));
        string idName = string.Empty;
        string nameString = string.Empty;

        for (int i = 0; i < ids.Length; i++)
        {
            idName = ids.GetValue(i).ToString();
            idName = idName.ToLower();
            nameString = name.ToLower();
            if (nameString.Contains(idName))
            {
                weaponID = (WeaponID)ids.GetValue(i);
            }
        }
    }
}

/*
 * Gives the player the weapon named by weaponID when the player touches this pickup while the
 * weapon count is zero. Start caches the player object and weapon inventory from Locator.
 * PickUpItem then adds ammo to an owned weapon, unlocks a locked one or spawns a missing one. It
 * also frees a slot when the inventory is one over its limit, plays the sound, destroys the pickup
 * if removeOnUse is set and selects the weapon.
 */
using UnityEngine;
using System;

public class WeaponPickup : MonoBehaviour
{
    public WeaponID weaponID;
    public int weaponNumber;
    public AudioClip pickupSound;
    public AudioClip fullSound;
    public Texture2D weaponPickupReticle;
    public bool removeOnUse = true;

    GameObject player;
    PlayerWeapons weapons;

    void Start()
    {
        player = Locator.Get<FPSPlayer>().gameObject;
        weapons = Locator.Get<PlayerWeapons>();
    }

    void PickUpItem()
    {
        // Captured before any change so RemoveDuplicate compares against the weapon held at pickup
        // time.
        Weapon heldWeapon = weapons.activeWeapon;
        Weapon w = weapons[weaponID];

        if(w && w.unlocked)
            AddAmmo(w);

        if (w && !w.unlocked)
            Unlock(w);

        if (!w)
            w = SpawnWeapon();

        // If spawning fails, the pickup stays in the world and nothing is selected.
        if (!w)
            return;

        RemoveDuplicate(w, heldWeapon);

        DestroyObject();

        weapons.SelectWeapon(w.id);
    }

    void Unlock(Weapon weapon)
    {
        weapon.unlocked = true;
        // A pickup that is not removed on use marks the weapon so a later drop is handled as a
        // duplicate.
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
        // Example: ammo 25, clip 10, max 30 gives 35, above 30, so ammo becomes 30. Melee weapons
        // (nonzero swing delay), full weapons and pickups that remain play fullSound instead.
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
        // Acts only when the count is exactly one over maxWeapons and the new weapon counts toward
        // it. A droppable held weapon of another ID is dropped; otherwise the first other unlocked
        // droppable weapon is chosen.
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
                    // Reset so w is null after the loop when no weapon matched.
                    w = null;
                }

                if (w && removeOnUse && !spawnedWeapon.dropWillDupe)
                {
                    weapons.DropWeapon(w.id);
                }
                else if (w)
                {
                    // Instead of dropping, the chosen weapon is relocked and the new one marked so
                    // its own drop is handled as a duplicate.
                    w.unlocked = false;
                    w.dropWillDupe = false;
                    spawnedWeapon.dropWillDupe = true;
                }
            }
        }
    }

    void DestroyObject()
    {
        if (pickupSound)
            AudioSource.PlayClipAtPoint(pickupSound, transform.position, 0.75f);

        if (removeOnUse)
            Destroy(gameObject);
    }

    void OnCollisionEnter(Collision o)
    {
        if (player == null)
            return;

        // Pickup happens only while the player has zero weapons.
        if (o.transform == player.transform && weapons.totalWeapons == 0)
            PickUpItem();
    }

    void OnTriggerEnter(Collider o)
    {
        if (player == null)
            return;

        if (o.transform == player.transform && weapons.totalWeapons == 0)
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

using System;
using UnityEngine;

/// <summary>
/// A weapon under PlayerWeapons. ammo is the reserve and bulletsLeft the loaded clip. While aiFire
/// is true or the player's fire control is held it fires every values.fireRate seconds; a melee
/// weapon (meleeSwingDelay not 0) swings without using ammo. A hit reaches the damage receivers on
/// the object hit or its parents; a HeadShot on the object hit is marked first.
/// </summary>
public class Weapon : WeaponBehavior
{
    public WeaponID id;
    public int ammo;
    public int maxAmmo;
    public int bulletsLeft;
    public bool unlocked;
    public bool dropWillDupe;
    public bool droppable = true;
    public bool addsToTotalWeaps = true;
    public float meleeSwingDelay;
    public Values values;

    [HideInInspector]
    public bool aiFire;

    private float nextFireTime;
    private InputControl input;

    [Serializable]
    public struct Values
    {
        public float damage;
        public float fireRate;
        public float range;
        public float fov;

        public static Values operator +(Values a, Values b)
        {
            a.damage += b.damage;
            a.fireRate += b.fireRate;
            a.range += b.range;
            a.fov += b.fov;
            return a;
        }
    }

    /// <summary>
    /// The player's controls above this weapon; the bot's weapons have none.
    /// </summary>
    private void Start()
    {
        input = GetComponentInParent<InputControl>();
    }

    private void Update()
    {
        if ((aiFire || input && input.fireHold) && Time.time >= nextFireTime)
            Fire();
    }

    private void Fire()
    {
        nextFireTime = Time.time + (meleeSwingDelay == 0 ? values.fireRate : meleeSwingDelay);

        if (meleeSwingDelay == 0)
        {
            if (bulletsLeft == 0)
            {
                Reload();
                return;
            }
            bulletsLeft--;
        }

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, values.range))
        {
            HeadShot head = hit.collider.GetComponent<HeadShot>();
            if (head)
                head.Hit();
            Stats target = hit.collider.GetComponentInParent<Stats>();
            if (target)
                target.Damage(values.damage, transform.forward, transform.position);
            CharacterDamage character = hit.collider.GetComponentInParent<CharacterDamage>();
            if (character)
                character.ApplyDamage(values.damage, transform.forward, transform.position);
            AppleFall apple = hit.collider.GetComponentInParent<AppleFall>();
            if (apple)
                apple.ApplyDamage(values.damage);
            TankDamaged tank = hit.collider.GetComponentInParent<TankDamaged>();
            if (tank)
                tank.ApplyDamage((int)values.damage);
            HelicopterDamage helicopter = hit.collider.GetComponentInParent<HelicopterDamage>();
            if (helicopter)
                helicopter.ApplyDamage((int)values.damage);
            FlyingObjectDamaged flyer = hit.collider.GetComponentInParent<FlyingObjectDamaged>();
            if (flyer)
                flyer.ApplyDamage((int)values.damage);
        }
    }

    /// <summary>
    /// Fills the clip from the reserve in place of a shot; with no reserve left the weapon stays
    /// empty.
    /// </summary>
    private void Reload()
    {
        int bullets = Mathf.Min(bulletsPerClip, ammo);
        bulletsLeft = bullets;
        ammo -= bullets;
    }
}

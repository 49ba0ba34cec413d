using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's weapons, one child object each. A weapon is held while unlocked; only the selected
/// one is active. Registered with Locator.
/// </summary>
public class PlayerWeapons : MonoBehaviour
{
    [HideInInspector]
    public List<Weapon> weapons;
    public int totalWeapons;
    public int maxWeapons = 2;

    /// <summary>
    /// Prefabs that SpawnWeapon creates a missing weapon from.
    /// </summary>
    [SerializeField]
    private Weapon[] weaponPrefabs = new Weapon[0];

    private Weapon selected;

    public List<Weapon> Weapons
    {
        get { return weapons; }
    }

    public Weapon activeWeapon
    {
        get { return selected; }
    }

    public WeaponID currentWeaponID
    {
        get { return selected ? selected.id : WeaponID.NONE; }
    }

    public int CurrentWeaponIndex
    {
        get { return weapons.IndexOf(selected); }
    }

    /// <summary>
    /// The weapon with this id, held or not; null when there is none.
    /// </summary>
    public Weapon this[WeaponID id]
    {
        get { return weapons.Find(w => w.id == id); }
    }

    public Weapon this[int index]
    {
        get { return weapons[index]; }
    }

    private void Awake()
    {
        Locator.Add(this, true);
        weapons = new List<Weapon>(GetComponentsInChildren<Weapon>(true));
    }

    /// <summary>
    /// The weapons owned (bought or won) are held too, spawned from their prefabs when missing, and
    /// the last weapon equipped in the shop is in hand when held.
    /// </summary>
    private void Start()
    {
        foreach (WeaponID id in System.Enum.GetValues(typeof(WeaponID)))
        {
            Weapon owned = Data.WeaponUnlocked(id) ? this[id] ?? SpawnWeapon(id) : null;
            if (owned)
                owned.unlocked = true;
        }
        UpdateTotalWeapons();
        Weapon first = weapons.Find(w => w.unlocked && w.id == Data.LastWeapon()) ?? weapons.Find(w => w.unlocked);
        if (first)
            SelectWeapon(first.id);
        else
            ShowOnly(null);
    }

    public void UpdateTotalWeapons()
    {
        totalWeapons = weapons.FindAll(w => w.unlocked && w.addsToTotalWeaps).Count;
    }

    /// <summary>
    /// Only a held weapon can be selected.
    /// </summary>
    public void SelectWeapon(WeaponID id)
    {
        Weapon w = this[id];
        if (!w || !w.unlocked)
            return;

        selected = w;
        ShowOnly(w);
        GetComponentInParent<FPSPlayer>().WeaponBehaviorComponent = w;
    }

    /// <summary>
    /// Selects the next held weapon after the current one, wrapping around.
    /// </summary>
    public void SwitchToNext()
    {
        for (int i = 1; i <= weapons.Count; i++)
        {
            Weapon w = weapons[(CurrentWeaponIndex + i) % weapons.Count];
            if (w.unlocked)
            {
                SelectWeapon(w.id);
                return;
            }
        }
    }

    /// <summary>
    /// Creates the weapon from its prefab under this object, hidden and not yet held. Null when no
    /// prefab has this id.
    /// </summary>
    public Weapon SpawnWeapon(WeaponID id)
    {
        Weapon prefab = System.Array.Find(weaponPrefabs, p => p.id == id);
        if (!prefab)
            return null;

        Weapon w = Instantiate(prefab, transform);
        w.gameObject.SetActive(false);
        weapons.Add(w);
        return w;
    }

    /// <summary>
    /// The weapon is no longer held. Dropping the one in hand switches to the next held weapon.
    /// </summary>
    public void DropWeapon(WeaponID id)
    {
        Weapon w = this[id];
        if (!w)
            return;

        w.unlocked = false;
        w.gameObject.SetActive(false);
        UpdateTotalWeapons();

        if (w == selected)
        {
            selected = null;
            SwitchToNext();
        }
    }

    private void ShowOnly(Weapon weapon)
    {
        for (int i = 0; i < weapons.Count; i++)
            weapons[i].gameObject.SetActive(weapons[i] == weapon);
    }
}

/*
 * Holds one weapon's asset data: its ID, cost, Weapon reference and an inspector-hidden array of
 * upgrades, each with an id, cost and stat values that GetValues combines onto a base
 * Weapon.Values.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewWeaponStas", menuName = "Custom/Weapon Stats")]
public class WeaponStats : ScriptableObject
{
    [SerializeField] private WeaponID _id;

    [SerializeField] private int cost;

    [SerializeField] private Weapon _weapon;

    [SerializeField, HideInInspector]
    private WeaponUpgrade[] upgrade;

    public int WeaponCost => cost;
    public WeaponID id{ get { return _id; } }

    /// <summary>
    /// Accessing this should be forbidden for all non static weapon instances
    /// </summary>
    public Weapon weapon{ get { return _weapon; } }

    public WeaponUpgrade[] Upgrade { get { return upgrade; } }

    public WeaponUpgrade GetUpgrade(WeaponUpgrade.ID id)
    {
        // Returns the first upgrade whose id matches, or null when none does.
        for (int i = 0; i < upgrade.Length; i++)
        {
            if (upgrade[i].id == id)
                return upgrade[i];
        }
        return null;
    }

    public Weapon.Values GetValues(Weapon.Values values, WeaponAttachmentManager attachManager)
    {
        WeaponAttachment attachment = null;
        for (int i = 0; i < upgrade.Length; i++)
        {
            // Only upgrades that have an enabled attachment under their id contribute; the rest
            // are skipped.
            attachment = attachManager.GetFirstEnable(upgrade[i].id);
            if (attachment == null)
                continue;
            values += upgrade[i].values;
            // For a scope attachment, fov is set to this upgrade's own fov, discarding what +=
            // produced for it; other types keep the combined fov.
            values.fov = attachment.type == WeaponAttachType.Scope ? upgrade[i].values.fov : values.fov;
        }
        return values;
    }
}

[System.Serializable]
public class WeaponUpgrade
{
    public ID id;

    [SerializeField] private int cost;

    public Weapon.Values values;

    public int Cost => cost;

    public enum ID
    {
        NONE = 0, Upgrade1, Upgrade2, Upgrade3
    }
}

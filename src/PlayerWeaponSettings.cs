using UnityEngine;

/// <summary>
/// Unlockables[i] is the weapon that level i + 1 unlocks.
/// </summary>
public class PlayerWeaponSettings : ScriptableObject
{
    public WeaponID[] Unlockables;
}

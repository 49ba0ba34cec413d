/*
 * Copies weaponID and removeOnUse from a WeaponPickupC17 into this proxy or back, and counts two
 * proxies as equal when both fields match.
 */
using UnityEngine;

public class WeaponPickupC17Proxy : ComponentProxy
{
    public WeaponID weaponID;
    public bool removeOnUse;
    public override Component CopyComponentValuesIntoProxy(Component c)
    {
        // Throws on a cast if the component is not a WeaponPickupC17; returns that same component.
        WeaponPickupC17 weap = (WeaponPickupC17)c;
        weaponID = weap.weaponID;
        removeOnUse = weap.removeOnUse;
        return weap;
    }

    public override Component PasteProxyValuesIntoComponent(Component c)
    {
        WeaponPickupC17 weap = (WeaponPickupC17)c;
        weap.weaponID = weaponID;
        weap.removeOnUse = removeOnUse;
        return weap;
    }

    public bool Equals(WeaponPickupC17Proxy other)
    {
        if (other == null)
            return false;

        return weaponID.Equals(other.weaponID) &&
            removeOnUse.Equals(other.removeOnUse);
    }

    public override bool Equals(object obj)
    {
        // A non-proxy argument becomes null through as, so the result is false.
        return Equals(obj as WeaponPickupC17Proxy);
    }

}

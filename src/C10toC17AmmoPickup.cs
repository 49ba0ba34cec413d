/// <summary>
/// Converter looks this class up by name: a C10 ammo pickup onto a C17 ammo pickup prefab. The
/// object is rebuilt on the prefab's snapshot with its transform; the old AmmoPickup's weapon
/// number and amount go into the AmmoPickupC17, whose weaponID is that number.
/// </summary>
public static class C10toC17AmmoPickup
{
	public static GameObjectProxy ConvertC10ToC17AmmoPickup(GameObjectProxy oldProxy, GameObjectProxy prefabProxy)
	{
		GameObjectProxy result = ProxyConversion.KeepSharedValues(oldProxy, prefabProxy);
		AmmoPickupProxy oldAmmo = ProxyConversion.Find<AmmoPickupProxy>(oldProxy);
		AmmoPickupC17Proxy newAmmo = ProxyConversion.Find<AmmoPickupC17Proxy>(result);
		if (oldAmmo != null && newAmmo != null)
		{
			newAmmo.weaponID = (WeaponID)oldAmmo.weaponNumber;
			newAmmo.weaponNumber = oldAmmo.weaponNumber;
			newAmmo.ammoToAdd = oldAmmo.ammoToAdd;
		}
		return result;
	}
}

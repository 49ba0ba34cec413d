/// <summary>
/// Converter looks this class up by name: a C10 weapon pickup onto a C17 weapon pickup prefab. The
/// object is rebuilt on the prefab's snapshot with its transform; the old WeaponPickup's weapon
/// number becomes the WeaponPickupC17's weaponID, and removeOnUse is kept.
/// </summary>
public static class C10toC17WeaponPickup
{
	public static GameObjectProxy ConvertC10ToC17WeaponPickup(GameObjectProxy oldProxy, GameObjectProxy prefabProxy)
	{
		GameObjectProxy result = ProxyConversion.KeepSharedValues(oldProxy, prefabProxy);
		WeaponPickupProxy oldPickup = ProxyConversion.Find<WeaponPickupProxy>(oldProxy);
		WeaponPickupC17Proxy newPickup = ProxyConversion.Find<WeaponPickupC17Proxy>(result);
		if (oldPickup != null && newPickup != null)
		{
			newPickup.weaponID = (WeaponID)oldPickup.weaponNumber;
			newPickup.removeOnUse = oldPickup.removeOnUse;
		}
		return result;
	}
}

/// <summary>
/// Converter looks this class up by name: a C17 weapon pickup onto a C18 weapon pickup prefab. The
/// object is rebuilt on the prefab's snapshot, keeping its transform and the values of the
/// component classes both versions have.
/// </summary>
public static class C17toC18WeaponPickup
{
	public static GameObjectProxy ConvertC17ToC18WeaponPickup(GameObjectProxy oldProxy, GameObjectProxy prefabProxy)
	{
		return ProxyConversion.KeepSharedValues(oldProxy, prefabProxy);
	}
}

/// <summary>
/// Converter looks this class up by name: a C17 ammo pickup onto a C20 ammo pickup prefab. The
/// object is rebuilt on the prefab's snapshot, keeping its transform and the values of the
/// component classes both versions have.
/// </summary>
public static class C17toC20AmmoPickup
{
	public static GameObjectProxy ConvertC17ToC20AmmoPickup(GameObjectProxy oldProxy, GameObjectProxy prefabProxy)
	{
		return ProxyConversion.KeepSharedValues(oldProxy, prefabProxy);
	}
}

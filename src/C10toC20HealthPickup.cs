/// <summary>
/// Converter looks this class up by name: a C10 health pickup onto a C20 health pickup prefab. The
/// object is rebuilt on the prefab's snapshot, keeping its transform and the values of the
/// component classes both versions have.
/// </summary>
public static class C10toC20HealthPickup
{
	public static GameObjectProxy ConvertC10Toc20HealthPickup(GameObjectProxy oldProxy, GameObjectProxy prefabProxy)
	{
		return ProxyConversion.KeepSharedValues(oldProxy, prefabProxy);
	}
}

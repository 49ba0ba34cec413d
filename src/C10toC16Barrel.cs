/// <summary>
/// Converter looks this class up by name: a C10 explosive barrel onto a C16 barrel prefab. The
/// object is rebuilt on the prefab's snapshot, keeping its transform and the values of the
/// component classes both versions have.
/// </summary>
public static class C10toC16Barrel
{
	public static GameObjectProxy ConvertC10ToC16Barrel(GameObjectProxy oldProxy, GameObjectProxy prefabProxy)
	{
		return ProxyConversion.KeepSharedValues(oldProxy, prefabProxy);
	}
}

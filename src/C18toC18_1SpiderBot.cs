/// <summary>
/// Converter looks this class up by name: a C18 spider bot onto a C18_1 spider bot prefab. The
/// object is rebuilt on the prefab's snapshot, keeping its transform and the values of the
/// component classes both versions have.
/// </summary>
public static class C18toC18_1SpiderBot
{
	public static GameObjectProxy ConvertC18toC18_1SpiderBot(GameObjectProxy oldProxy, GameObjectProxy prefabProxy)
	{
		return ProxyConversion.KeepSharedValues(oldProxy, prefabProxy);
	}
}

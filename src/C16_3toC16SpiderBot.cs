/// <summary>
/// Converter looks this class up by name: a C16_3 spider bot onto a C16 spider bot prefab. The
/// object is rebuilt on the prefab's snapshot, keeping its transform and the values of the
/// component classes both versions have.
/// </summary>
public static class C16_3toC16SpiderBot
{
	public static GameObjectProxy ConvertC16_3toC16SpiderBot(GameObjectProxy oldProxy, GameObjectProxy prefabProxy)
	{
		return ProxyConversion.KeepSharedValues(oldProxy, prefabProxy);
	}
}

/// <summary>
/// Converter looks this class up by name: a C16 spider bot onto a C18a spider bot prefab. The
/// object is rebuilt on the prefab's snapshot, keeping its transform and the values of the
/// component classes both versions have.
/// </summary>
public static class C16toC18aSpiderBot
{
	public static GameObjectProxy ConvertC16toC18aSpiderBot(GameObjectProxy oldProxy, GameObjectProxy prefabProxy)
	{
		return ProxyConversion.KeepSharedValues(oldProxy, prefabProxy);
	}
}

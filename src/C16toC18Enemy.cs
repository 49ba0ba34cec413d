/// <summary>
/// Converter looks this class up by name: a C16 enemy onto a C18 enemy prefab. The object is
/// rebuilt on the prefab's snapshot, keeping its transform and the values of the component classes
/// both versions have.
/// </summary>
public static class C16toC18Enemy
{
	public static GameObjectProxy ConvertC16ToC18Enemy(GameObjectProxy oldProxy, GameObjectProxy prefabProxy)
	{
		return ProxyConversion.KeepSharedValues(oldProxy, prefabProxy);
	}
}

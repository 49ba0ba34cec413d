/// <summary>
/// Converter looks this class up by name: a C10 enemy onto a C16 enemy prefab. The object is
/// rebuilt on the prefab's snapshot, keeping its transform and the values of the component classes
/// both versions have.
/// </summary>
public static class C10toC16Enemy
{
	public static GameObjectProxy ConvertC10ToC16Enemy(GameObjectProxy oldProxy, GameObjectProxy prefabProxy)
	{
		return ProxyConversion.KeepSharedValues(oldProxy, prefabProxy);
	}
}

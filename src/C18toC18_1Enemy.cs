/// <summary>
/// Converter looks this class up by name: a C16 enemy onto a C18 enemy prefab (the branch for that
/// pair names this class). The object is rebuilt on the prefab's snapshot, keeping its transform
/// and the values of the component classes both versions have.
/// </summary>
public static class C18toC18_1Enemy
{
	public static GameObjectProxy ConvertC18ToC18_1Enemy(GameObjectProxy oldProxy, GameObjectProxy prefabProxy)
	{
		return ProxyConversion.KeepSharedValues(oldProxy, prefabProxy);
	}
}

/// <summary>
/// Converter looks this class up by name: the second style of C10 ammo pickup onto its C17 prefab,
/// converted as the first style is.
/// </summary>
public static class C10toC17AmmoPickup1
{
	public static GameObjectProxy ConvertC10ToC17AmmoPickup1(GameObjectProxy oldProxy, GameObjectProxy prefabProxy)
	{
		return C10toC17AmmoPickup.ConvertC10ToC17AmmoPickup(oldProxy, prefabProxy);
	}
}

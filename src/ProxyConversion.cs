using System.Collections.Generic;

/// <summary>
/// What the converter classes share: a saved object is rebuilt on the newer prefab's snapshot.
/// </summary>
public static class ProxyConversion
{
	/// <summary>
	/// The prefab's snapshot with the old object's transform, and with the old values of each
	/// component class that both have (the n-th of a class for the n-th). The prefab's other
	/// components keep the prefab's values.
	/// </summary>
	public static GameObjectProxy KeepSharedValues(GameObjectProxy oldProxy, GameObjectProxy prefabProxy)
	{
		prefabProxy.transform = oldProxy.transform;
		for (int i = 0; i < prefabProxy.components.Count; i++)
		{
			System.Type type = prefabProxy.components[i].GetType();
			int index = 0;
			for (int j = 0; j < i; j++)
			{
				if (prefabProxy.components[j].GetType() == type)
				{
					index++;
				}
			}
			List<ComponentProxy> old = oldProxy.components.FindAll(c => c.GetType() == type);
			if (index < old.Count)
			{
				prefabProxy.components[i] = old[index];
			}
		}
		return prefabProxy;
	}

	/// <summary>
	/// The snapshot's first proxy of class T, or null.
	/// </summary>
	public static T Find<T>(GameObjectProxy proxy) where T : ComponentProxy
	{
		return (T)proxy.components.Find(c => c is T);
	}
}

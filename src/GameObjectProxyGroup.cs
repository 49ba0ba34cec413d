using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Snapshots of a set of objects (a level's enemies, or one kind of pickup), placed back together
/// under one parent.
/// </summary>
public class GameObjectProxyGroup
{
	public List<GameObjectProxy> gameObjects = new List<GameObjectProxy>();

	public GameObjectProxyGroup() { }

	public GameObjectProxyGroup(GameObject[] objects)
	{
		foreach (GameObject gameObject in objects)
		{
			gameObjects.Add(new GameObjectProxy(gameObject));
		}
	}

	/// <summary>
	/// Builds every object under the object named parentName, which is made if the scene has none.
	/// A snapshot whose object cannot be built (an unknown component class) is counted as not
	/// created.
	/// </summary>
	public PlacedInSceneResults PlaceInScene(string parentName, bool worldPositionStays)
	{
		PlacedInSceneResults results = new PlacedInSceneResults();
		results.parent = GameObjectProxy.FindOrCreate(parentName);
		foreach (GameObjectProxy proxy in gameObjects)
		{
			if (proxy.PlaceInScene(parentName, worldPositionStays) != null)
			{
				results.objectsCreated++;
			}
			else
			{
				results.objectsNotCreated++;
			}
		}
		return results;
	}

	public AssetReference[] GetAllAssetReferences()
	{
		List<AssetReference> references = new List<AssetReference>();
		foreach (GameObjectProxy proxy in gameObjects)
		{
			references.AddRange(proxy.GetAllAssetReferences());
		}
		return references.ToArray();
	}

	/// <summary>
	/// The names the group's objects go by, each once: objects placed from one prefab share its name.
	/// </summary>
	public HashSet<string> GetPrefabReferences()
	{
		HashSet<string> names = new HashSet<string>();
		foreach (GameObjectProxy proxy in gameObjects)
		{
			names.Add(proxy.name);
		}
		return names;
	}

	/// <summary>
	/// Equal when both hold equal snapshots in the same order.
	/// </summary>
	public bool Equals(GameObjectProxyGroup other)
	{
		if (other == null || gameObjects.Count != other.gameObjects.Count)
		{
			return false;
		}
		for (int i = 0; i < gameObjects.Count; i++)
		{
			if (!gameObjects[i].Equals(other.gameObjects[i]))
			{
				return false;
			}
		}
		return true;
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as GameObjectProxyGroup);
	}
}

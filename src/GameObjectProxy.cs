using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Snapshot of one object: its name and tag, its transform and a proxy of each component that has
/// a proxy class (the component's class name + "Proxy"). Components without one are not recorded.
/// The tag is kept because levels find their enemies by it.
/// </summary>
public class GameObjectProxy
{
	public string name;
	public string tag = "Untagged";
	public TransformProxy transform;
	public List<ComponentProxy> components = new List<ComponentProxy>();

	public GameObjectProxy() { }

	public GameObjectProxy(GameObject gameObject)
	{
		name = gameObject.name;
		tag = gameObject.tag;
		transform = new TransformProxy(gameObject.transform);
		foreach (Component component in gameObject.GetComponents<Component>())
		{
			if (component is Transform)
			{
				continue;
			}
			Type proxyType = Type.GetType(component.GetType().Name + "Proxy");
			if (proxyType != null && typeof(ComponentProxy).IsAssignableFrom(proxyType))
			{
				ComponentProxy proxy = (ComponentProxy)Activator.CreateInstance(proxyType);
				proxy.CopyComponentValuesIntoProxy(component);
				components.Add(proxy);
			}
		}
	}

	/// <summary>
	/// The component class a proxy stands for: a class of the game, or else of the engine.
	/// </summary>
	public static Type ComponentTypeOf(ComponentProxy proxy)
	{
		string componentName = proxy.GetType().Name;
		componentName = componentName.Substring(0, componentName.Length - "Proxy".Length);
		return Type.GetType(componentName) ?? typeof(Component).Assembly.GetType("UnityEngine." + componentName);
	}

	/// <summary>
	/// Builds a new object from this snapshot under the object named parentName (made if the scene
	/// has none; null places it at the root). The recorded values are local ones: with
	/// worldPositionStays false they stay local to the parent, with true they are taken as world
	/// values. Returns null, and builds nothing, when a component class of the snapshot is unknown.
	/// </summary>
	public GameObject PlaceInScene(string parentName, bool worldPositionStays)
	{
		foreach (ComponentProxy proxy in components)
		{
			if (ComponentTypeOf(proxy) == null)
			{
				Debug.LogWarningFormat("Could not place \"{0}\": no component for {1}", name, proxy.GetType().Name);
				return null;
			}
		}

		GameObject parent = parentName != null ? FindOrCreate(parentName) : null;
		// Built inactive, so that its components wake with the snapshot's values in place, as those
		// of an instantiated prefab do.
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(false);
		gameObject.Set(this);
		if (parent != null)
		{
			gameObject.transform.SetParent(parent.transform, worldPositionStays);
		}
		gameObject.SetActive(true);
		return gameObject;
	}

	/// <summary>
	/// The scene object of that name, or a new empty one.
	/// </summary>
	public static GameObject FindOrCreate(string objectName)
	{
		GameObject found = GameObject.Find(objectName);
		if (found == null)
		{
			found = new GameObject(objectName);
		}
		return found;
	}

	public AssetReference[] GetAllAssetReferences()
	{
		List<AssetReference> references = new List<AssetReference>();
		foreach (ComponentProxy proxy in components)
		{
			references.AddRange(proxy.GetAllAssetReferences());
		}
		return references.ToArray();
	}

	/// <summary>
	/// Equal when the names, the tags, the transforms and the component proxies (in order, class by
	/// class) are equal.
	/// </summary>
	public bool Equals(GameObjectProxy other)
	{
		if (other == null)
		{
			return false;
		}
		if (name != other.name || tag != other.tag || !Equals(transform, other.transform) ||
			components.Count != other.components.Count)
		{
			return false;
		}
		for (int i = 0; i < components.Count; i++)
		{
			// A proxy equals only a proxy of its own class, so the classes are compared first.
			if (components[i].GetType() != other.components[i].GetType() ||
				!components[i].Equals(other.components[i]))
			{
				return false;
			}
		}
		return true;
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as GameObjectProxy);
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObject counterparts of TransformExtension: write a snapshot into an object, compare two
/// objects, and read or replace the object's main material.
/// </summary>
public static class GameObjectExtension {

	/// <summary>
	/// Takes the snapshot's name, tag, local transform values (the object keeps its parent) and
	/// component values. The n-th proxy of a class goes into the n-th component of that class, added
	/// when the object has fewer.
	/// </summary>
	public static void Set(this GameObject gameObject, GameObjectProxy proxy)
	{
		gameObject.name = proxy.name;
		gameObject.tag = proxy.tag;
		gameObject.transform.Set(proxy.transform, gameObject.transform.parent);

		Dictionary<Type, int> used = new Dictionary<Type, int>();
		foreach (ComponentProxy componentProxy in proxy.components)
		{
			Type type = GameObjectProxy.ComponentTypeOf(componentProxy);
			int index;
			used.TryGetValue(type, out index);
			used[type] = index + 1;

			Component[] existing = gameObject.GetComponents(type);
			Component component = index < existing.Length ? existing[index] : gameObject.AddComponent(type);
			componentProxy.PasteProxyValuesIntoComponent(component);
		}
	}

	/// <summary>
	/// With wholeObject false only the local transforms are compared (TransformExtension.Matches);
	/// with true the two objects' snapshots must be equal: name, tag, transform and component values.
	/// </summary>
	public static bool Matches(this GameObject subject, GameObject target, bool wholeObject)
	{
		if (target == null)
		{
			return false;
		}
		if (!wholeObject)
		{
			return subject.transform.Matches(target.transform);
		}
		return new GameObjectProxy(subject).Equals(new GameObjectProxy(target));
	}

	/// <summary>
	/// The shared material of the first renderer on the object or its children; null without one.
	/// </summary>
	public static Material FindPrimaryMaterial(this GameObject gameObject)
	{
		Renderer renderer = gameObject.GetComponentInChildren<Renderer>();
		return renderer != null ? renderer.sharedMaterial : null;
	}

	public static void SetPrimaryMaterial(this GameObject gameObject, Material material)
	{
		Renderer renderer = gameObject.GetComponentInChildren<Renderer>();
		if (renderer != null)
		{
			renderer.sharedMaterial = material;
		}
	}
}

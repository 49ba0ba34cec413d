using System;
using UnityEngine;

/// <summary>
/// Tells which RecognizedType a saved object or a prefab is, from its name: the longest type name
/// the object's name starts with (so "C10AmmoPickupStyle2 (1)" is C10AmmoPickupStyle2, not
/// C10AmmoPickup). A name that starts with none is Unknown.
/// </summary>
public class GameObjectIdentifier
{
	public RecognizedType Identify(GameObjectProxy proxy)
	{
		return Identify(proxy.name);
	}

	public RecognizedType Identify(GameObject gameObject)
	{
		return Identify(gameObject.name);
	}

	RecognizedType Identify(string objectName)
	{
		RecognizedType found = RecognizedType.Unknown;
		int foundLength = 0;
		foreach (RecognizedType type in Enum.GetValues(typeof(RecognizedType)))
		{
			string typeName = type.ToString();
			if (type != RecognizedType.Unknown && typeName.Length > foundLength &&
				objectName.StartsWith(typeName, StringComparison.Ordinal))
			{
				found = type;
				foundLength = typeName.Length;
			}
		}
		return found;
	}
}

using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base of the component snapshots: a subclass copies a component's values into its own public
/// fields, so that LitJson can write them, and pastes them back into a component. A subclass is
/// made by name (component name + "Proxy"), so it needs a parameterless constructor.
/// </summary>
public abstract class ComponentProxy
{
	const BindingFlags FieldFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

	/// <summary>
	/// Reads the component's values into this proxy and returns the component.
	/// </summary>
	public abstract Component CopyComponentValuesIntoProxy(Component c);

	/// <summary>
	/// Writes this proxy's values into the component and returns it.
	/// </summary>
	public abstract Component PasteProxyValuesIntoComponent(Component c);

	/// <summary>
	/// The asset references this proxy holds; none unless a subclass keeps some.
	/// </summary>
	public virtual AssetReference[] GetAllAssetReferences()
	{
		return new AssetReference[0];
	}

	/// <summary>
	/// Reads a field by name, public or not, declared on the object's class or one of its bases.
	/// </summary>
	protected object GetFieldValue(object obj, string fieldName)
	{
		return FindField(obj.GetType(), fieldName).GetValue(obj);
	}

	protected void SetFieldValue(object obj, string fieldName, object value)
	{
		FindField(obj.GetType(), fieldName).SetValue(obj, value);
	}

	static FieldInfo FindField(Type type, string fieldName)
	{
		// Private fields are only visible on the class that declares them, so the bases are searched
		// in turn.
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo field = t.GetField(fieldName, FieldFlags | BindingFlags.DeclaredOnly);
			if (field != null)
			{
				return field;
			}
		}
		throw new MissingFieldException(type.Name, fieldName);
	}
}

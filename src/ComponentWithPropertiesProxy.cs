using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Copies any component's public fields and public read/write properties, each kept as its JSON
/// text under its name, so one proxy class serves every component type. The Object and Component
/// members (name, tag) and references to engine objects are left out: only values are copied.
/// </summary>
public class ComponentWithPropertiesProxy : ComponentProxy
{
	public Dictionary<string, string> properties = new Dictionary<string, string>();

	public override Component CopyComponentValuesIntoProxy(Component c)
	{
		properties = new Dictionary<string, string>();
		foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (IsValue(field, field.FieldType))
			{
				properties[field.Name] = LitJson.JsonMapper.ToJson(field.GetValue(c));
			}
		}
		foreach (PropertyInfo property in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
		{
			if (IsReadWrite(property) && IsValue(property, property.PropertyType))
			{
				properties[property.Name] = LitJson.JsonMapper.ToJson(property.GetValue(c, null));
			}
		}
		return c;
	}

	/// <summary>
	/// Members of the component that this proxy holds no entry for keep their values.
	/// </summary>
	public override Component PasteProxyValuesIntoComponent(Component c)
	{
		foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			string json;
			if (IsValue(field, field.FieldType) && properties.TryGetValue(field.Name, out json))
			{
				field.SetValue(c, FromJson(json, field.FieldType));
			}
		}
		foreach (PropertyInfo property in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
		{
			string json;
			if (IsReadWrite(property) && IsValue(property, property.PropertyType) &&
				properties.TryGetValue(property.Name, out json))
			{
				property.SetValue(c, FromJson(json, property.PropertyType), null);
			}
		}
		return c;
	}

	static bool IsReadWrite(PropertyInfo property)
	{
		return property.GetIndexParameters().Length == 0 && property.GetGetMethod() != null &&
			property.GetSetMethod() != null;
	}

	static bool IsValue(MemberInfo member, Type type)
	{
		return member.DeclaringType != typeof(UnityEngine.Object) &&
			member.DeclaringType != typeof(Component) &&
			!typeof(UnityEngine.Object).IsAssignableFrom(type);
	}

	static object FromJson(string json, Type type)
	{
		MethodInfo toObject = typeof(LitJson.JsonMapper).GetMethod("ToObject", new Type[] { typeof(string) });
		return toObject.MakeGenericMethod(type).Invoke(null, new object[] { json });
	}
}

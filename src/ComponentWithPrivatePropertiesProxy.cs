/// <summary>
/// Copies the public, protected and private fields of a ComponentWithPrivateProperties into this
/// proxy and writes them back. The non-public fields are read and written by name through the base
/// class's GetFieldValue and SetFieldValue. Equality compares all three stored values.
/// </summary>
public class ComponentWithPrivatePropertiesProxy : ComponentProxy
{
	public int publicVar;

	public float protectedVar;

	public string privateVar;

	public override UnityEngine.Component CopyComponentValuesIntoProxy(UnityEngine.Component c)
	{
		ComponentWithPrivateProperties component = (ComponentWithPrivateProperties)c;
		UnityEngine.Debug.Log(c);
		UnityEngine.Debug.Log(component);
		publicVar = component.publicVar;
		// These casts need the named fields to hold a float and a string.
		protectedVar = (float)GetFieldValue(component, "protectedVar");
		privateVar = (string)GetFieldValue(component, "privateVar");
		return component;
	}

	public override UnityEngine.Component PasteProxyValuesIntoComponent(UnityEngine.Component c)
	{
		ComponentWithPrivateProperties component = (ComponentWithPrivateProperties)c;
		component.publicVar = publicVar;
		SetFieldValue(component, "protectedVar", protectedVar);
		SetFieldValue(component, "privateVar", privateVar);
		return component;
	}

	public bool Equals(ComponentWithPrivatePropertiesProxy other)
	{
		if (other == null)
		{
			return false;
		}
		// string.Equals accepts nulls, so two proxies whose privateVar is null still compare
		// equal.
		return publicVar.Equals(other.publicVar) && protectedVar.Equals(other.protectedVar) && string.Equals(privateVar, other.privateVar);
	}

	public override bool Equals(object obj)
	{
		// Any object that is not this proxy type becomes null here and so compares unequal.
		return Equals(obj as ComponentWithPrivatePropertiesProxy);
	}
}

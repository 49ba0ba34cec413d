/*
 * Mirrors a WeaponPickup's weapon number and remove-on-use flag so they can be copied out of one
 * component and pasted into another, with equality comparing just those two fields.
 */
using UnityEngine;

public class WeaponPickupProxy : ComponentProxy 
{ 
	public int weaponNumber;
	public bool removeOnUse;
	
	public override Component CopyComponentValuesIntoProxy (Component c)
	{ 
		// The cast throws if c is not a WeaponPickup; the component passed in is returned as is.
		var component = (WeaponPickup)c; 
		this.weaponNumber = component.weaponNumber;
		this.removeOnUse = component.removeOnUse;
		
		return component;
	}

	public override Component PasteProxyValuesIntoComponent (Component c)
	{ 
		var component = (WeaponPickup)c; 
		component.weaponNumber = this.weaponNumber;
		component.removeOnUse = this.removeOnUse;
		
		return component;
	}

	public bool Equals(WeaponPickupProxy other)
	{
		if (other == null) {
			return false;
		}
		return this.weaponNumber.Equals(other.weaponNumber)&&this.removeOnUse.Equals(other.removeOnUse);
	}

	public override bool Equals (object obj)
	{
		return Equals(obj as WeaponPickupProxy); 
	} 
}

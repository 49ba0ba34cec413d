/*
 * Carries an AmmoPickup's weapon number and ammo amount through a proxy. The weapon ID is not part
 * of the copy or the comparison.
 */
using System;
using UnityEngine;

public class AmmoPickupProxy : ComponentProxy
{
	public int weaponNumber;
	public int ammoToAdd = 1;

	/// <summary>
	/// The cast requires c to be an AmmoPickup, and the same component is returned.
	/// </summary>
	public override Component CopyComponentValuesIntoProxy(Component c)
	{
		AmmoPickup e = (AmmoPickup)c;
		weaponNumber = e.weaponNumber;
		ammoToAdd = e.ammoToAdd;

		return e;
	}

	/// <summary>
	/// Only these two fields change; the component's weaponID and other settings are left as they
	/// were.
	/// </summary>
	public override Component PasteProxyValuesIntoComponent(Component c)
	{
		AmmoPickup e = (AmmoPickup) c;
		e.weaponNumber = weaponNumber;
		e.ammoToAdd = ammoToAdd;

		return e;
	}

	/// <summary>
	/// Two proxies count as equal when both weaponNumber and ammoToAdd match.
	/// </summary>
	public bool Equals(AmmoPickupProxy other)
	{
		if (other == null)
			return false;
		return
			weaponNumber.Equals(other.weaponNumber) &&
			ammoToAdd.Equals(other.ammoToAdd);
	}

	public override bool Equals(object obj)
	{
		// A non-matching type reaches the typed overload as null and returns false.
		return Equals(obj as AmmoPickupProxy);
	}
}

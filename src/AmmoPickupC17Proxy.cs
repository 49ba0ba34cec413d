/*
 * Moves an AmmoPickupC17's weapon ID, weapon number and ammo amount into this proxy and back,
 * logging the values each way. Equals compares all three fields.
 */
using UnityEngine;

public class AmmoPickupC17Proxy : ComponentProxy
{
	public WeaponID weaponID;

	public int weaponNumber;

	public int ammoToAdd = 1;

	public override UnityEngine.Component CopyComponentValuesIntoProxy(UnityEngine.Component c)
	{
		AmmoPickupC17 a = (AmmoPickupC17) c;
		weaponID = a.weaponID;
		// Derived from the enum's integer value rather than copied from the component's own
		// weaponNumber, so the log below can show a different number than the proxy stores.
		weaponNumber = (int) a.weaponID;
		ammoToAdd = a.ammoToAdd;
		Debug.LogFormat("Input: weaponID {0}, Number: {1}, ammo {2}", a.weaponID, a.weaponNumber, a.ammoToAdd);
		
		return a;
	}

	/// <summary>
	/// Writes the stored number back as is, so after a round trip the component's weaponNumber
	/// equals its enum's integer value.
	/// </summary>
	public override UnityEngine.Component PasteProxyValuesIntoComponent(UnityEngine.Component c)
	{
		AmmoPickupC17 a = (AmmoPickupC17) c;
		a.weaponID = weaponID;
		a.weaponNumber = weaponNumber;
		a.ammoToAdd = ammoToAdd;
		Debug.LogFormat("Output: weaponID {0}, Number: {1}, ammo {2}", a.weaponID, a.weaponNumber, a.ammoToAdd);
		
		return a;
	}

	public bool Equals(AmmoPickupC17Proxy other)
	{
		if (other == null)
			return false;
		return
			weaponID.Equals(other.weaponID) &&
			weaponNumber.Equals(other.weaponNumber) &&
			ammoToAdd.Equals(other.ammoToAdd);
	}

	public override bool Equals(object obj)
	{
		// A non-matching type reaches the typed overload as null and returns false.
		return Equals(obj as AmmoPickupC17Proxy);
	}
}

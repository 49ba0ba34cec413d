/*
 * Carries a Spin component's speed into this proxy and back, and treats two proxies as equal when
 * their speeds are equal.
 */
using UnityEngine;

public class SpinProxy : ComponentProxy {
#region Member Fields
	public float speed;
#endregion

	public override Component CopyComponentValuesIntoProxy(Component c) {
		Spin mySpin = (Spin)c;

		speed = mySpin.speed;

		return mySpin;
	}

	public override Component PasteProxyValuesIntoComponent(Component c) {
		Spin mySpin = (Spin)c;

		mySpin.speed = speed;

		return mySpin;
	}

	public bool Equals(SpinProxy other) {
		if (other == null) {
			return false;
		}

		// float.Equals counts two NaN speeds as equal.
		return speed.Equals(other.speed);
	}

	public override bool Equals(object obj) {
		return Equals(obj as SpinProxy);
	}
}

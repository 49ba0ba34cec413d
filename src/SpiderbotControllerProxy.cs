/*
 * Copies SpiderbotController's minimalCalls into this proxy and back through ComponentProxy
 * overrides, each of which casts the given component and returns it.
 */
using UnityEngine;

public class SpiderbotControllerProxy : ComponentProxy {
#region Member Fields
	public bool minimalCalls;
#endregion

	public override Component CopyComponentValuesIntoProxy(Component c) {
		SpiderbotController mySpiderbotController = (SpiderbotController)c;

		minimalCalls = mySpiderbotController.minimalCalls;

		return mySpiderbotController;
	}

	public override Component PasteProxyValuesIntoComponent(Component c) {
		SpiderbotController mySpiderbotController = (SpiderbotController)c;

		mySpiderbotController.minimalCalls = minimalCalls;

		return mySpiderbotController;
	}

	/// <summary>
	/// Equality rests on minimalCalls alone, and a null or non-SpiderbotControllerProxy object is
	/// never equal.
	/// </summary>
	public bool Equals(SpiderbotControllerProxy other) {
		if (other == null) {
			return false;
		}

		return minimalCalls.Equals(other.minimalCalls);
	}

	public override bool Equals(object obj) {
		return Equals(obj as SpiderbotControllerProxy);
	}
}

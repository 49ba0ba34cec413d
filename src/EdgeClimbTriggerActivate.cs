/*
 * Re-enables the linked climb trigger when any collider enters, with no tag check.
 */
using UnityEngine;

public class EdgeClimbTriggerActivate : MonoBehaviour
{
	public BoxCollider triggerToActivate;

	void OnTriggerEnter(Collider other)
	{
		triggerToActivate.enabled = true;
	}
}

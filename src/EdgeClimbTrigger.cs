/*
 * Pulls the player up a ledge while they stay in this trigger by adding upward velocity each
 * physics step. It also forces the walker into a grounded, climbing-forward state with jump off.
 * On exit it clears the climbing flags and disables its own BoxCollider, which stays off until
 * EdgeClimbTriggerActivate re-enables it.
 */
using UnityEngine;

public class EdgeClimbTrigger : MonoBehaviour
{
	private GameObject player;

    public float upwardPullForce = 0.3f;

	// Use this for initialization
	void Start ()
	{
		player = Camera.main.transform.GetComponent<CameraKick>().playerObj;
	}

	void OnTriggerStay(Collider other)
	{
		FPSRigidBodyWalker playerWalker = player.GetComponent<FPSRigidBodyWalker>();

		if(other.gameObject.tag == "Player")
		{
			player.GetComponent<Rigidbody>().AddForce(new Vector3(0, upwardPullForce, 0), ForceMode.VelocityChange);
			playerWalker.climbing = true;
			playerWalker.noClimbingSfx = true;
			playerWalker.inputY = 1;
			playerWalker.grounded = true;
			playerWalker.jumpBtn = false;
            
        }
	}

	void OnTriggerExit(Collider other)
	{
		FPSRigidBodyWalker playerWalker = player.GetComponent<FPSRigidBodyWalker>();

		if(other.gameObject.tag == "Player")
		{
			playerWalker.climbing = false;
			playerWalker.noClimbingSfx = false;
			transform.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}
}

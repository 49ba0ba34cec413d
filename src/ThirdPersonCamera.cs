/*
 * Each physics step, moves this object's position and facing toward the object named CamPos by a
 * fraction deltaTime times smooth.
 */
using UnityEngine;

public class ThirdPersonCamera : MonoBehaviour {
	private Transform target;
	public float smooth = 3.0f;

	void Start () {
		target = GameObject.Find("CamPos").transform;
	}

	void FixedUpdate () {
		transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * smooth);
		transform.forward = Vector3.Lerp(transform.forward, target.forward, Time.deltaTime * smooth);
	}
}

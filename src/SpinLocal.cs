using UnityEngine;

public class SpinLocal : MonoBehaviour {

	public float speed = 10f;

	// Update is called once per frame
	void Update () {
		// Speed is in degrees per second about the local up axis; at 10, one turn takes 36 s.
		transform.Rotate(Vector3.up, speed * Time.deltaTime, Space.Self);
	}
}

using UnityEngine;

public class KunaiRotation : MonoBehaviour {

	public float xSpeed;
	public float ySpeed;
	public float zSpeed;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Speeds are degrees per second; scaling by Time.deltaTime keeps the spin independent of
		// frame rate.
		transform.Rotate (xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, zSpeed * Time.deltaTime);
	}
}

/*
 * Destroys its object once bodyStayTime seconds have passed since Start, first unparenting
 * GunPickup so the pickup is not destroyed with it.
 */
using UnityEngine;

public class RemoveBody : MonoBehaviour {

    [HideInInspector]
	public float bodyStayTime = 15f;
	public GameObject GunPickup;
	float dieTime;
	
	void Start () {
		dieTime = Time.time;
	}
	
	void FixedUpdate () {
		if(dieTime + bodyStayTime < Time.time)
		{
			if(GunPickup)
			{
				GunPickup.transform.parent = null;
			}
			Destroy(gameObject);
		}
	}
}

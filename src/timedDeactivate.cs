/*
 * Deactivates its GameObject time seconds after being enabled. While the object is active, Update
 * also starts a fresh countdown every frame.
 */
using UnityEngine;
using System.Collections;

public class timedDeactivate : MonoBehaviour 
{
	public int time;

	void OnEnable()
	{
		StartCoroutine("DeactivateCountdown");
		Debug.Log("Start timer");
	}
	
	IEnumerator DeactivateCountdown()
	{

		yield return new WaitForSeconds(time);

		gameObject.SetActive(false);
	}


	void Update()
	{
		if (gameObject.activeSelf)
			StartCoroutine(DeactivateCountdown());

	}
}

/*
 * Calls Explode on the assigned bomb through a coroutine, countDownTimer seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class timedBombDetonate : MonoBehaviour {
	public ExplosiveObjectNew bombToGo; 
	public float countDownTimer;

	void Start () 
	{
		StartCoroutine(LetItGo());
	}
	
	void Update () 
	{
	}

	IEnumerator LetItGo()
	{
		yield return new WaitForSeconds(countDownTimer);

		bombToGo.Explode();
	}
}

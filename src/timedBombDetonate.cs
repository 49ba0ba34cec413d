using UnityEngine;
using System.Collections;

public class timedBombDetonate : MonoBehaviour {
	public ExplosiveObjectNew bombToGo; 
	public float countDownTimer;

	void Start () 
	{
	}
	
	void Update () 
	{
		StartCoroutine(LetItGo());
	}

	IEnumerator LetItGo()
	{
		// Explode runs countDownTimer seconds after this coroutine starts.
		yield return new WaitForSeconds(countDownTimer);

		bombToGo.Explode();
	}
}

using UnityEngine;

/// <summary>
/// This holds a truck reference and clamp pivots set in the inspector, with no behaviour of its
/// own.
/// </summary>
public class strafeStuff : MonoBehaviour {

	public GameObject truck;

	[SerializeField] public Transform[] clampPivot;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * On Awake, sets itself as the static instance and collects every direct child object except one
 * named WayPoints into vehicles.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindAllVehicles : MonoBehaviour 
{
	public static FindAllVehicles instance;
	public List<GameObject> vehicles;

	void Awake () 
	{
		instance = this;
		vehicles = new List<GameObject> ();
		foreach (Transform child in transform)
		{
			if (child.gameObject.name != "WayPoints")
			{
				vehicles.Add (child.gameObject);
			}
		}
	}
}

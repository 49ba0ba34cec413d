/*
 * On start, enables the TouchController on CF-Realistic only when the stored touch preference is
 * nonzero, and stops early if either is missing. OnGUI sets the GUI depth and a transparent
 * background.
 */
using UnityEngine;

public class toggleControls : MonoBehaviour
{
	TouchController interaction;
	GameObject controller;
	
	public Texture[] Buttons;

	int Device;
	int Settings;
	
	void Start () 
	{
		Settings = PlayerPrefs.GetInt ("MobileDevice");

		controller = GameObject.Find ("CF-Realistic");
		if (!controller)
			return;
		
		interaction = controller.GetComponent<TouchController>();
		Device = PlayerPrefs.GetInt("touch");

		if (!interaction)
			return;
		
		interaction.enabled = Device == 0? false : true;
	}

	void OnGUI()
	{
		GUI.depth = 2;
		GUI.backgroundColor = new Color(0f, 0f, 0f, 0f);
	}
}

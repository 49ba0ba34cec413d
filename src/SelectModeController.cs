/*
 * Starts one of five levels from a mode-select menu and swaps the menu objects for the gameplay
 * object. Start caches the UIManager, this object and the objects named menu and gameplay;
 * OnButtonclick then loads a scene through UI.Loader and switches what is active.
 */
using UnityEngine;

public class SelectModeController : MonoBehaviour
{
	private UIManager UI;

	private GameObject currentMenu;

	private GameObject menu;

	private GameObject gameplay;

	private void Start()
	{
		UI = UnityEngine.Object.FindObjectOfType<UIManager>();
		currentMenu = base.gameObject;
		menu = FindSpecialObjectWithName("menu");
		gameplay = FindSpecialObjectWithName("gameplay");
	}

	public void OnButtonclick(string buttonName)
	{
		if (UI == null)
		{
			UI = UnityEngine.Object.FindObjectOfType<UIManager>();
		}
		// A name other than level1 to level5 loads no scene, yet the menu swap below still runs.
		switch (buttonName)
		{
		case "level1":
			UI.Loader.LoadAsync("Level1SniperVehicleDefence");
			break;
		case "level2":
			UI.Loader.LoadAsync("Level1SniperDefence");
			break;
		case "level3":
			UI.Loader.LoadAsync("Level1");
			break;
		case "level4":
			UI.Loader.LoadAsync("Level1_Horde_Woods");
			break;
		case "level5":
			UI.Loader.LoadAsync("Level1Linear");
			break;
		}
		currentMenu.SetActive(value: false);
		menu.SetActive(value: false);
		gameplay.SetActive(value: true);
	}

	private GameObject FindSpecialObjectWithName(string stringToSearch)
	{
		// FindObjectsOfTypeAll also returns inactive objects, so hidden menus are found; the first
		// object with a matching name wins.
		Transform[] transforms = Resources.FindObjectsOfTypeAll<Transform>();
		Debug.LogFormat("Number of objects: {0}", transforms.Length);
		for (int i = 0; i < transforms.Length; i++)
		{
			if (transforms[i].name == stringToSearch)
			{
				Debug.LogFormat("{0} found", stringToSearch);
				return transforms[i].gameObject;
			}
		}
		Debug.LogFormat("{0} not found", stringToSearch);
		return null;
	}
}

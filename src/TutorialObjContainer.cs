using System;
using UnityEngine;

/// <summary>
/// A tutorial object which can be enabled or disabled.
/// </summary>
[Serializable]
public class TutorialObjContainer
{
	public GameObject Obj;//The object
	public bool bEnable;//Should the object be enabled?

	/// <summary>
	/// Set the object's active state
	/// </summary>
	public void Toggle()
	{
		Obj.SetActive(bEnable);
	}
}

/*
 * Loads a ScriptableObject of type T from Resources by resourceName, or creates a new in-memory
 * instance when none loads.
 */
using UnityEngine;

public static class AdNetworkSettingsHelper
{
	public static T GetResourceInstance<T>(string settingsPathExceptFinalFolder, string settingsFinalFolder, string resourceName, string extension) where T : ScriptableObject
	{
		T settings = Resources.Load(resourceName) as T;
		if (settings == null)
		{
			settings = ScriptableObject.CreateInstance<T>();
		}
		return settings;
	}
}

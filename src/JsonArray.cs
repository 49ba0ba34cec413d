/*
 * Serializes arrays through JsonUtility by wrapping them in an object whose Items field holds the
 * array, so JSON uses an Items key.
 */
using UnityEngine;

public static class JsonArray {
	
	public static T[] FromJson<T>(string json) {
		Wrapper<T> w = JsonUtility.FromJson<Wrapper<T>> (json);
		return w.Items;
	}

	public static string ToJson<T>(T[] array, bool prettyPrint) {
		Wrapper<T> w = new Wrapper<T> ();
		w.Items = array;
		return JsonUtility.ToJson (w, prettyPrint);
	}

	[System.Serializable]
	private class Wrapper<T> {
		public T[] Items;
	}
}

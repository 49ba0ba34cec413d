using UnityEngine;

public static class TransformExtension {

	public static void Set(this Transform transform, TransformProxy proxy, Transform parent = null)
	{
		// SetParent keeps the world pose by default, so it is told to keep these local values.
		transform.localPosition = proxy.position;
		transform.localRotation = proxy.rotation;
		transform.localScale = proxy.scale;
		transform.SetParent(parent, false);
	}

	public static bool Matches(this Transform subject, Transform target)
	{
		if (target == null)
		{
			return false;
		}
		return 	subject.localPosition == target.localPosition && 
				subject.localRotation == target.localRotation && 
				subject.localScale == target.localScale;
	}
}

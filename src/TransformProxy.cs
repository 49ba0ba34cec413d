using UnityEngine;

/// <summary>
/// A transform's local position, rotation and scale; TransformExtension.Set writes them back.
/// </summary>
public class TransformProxy : ComponentProxy
{
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 scale = Vector3.one;

	public TransformProxy() { }

	public TransformProxy(Transform transform)
	{
		CopyComponentValuesIntoProxy(transform);
	}

	public override Component CopyComponentValuesIntoProxy(Component c)
	{
		Transform t = (Transform)c;
		position = t.localPosition;
		rotation = t.localRotation;
		scale = t.localScale;
		return t;
	}

	public override Component PasteProxyValuesIntoComponent(Component c)
	{
		Transform t = (Transform)c;
		t.localPosition = position;
		t.localRotation = rotation;
		t.localScale = scale;
		return t;
	}

	/// <summary>
	/// Uses the engine's == for vectors and rotations, so values that differ only by rounding count
	/// as equal, as in TransformExtension.Matches.
	/// </summary>
	public bool Equals(TransformProxy other)
	{
		if (other == null)
		{
			return false;
		}
		return position == other.position &&
			rotation == other.rotation &&
			scale == other.scale;
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as TransformProxy);
	}
}

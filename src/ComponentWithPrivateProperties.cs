using UnityEngine;

/// <summary>
/// Test fixture for ComponentWithPrivatePropertiesProxy: one public field and two non-public ones
/// that the proxy reaches by name.
/// </summary>
public class ComponentWithPrivateProperties : MonoBehaviour
{
	public int publicVar;

	protected float protectedVar;

	private string privateVar;
}

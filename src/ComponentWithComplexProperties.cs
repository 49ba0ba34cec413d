/// <summary>
/// Holds fields of mixed kinds: a string array, two nested plain classes, a private float and a
/// DateTime.
/// </summary>
public class ComponentWithComplexProperties : UnityEngine.MonoBehaviour
{
	public int age;

	public string[] phoneNumbers;

	public Country country;

	public AdditionalData vectors;

	private float m_PrivateValue;

	public double time;

	public System.DateTime stamp = default(System.DateTime);
}

/*
 * Checks that a ComponentWithPropertiesProxy survives a JSON round trip. It copies a source
 * component into the proxy, serializes it, reads it back, pastes it into the destination, and
 * copies the result into a fresh proxy. The test passes when both JSON strings match.
 */
using UnityEngine;

public class TestCloneComponentWithPropertiesProxy : MonoBehaviour {

	public GameObject sourceObject;
	public GameObject destinationObject;
	public string componentName;
	public int componentIndex;

	// Use this for initialization
	void Start () {
		Component sourceComponent = GetComponent (sourceObject, componentName, componentIndex);

		ComponentProxy proxy = new ComponentWithPropertiesProxy ();
		proxy.CopyComponentValuesIntoProxy (sourceComponent);

		string json = LitJson.JsonMapper.ToJson(proxy);

		ComponentProxy roundTripProxy = LitJson.JsonMapper.ToObject<ComponentWithPropertiesProxy>(json);

		Component destinationComponent = GetComponent (destinationObject, componentName, componentIndex);
		Component response = roundTripProxy.PasteProxyValuesIntoComponent (destinationComponent);

		ComponentProxy proxyResult = new ComponentWithPropertiesProxy ();
		proxyResult.CopyComponentValuesIntoProxy (response);

		string resultJson = LitJson.JsonMapper.ToJson(proxyResult);
		IntegrationTestEx.PassIfEqual (json, resultJson);
	}

	/// <summary>
	/// The type is resolved from its name with Type.GetType, and null is returned when the object
	/// has no component at that index.
	/// </summary>
	Component GetComponent(GameObject targetObject, string name, int componentIndex = 0) {
		var components = targetObject.GetComponents (System.Type.GetType(name));
		if (components.Length > componentIndex) {
			return components [componentIndex];
		}
		return null;
	}
}

/*
 * Runs the same JSON round-trip check as the properties test, but uses the proxy class named after
 * the component. The proxy is wrapped in a holder whose field is typed as the base ComponentProxy.
 */
using UnityEngine;

public class TestCloneGenericComponent : MonoBehaviour {

	public GameObject sourceObject;
	public GameObject destinationObject;
	public string componentName;
	public int componentIndex;

	public class ComponentProxyHolder {
		public ComponentProxy proxy;
	}

	// Use this for initialization
	void Start () {
		var pHolder = new ComponentProxyHolder ();
		pHolder.proxy = getProxy ();

		Component sourceComponent = GetComponent (sourceObject, componentName, componentIndex);

		pHolder.proxy.CopyComponentValuesIntoProxy (sourceComponent);

		// TypeHinting on both the writer and the reader lets the holder's base-typed field come
		// back as the concrete proxy class.
		string json = LitJson.JsonMapper.ToJson(pHolder, new LitJson.JsonWriter() {TypeHinting = true });

		var prHolder = LitJson.JsonMapper.ToObject<ComponentProxyHolder>(new LitJson.JsonReader(json){TypeHinting = true});

		Component destinationComponent = GetComponent (destinationObject, componentName, componentIndex);
		Component response = prHolder.proxy.PasteProxyValuesIntoComponent (destinationComponent);

		var prResult = new ComponentProxyHolder ();
		prResult.proxy = getProxy ();

		// The pasted component is read into a fresh proxy of the same type, so both JSON strings
		// are written the same way.
		prResult.proxy.CopyComponentValuesIntoProxy (response);

		string resultJson = LitJson.JsonMapper.ToJson(prResult, new LitJson.JsonWriter() {TypeHinting = true });
		IntegrationTestEx.PassIfEqual (json, resultJson);
	}

	Component GetComponent(GameObject targetObject, string name, int componentIndex = 0) {
		var components = targetObject.GetComponents (System.Type.GetType(name));
		if (components.Length > componentIndex) {
			return components [componentIndex];
		}
		return null;
	}

	ComponentProxy getProxy(){
		// The proxy type name is componentName plus "Proxy"; if no such type resolves,
		// CreateInstance is passed null and throws.
		System.Type proxyType = System.Type.GetType(componentName + "Proxy");
		return (ComponentProxy)System.Activator.CreateInstance (proxyType);
	}
}

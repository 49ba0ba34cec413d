/*
 * Integration test that builds a proxy from testObject, parses desiredResult as JSON with type
 * hints, and passes when both proxies are equal.
 */
using LitJson;
using UnityEngine;

public class SerializeGameObject : MonoBehaviour
{
	public GameObject testObject;

	[TextArea(3, 15)]
	public string desiredResult;

	private void Start()
	{
		GameObjectProxy gameObjectProxy = new GameObjectProxy(testObject);
		GameObjectProxy desiredProxy = JsonMapper.ToObject<GameObjectProxy>(desiredResult, JsonOptions.UseTypeHinting);
		IntegrationTestEx.PassIfEqual(desiredProxy, gameObjectProxy);
	}
}

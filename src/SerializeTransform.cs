/*
 * Integration test comparing a proxy built from testObject with one parsed from the desiredResult
 * JSON without type hinting.
 */
using LitJson;
using UnityEngine;

public class SerializeTransform : MonoBehaviour
{
	public Transform testObject;

	[TextArea(3, 15)]
	public string desiredResult;

	private void Start()
	{
		TransformProxy transformProxy = new TransformProxy(testObject);
		TransformProxy desiredProxy = JsonMapper.ToObject<TransformProxy>(desiredResult, JsonOptions.None);
		IntegrationTestEx.PassIfEqual(transformProxy, desiredProxy);
	}
}

/*
 * Round-trips the subject through a LitJson string with type hints, applies the result to the
 * target, and reports whether target now matches subject.
 */
using UnityEngine;
using LitJson;

public class CopyGameObjectUsingJSON : MonoBehaviour {
	public GameObject target, subject;

	void Start () {
		string json = JsonMapper.ToJson(new GameObjectProxy(subject), JsonOptions.UseTypeHinting);
		GameObjectProxy deserialized = JsonMapper.ToObject<GameObjectProxy>(json, JsonOptions.UseTypeHinting);
		target.Set(deserialized);
		IntegrationTestEx.ReportIfPasses(subject, target, target.Matches(subject, true));
	}
}

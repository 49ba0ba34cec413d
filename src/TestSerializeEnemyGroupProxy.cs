/*
 * Integration test comparing a proxy group built from the assigned enemies with one deserialized
 * from the expected JSON text.
 */
using UnityEngine;

public class TestSerializeEnemyGroupProxy : MonoBehaviour {

    public GameObject[] enemies;

    /// <summary>
    /// Multi-line inspector field holding the expected JSON.
    /// </summary>
    [TextArea(3,25)]
    public string desiredResult;

    // Use this for initialization
    void Start () 
    {
        GameObjectProxyGroup proxy = new GameObjectProxyGroup(enemies);
        GameObjectProxyGroup group = LitJson.JsonMapper.ToObject<GameObjectProxyGroup>(desiredResult, LitJson.JsonOptions.UseTypeHinting);
        IntegrationTestEx.PassIfEqual (group,proxy);
    }
    
}

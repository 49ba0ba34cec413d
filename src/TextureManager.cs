/*
 * Holds button texture arrays in one object that survives scene loads and is reachable through the
 * static Instance.
 */
using UnityEngine;

public class TextureManager : MonoBehaviour {

    public static TextureManager Instance;

    public Texture[] m_DeathScriptTextureButtons;
    public Texture[] m_LevelWonTextureButtons;

    void Awake()
    {
        // Any later copy destroys itself, keeping the first one.
        if (Instance)
        {
   	        DestroyImmediate(gameObject);
			return;
        }
   	        DontDestroyOnLoad(gameObject);
	        Instance = this;
    }
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}

using UnityEngine;
using UnityEngine.UI;

public class TextScalingMenuScript : MonoBehaviour {

    /// <summary>
    /// Holds the trailer text reference; Start does nothing with it, so it is only assigned in the
    /// editor.
    /// </summary>
    public Text m_VideoGameTrailerText = null;

	// Use this for initialization
	void Start ()
    {
	    
	}
}

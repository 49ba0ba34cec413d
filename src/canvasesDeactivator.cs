/*
 * At start, fetches the night-vision and crouch objects from the UIManager and hides each one that
 * exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class canvasesDeactivator : MonoBehaviour {
    public GameObject nightCanvas, crouchbutton;
    bool shown;
    // Use this for initialization
    void Start () {
        nightCanvas = Locator.Get<UIManager>().nightVisionGoggles;
        crouchbutton = Locator.Get<UIManager>().crouchButton;
        // The object converts to a bool, true when it exists, and is compared with enabled, which
        // is true while Start runs.
        if (nightCanvas == this.enabled) {
            nightCanvas.SetActive(false);
        }

        if (crouchbutton == this.enabled) {
            crouchbutton.SetActive(false);
        }

    }

	// Update is called once per frame
	void Update () {
		
	}
}

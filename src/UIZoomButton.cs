/*
 * Forwards clicks on the assigned zoom button to the scene's InputControl, which is looked up
 * again on every click.
 */
using UnityEngine;

public class UIZoomButton : MonoBehaviour {

    public UnityEngine.UI.Button ZoomButton;
    private InputControl myInput;

    // Use this for initialization
    void Start() {

        UnityEngine.UI.Button btn = ZoomButton.GetComponent<UnityEngine.UI.Button>();
        btn.onClick.AddListener(OnClick);
    }

    private void OnClick() {
        Debug.Log("Click on zoom button");

        myInput = FindObjectOfType<InputControl>();
        myInput.OnZoomButtonClick();
    }
}

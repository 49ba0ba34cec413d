using UnityEngine;

/// <summary>
/// The player's button input: help, crouch and fire held (the "Help", "Crouch" and "Fire1" buttons),
/// and the zoom button toggling the player's zoom.
/// </summary>
public class InputControl : MonoBehaviour
{
    [HideInInspector]
    public bool helpPress;
    [HideInInspector]
    public bool crouchHold;
    [HideInInspector]
    public bool fireHold;

    private void Update()
    {
        helpPress = Input.GetButton("Help");
        crouchHold = Input.GetButton("Crouch");
        fireHold = Input.GetButton("Fire1");
    }

    public void OnZoomButtonClick()
    {
        FPSPlayer player = GetComponent<FPSPlayer>();
        player.zoomed = !player.zoomed;
    }
}

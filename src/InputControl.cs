using UnityEngine;

/// <summary>
/// The player's button input: help held, and the zoom button toggling the player's zoom.
/// </summary>
public class InputControl : MonoBehaviour
{
    [HideInInspector]
    public bool helpPress;

    public void OnZoomButtonClick()
    {
        FPSPlayer player = GetComponent<FPSPlayer>();
        player.zoomed = !player.zoomed;
    }
}

/*
 * Draws a fixed box in the top-left corner listing the control bindings on every GUI pass.
 */
using UnityEngine;

public class ControlsUI : MonoBehaviour
{
    void OnGUI()
    {
        GUI.Box(new Rect(10f, 10f, 150f, 90f), "Controls \n\n  WSAD: Movement \n Press Fire1: Punch \n Press Fire2: Kick");
    }
}

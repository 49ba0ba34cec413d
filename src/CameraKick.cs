using UnityEngine;

/// <summary>
/// Sits on the main camera and points at the player object the camera follows.
/// </summary>
public class CameraKick : MonoBehaviour
{
    public GameObject playerObj;
}

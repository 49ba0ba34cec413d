using UnityEngine;

/// <summary>
/// Holds the scene's light and mask that the night vision button switches.
/// </summary>
public class nightVisionLocateStuff : MonoBehaviour
{
    public GameObject directionalLight;
    public GameObject Mask;
}

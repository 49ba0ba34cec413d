using UnityEngine;

/// <summary>
/// The radar. Distance is how far out it reaches; the HUD scales it with the screen.
/// </summary>
public class NewRadarScript : MonoBehaviour
{
    public float Distance = 100f;
}

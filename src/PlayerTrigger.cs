using UnityEngine;

/// <summary>
/// A trigger volume that latches passed once the player enters it.
/// </summary>
public class PlayerTrigger : MonoBehaviour
{
    [HideInInspector]
    public bool passed;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
            passed = true;
    }
}

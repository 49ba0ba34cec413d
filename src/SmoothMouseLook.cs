using UnityEngine;

/// <summary>
/// A player control behaviour that AIPlayer switches off while the bot plays.
/// </summary>
public class SmoothMouseLook : MonoBehaviour
{
}

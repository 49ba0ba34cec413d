using UnityEngine;

/// <summary>
/// A weapon the player can hold. The empty-handed one has a clip of 0 or 1 bullets.
/// </summary>
public class WeaponBehavior : MonoBehaviour
{
    public int bulletsPerClip;
}

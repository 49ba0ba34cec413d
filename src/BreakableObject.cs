using UnityEngine;

/// <summary>
/// Marks an object that enemy fire can break; src only refers to the type (BaseEnemyWeapon).
/// </summary>
public class BreakableObject : MonoBehaviour
{
}

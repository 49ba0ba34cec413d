using UnityEngine;

/// <summary>
/// Marks a mine; src only refers to the type (BaseEnemyWeapon).
/// </summary>
public class MineExplosion : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// An NPC that shoots arrows (ArrowProjectile.Fire places the arrow by this transform); src uses
/// nothing else of it.
/// </summary>
public class NPCAttack : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// The tuning of the older NPC brain, kept per enemy: speeds, ranges, patrol and shooting settings.
/// AIProxy saves and restores these fields; CharacterDamage widens attackRange on every hit.
/// </summary>
public class AI : MonoBehaviour
{
	public float randomSpawnChance = 1.0f;
	public float runSpeed = 6.0f;
	public float walkSpeed = 1.0f;
	public float walkAnimSpeed = 1.0f;
	public float runAnimSpeed = 1.0f;
	public float pushPower = 5.0f;
	public float rotationSpeed = 5.0f;
	public bool targetPlayer = true;
	public float shootRange = 15.0f;
	public float attackRange = 30.0f;
	public float listenRange = 30.0f;
	public float shotDuration;
	public float shootAnimSpeed = 1.0f;
	public float attackRangeAmt = 30.0f;
	public float sneakRangeMod = 0.4f;
	public float dontComeCloserRange = 5.0f;
	public float delayShootTime = 0.35f;
	public float eyeHeight = 2.0f;
	public bool doPatrol = true;
	public bool patrolOnce;
	public bool walkOnPatrol = true;
	public bool Mine;
}

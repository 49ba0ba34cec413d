/*
 * Moves the tuning settings of an AI component into this proxy and back, field by field, and also
 * carries the object's primary material as an asset reference. CopyComponentValuesIntoProxy reads
 * the component and captures the material. PasteProxyValuesIntoComponent writes the values back
 * and reapplies the material. Equals compares every copied value plus the material reference, and
 * GetAllAssetReferences exposes that single reference.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class AIProxy : ComponentProxy
{
	public float randomSpawnChance= 1.0f;
	public float runSpeed= 6.0f;
	public float walkSpeed= 1.0f;
	public float walkAnimSpeed = 1.0f;
	public float runAnimSpeed= 1.0f;
	public float pushPower= 5.0f;
	public float rotationSpeed =  5.0f;
	public bool targetPlayer = true;
	public float shootRange= 15.0f;
	public float attackRange= 30.0f;
	public float listenRange= 30.0f;
	/// <summary>
	/// Has no initializer, so a fresh proxy starts at 0 until a copy fills it.
	/// </summary>
	public float shotDuration;
	public float shootAnimSpeed = 1.0f;
	public float attackRangeAmt = 30.0f;
	public float sneakRangeMod = 0.4f;
	public float dontComeCloserRange= 5.0f;
	public float delayShootTime = 0.35f;
	public float eyeHeight = 2.0f;
	public bool doPatrol= true;
	public bool patrolOnce;
	public bool walkOnPatrol= true;
	public bool Mine;
	/// <summary>
	/// Not a field of AI; it is filled from the object's primary material during a copy and is the
	/// only asset this proxy reports.
	/// </summary>
	public AssetReference skinMaterial;

	/// <summary>
	/// The cast requires c to be an AI; any other component type throws InvalidCastException. The
	/// same component is returned, not a copy.
	/// </summary>
	public override Component CopyComponentValuesIntoProxy(Component c)
	{
		AI e = (AI)c;
		randomSpawnChance = e.randomSpawnChance;
		runSpeed = e.runSpeed;
		walkSpeed = e.walkSpeed;
		walkAnimSpeed = e.walkAnimSpeed;
		runAnimSpeed = e.runAnimSpeed;
		pushPower = e.pushPower;
		rotationSpeed = e.rotationSpeed;
		targetPlayer = e.targetPlayer;
		shootRange = e.shootRange;
		attackRange = e.attackRange;
		listenRange = e.listenRange;
		shotDuration = e.shotDuration;
		shootAnimSpeed = e.shootAnimSpeed;
		attackRangeAmt = e.attackRangeAmt;
		sneakRangeMod = e.sneakRangeMod;
		dontComeCloserRange = e.dontComeCloserRange;
		delayShootTime = e.delayShootTime;
		eyeHeight = e.eyeHeight;
		doPatrol = e.doPatrol;
		patrolOnce = e.patrolOnce;
		walkOnPatrol = e.walkOnPatrol;
		Mine = e.Mine;

		// Captures whatever material the GameObject currently reports as primary, alongside the
		// scalar fields above.
		__extractPrimaryMaterial(c);

		return e;
	}

	/// <summary>
	/// Writes every stored value back onto the AI, so a proxy that never received a copy pastes its
	/// field defaults.
	/// </summary>
	public override Component PasteProxyValuesIntoComponent(Component c)
	{
		AI e = (AI)c;
		e.randomSpawnChance = randomSpawnChance;
		e.runSpeed = runSpeed;
		e.walkSpeed = walkSpeed;
		e.walkAnimSpeed = walkAnimSpeed;
		e.runAnimSpeed = runAnimSpeed;
		e.pushPower = pushPower;
		e.rotationSpeed = rotationSpeed;
		e.targetPlayer = targetPlayer;
		e.shootRange = shootRange;
		e.attackRange = attackRange;
		e.listenRange = listenRange;
		e.shotDuration = shotDuration;
		e.shootAnimSpeed = shootAnimSpeed;
		e.attackRangeAmt = attackRangeAmt;
		e.sneakRangeMod = sneakRangeMod;
		e.dontComeCloserRange = dontComeCloserRange;
		e.delayShootTime = delayShootTime;
		e.eyeHeight = eyeHeight;
		e.doPatrol = doPatrol;
		e.patrolOnce = patrolOnce;
		e.walkOnPatrol = walkOnPatrol;
		e.Mine = Mine;

		// Only changes the material when the proxy holds a reference; otherwise the object keeps
		// its current material.
		__applyPrimaryMaterial(c);

		return e;
	}

	/// <summary>
	/// float.Equals treats two NaN values as equal, unlike the == operator, so a NaN setting still
	/// compares equal to itself.
	/// </summary>
	public bool Equals(AIProxy other)
	{
		if (other == null)
			return false;
		return
			randomSpawnChance.Equals(other.randomSpawnChance) &&
			runSpeed.Equals(other.runSpeed) &&
			walkSpeed.Equals(other.walkSpeed) &&
			walkAnimSpeed.Equals(other.walkAnimSpeed) &&
			runAnimSpeed.Equals(other.runAnimSpeed) &&
			pushPower.Equals(other.pushPower) &&
			rotationSpeed.Equals(other.rotationSpeed) &&
			targetPlayer.Equals(other.targetPlayer) &&
			shootRange.Equals(other.shootRange) &&
			attackRange.Equals(other.attackRange) &&
			listenRange.Equals(other.listenRange) &&
			shotDuration.Equals(other.shotDuration) &&
			shootAnimSpeed.Equals(other.shootAnimSpeed) &&
			attackRangeAmt.Equals(other.attackRangeAmt) &&
			sneakRangeMod.Equals(other.sneakRangeMod) &&
			dontComeCloserRange.Equals(other.dontComeCloserRange) &&
			delayShootTime.Equals(other.delayShootTime) &&
			eyeHeight.Equals(other.eyeHeight) &&
			doPatrol.Equals(other.doPatrol) &&
			patrolOnce.Equals(other.patrolOnce) &&
			walkOnPatrol.Equals(other.walkOnPatrol) &&
			Mine.Equals(other.Mine) &&
			skinMaterial.Equals(other.skinMaterial);
	}

	/// <summary>
	/// A non-AIProxy argument reaches the typed overload as null and returns false.
	/// </summary>
	public override bool Equals(object obj)
	{
		return Equals(obj as AIProxy);
	}

	private void __extractPrimaryMaterial(Component c)
	{
		// Wraps whatever FindPrimaryMaterial returns, replacing any earlier reference.
		skinMaterial = new AssetReference(c.gameObject.FindPrimaryMaterial());
	}

	private void __applyPrimaryMaterial(Component c)
	{
		// A null asset reference leaves the existing material untouched rather than clearing it.
		if (!skinMaterial.IsNullAssetReference())
			c.gameObject.SetPrimaryMaterial(skinMaterial.As<Material>());
	}

	/// <summary>
	/// Returns a one-element array holding only the material reference.
	/// </summary>
	public override AssetReference[] GetAllAssetReferences()
	{
		return new[] { skinMaterial };
	}
}

/*
 * Drives a player character from raw input. Each physics step smooths the movement axes and feeds
 * velocity and speed parameters to the animator before the base update runs. Handlers registered
 * per animator state in Start do several jobs: they run orientation and attack input, clear
 * animator flags when states end, and enable one attack limb for each punch or kick.
 */
using UnityEngine;
using System;

public class PlayerCharacterController : BaseCharacterController {

	public float speedMultiplier = 5.0f;
	public float decelerationSpeed = 5.0f;
	public float turnRate = 720.0f;
	public float timeTillRestless = 5.0f;
	public float fieldOfView = 90.0f;
	public float sightRange = 5.0f;

	private Vector3 displayedVelocity;
	private Vector3 desiredVelocity;

	private float speed;
	private float rawSpeed;
	private int staticCount;

	/// <summary>
	/// Indexed by each limb's Type cast to int, so types must map to 0–3; a later limb of the same
	/// type replaces an earlier one.
	/// </summary>
	private AttackLimb[] holdLimb = new AttackLimb[4];
	private AttackLimb currentAttackLimb;

	protected override void Start ()
	{
		base.Start();

		foreach (var limb in GetComponentsInChildren<AttackLimb>())
		{
			holdLimb[(int)limb.Type] = limb;
			// Limbs start disabled; an attack enables one, and leaving the punch or kick state
			// disables it again.
			limb.Enable(false);
		}

		EnterState[idleStateHash] = (oldState) =>
		{
			timeSpentInIdle = 0.0f;
		};

		UpdateState[idleStateHash] = (deltaTime) =>
		{
			timeSpentInIdle += deltaTime;

			// Once accumulated idle time reaches timeTillRestless (5 s by default), IsRestless is
			// set; the restless state's leave handler clears it.
			if (timeSpentInIdle >= timeTillRestless)
			{
				animController.SetBool("IsRestless", true);				
			}

			UpdateOreintation();
			UpdateAttackControls();
		};

		LeaveState[idleStateHash] = (newState) =>
		{
			animController.SetBool("Stop", false);
		};

		UpdateState[restlessStateHash] = (deltaTime) =>
		{
			UpdateOreintation();
			UpdateAttackControls();
		};

		LeaveState[restlessStateHash] = (newState) =>
		{
			animController.SetBool("IsRestless", false);
		};

		UpdateState[locoStateHash] = (deltaTime) =>
		{
			UpdateOreintation();
			UpdateAttackControls();

			// staticCount counts consecutive updates without movement input; on the tenth it sets
			// Stop and restarts, and any input resets it.
			if (rawSpeed < 0.01f)
			{
				staticCount++;
				if (staticCount == 0)
				{
					animController.SetFloat("StopSpeed", speed);
				}
				else if (staticCount == 10)
				{
					animController.SetBool("Stop", true);
					staticCount = 0;
				}
				else
				{
					animController.SetFloat("StopSpeed", animController.GetFloat("StopSpeed"));
				}
			}
			else
			{
				staticCount = 0;
			}

			// StopSpeed takes the current smoothed speed whenever input is released and no
			// direction change is pending.
			if (!animController.GetBool("ChangeDir") && rawSpeed < 0.01f)
			{
				animController.SetFloat("StopSpeed", speed);
			}
		};

		UpdateState[stopStateHash] = (deltaTime) =>
		{
			UpdateOreintation();
		};

		LeaveState[stopStateHash] = (newState) =>
		{
			animController.SetBool("Stop", false);
		};

		LeaveState[punchStateHash] = (newState) =>
		{
			animController.SetBool("Punch", false);
			currentAttackLimb.Enable(false);
			currentAttackLimb = null;
		};

		LeaveState[kickStateHash] = (newState) =>
		{
			animController.SetBool("Kick", false);
			currentAttackLimb.Enable(false);
			currentAttackLimb = null;
		};

		// Clearing ChangeDir on entry lets UpdateOrientationCasual start another turn and resume
		// rotating the transform.
		EnterState[changeDirIdleStateHash] = (oldState) =>
		{
			animController.SetBool("ChangeDir", false);
		};

		EnterState[changeDirRunStateHash] = (oldState) =>
		{
			animController.SetBool("ChangeDir", false);
		};
	}
	
	void Update ()
	{
	}

	protected override void FixedUpdate()
	{
		desiredVelocity = new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical"));
		// Inside FixedUpdate, Time.deltaTime is the fixed step, so with decelerationSpeed 5 and a
		// 0.02 s step, displayedVelocity closes 10% of the gap to the input each step.
		displayedVelocity = Vector3.Lerp(displayedVelocity, desiredVelocity, Time.deltaTime * decelerationSpeed);

		speed = displayedVelocity.magnitude;
		// rawSpeed is the unsmoothed input magnitude, up to about 1.41 on a diagonal.
		rawSpeed = desiredVelocity.magnitude;
		animController.SetFloat("VelocityX", displayedVelocity.x);
		animController.SetFloat("VelocityZ", displayedVelocity.z);
		animController.SetFloat("Speed", speed);
		animController.SetFloat("RawSpeed", rawSpeed);

		Debug.DrawRay(transform.position + Vector3.up, transform.forward, Color.green);
		Debug.DrawRay(transform.position + Vector3.up, desiredOrientation, Color.blue);

		base.FixedUpdate ();
	}

	private void UpdateAttackControls()
	{
		if (currentAttackLimb == null)
		{
			if (Input.GetButtonDown("Fire1"))
			{
				eAttackLimb limb = eAttackLimb.Hand_L;

				// Integer Random.Range excludes its upper bound, so choice is 0–3; only choice 1
				// punches with the left hand.
				int choice = UnityEngine.Random.Range(0, 4);
				animController.SetBool("Punch", true);
				animController.SetFloat("PunchType", choice);
				limb = choice == 1 ? eAttackLimb.Hand_L : eAttackLimb.Hand_R;

				currentAttackLimb = holdLimb[(int)limb];
				currentAttackLimb.Enable(true);
			}
			else if (Input.GetButtonDown("Fire2"))
			{
				eAttackLimb limb = eAttackLimb.Hand_L;

				int choice = UnityEngine.Random.Range(0, 4);
				animController.SetBool("Kick", true);
				animController.SetFloat("KickType", choice);
				limb = choice == 0 ? eAttackLimb.Foot_L : eAttackLimb.Foot_R;

				currentAttackLimb = holdLimb[(int)limb];
				currentAttackLimb.Enable(true);
			}
		}
	}

	protected override void UpdateOrientationCasual ()
	{
		bool isChangingDirection = animController.GetBool("ChangeDir");

		if(rawSpeed > 0.05)
		{
			desiredOrientation = desiredVelocity.normalized;
			// theta is the input's signed angle from +z, and rotating the flattened camera forward
			// by it makes input camera-relative: input (1,0,0) gives theta π/2 and, with the
			// camera facing +z, direction (1,0,0).
			float theta = Mathf.Acos(desiredOrientation.z) * Mathf.Sign(desiredOrientation.x);
			float sinTheta = Mathf.Sin(theta);
			float cosTheta = Mathf.Cos(theta);
			Vector3 cFwd = Camera.main.transform.forward;
			cFwd.y = 0;
			cFwd.Normalize();
			desiredOrientation = new Vector3(cosTheta * cFwd.x + sinTheta * cFwd.z, 0, cosTheta * cFwd.z - sinTheta * cFwd.x);
			desiredOrientation.Normalize();

			// A dot below -0.75 means a turn of more than about 139 degrees; the sign of the 2D
			// cross product sets ChangeDirX to 1 or -1.
			if (!isChangingDirection && Vector3.Dot(transform.forward, desiredOrientation) < -.75f)
			{
				float changeDir = transform.forward.x * desiredOrientation.z - transform.forward.z * desiredOrientation.x;
				animController.SetBool("ChangeDir", true);
				animController.SetFloat("ChangeDirX", changeDir < 0 ? 1 : -1);
			}
		}
		
		if(!isChangingDirection)
		{
			// With turnRate 720 the blend factor is about 12.57 times the step, about 0.25 for
			// 0.02 s; rotation pauses while ChangeDir is set.
			transform.forward = Vector3.Lerp(transform.forward, desiredOrientation, Time.deltaTime * Mathf.Deg2Rad * turnRate);
		}
	}
}

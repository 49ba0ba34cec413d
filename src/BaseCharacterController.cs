using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character driven by its Animator's states. Subclasses fill the enter, update and leave tables
/// keyed by state hash; each fixed step finds the animator's current state, runs the leave entry of
/// the old state and the enter entry of the new one when it changed, then the update entry.
/// </summary>
public abstract class BaseCharacterController : MonoBehaviour
{
	protected Dictionary<int, Action<int>> EnterState = new Dictionary<int, Action<int>>();
	protected Dictionary<int, Action<float>> UpdateState = new Dictionary<int, Action<float>>();
	protected Dictionary<int, Action<int>> LeaveState = new Dictionary<int, Action<int>>();

	protected int idleStateHash = StateHash("Idle");
	protected int restlessStateHash = StateHash("Restless");
	protected int locoStateHash = StateHash("Locomotion");
	protected int stopStateHash = StateHash("Stop");
	protected int punchStateHash = StateHash("Punch");
	protected int kickStateHash = StateHash("Kick");
	protected int changeDirIdleStateHash = StateHash("ChangeDirIdle");
	protected int changeDirRunStateHash = StateHash("ChangeDirRun");

	protected Animator animController;
	protected Vector3 desiredOrientation;
	protected float timeSpentInIdle;

	static readonly string[] stateNames = { "Idle", "Restless", "Locomotion", "Stop", "Punch", "Kick", "ChangeDirIdle", "ChangeDirRun" };

	int currentStateHash;

	static int StateHash(string stateName)
	{
		return stateName.GetHashCode();
	}

	protected virtual void Start()
	{
		animController = GetComponent<Animator>();
		desiredOrientation = transform.forward;
	}

	protected virtual void FixedUpdate()
	{
		int stateHash = CurrentStateHash();

		if (stateHash != currentStateHash)
		{
			Action<int> leave;
			if (LeaveState.TryGetValue(currentStateHash, out leave))
			{
				leave(stateHash);
			}

			Action<int> enter;
			if (EnterState.TryGetValue(stateHash, out enter))
			{
				enter(currentStateHash);
			}

			currentStateHash = stateHash;
		}

		Action<float> update;
		if (UpdateState.TryGetValue(stateHash, out update))
		{
			update(Time.deltaTime);
		}
	}

	/// <summary>
	/// The hash of the known state the animator is in, or 0 for any other state.
	/// </summary>
	int CurrentStateHash()
	{
		AnimatorStateInfo info = animController.GetCurrentAnimatorStateInfo(0);

		foreach (string stateName in stateNames)
		{
			if (info.IsName(stateName))
			{
				return StateHash(stateName);
			}
		}

		return 0;
	}

	protected void UpdateOreintation()
	{
		UpdateOrientationCasual();
	}

	protected abstract void UpdateOrientationCasual();
}

/*
 * Drives an enemy that walks toward its target and explodes on reaching it. The target is the
 * Player-tagged object when none is assigned. Update runs UpdateSpiderbotController either every
 * frame or, with minimalCalls, about every half second. That method runs CheckState, then steers
 * the NavMeshAgent while chasePlayer is set. CheckState picks a state from the squared distance,
 * fires the matching animator trigger and, on first reaching attack range, starts Explode.
 */
using UnityEngine;
using System.Collections;

public class SpiderbotController : MonoBehaviour {
#region Member Fields
	// Component references
	private UnityEngine.AI.NavMeshAgent navMeshAgent;
	private Animator animator;
	private ExplosiveObject explosiveObject;
	private Stats stats;
	private float time;
	private float timeIncrement = 0.5f;

	// Serialized references
	[SerializeField] Transform target;

	// Enums
	enum SpiderState { Idle, Walk, Attack, Dead }
	[SerializeField] SpiderState spiderState;

	// States
	private bool chasePlayer;
	/// <summary>
	/// Cleared when Explode is started, so it starts at most once; nothing here sets it back.
	/// </summary>
	private bool canMakeNextMove = true;
	[SerializeField] private float distanceToTarget;
	[SerializeField] private float listenRange = 4f;
	[SerializeField] private float attackRange = 2f;
	private Coroutine coroutine;

	// Members
	[SerializeField] public bool minimalCalls = true;
#endregion

	// Use this for initialization
	void Start () {
		// Init references
		navMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		animator = GetComponent<Animator>();
		explosiveObject = GetComponent<ExplosiveObject>();
		stats = GetComponent<Stats>();
		if (null == target) {
			target = GameObject.FindWithTag("Player").transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (minimalCalls) {
			time += Time.deltaTime;
			if (time >= timeIncrement) {
				// Resetting to zero drops any overshoot: after 0.55s accumulated, the next update
				// still waits a full 0.5s.
				time = 0;
				UpdateSpiderbotController();
			}
		} else {
			UpdateSpiderbotController();
		}
	}

	// Logic below
	private void UpdateSpiderbotController() {
		CheckState();
		if (chasePlayer) {
			navMeshAgent.SetDestination(target.position);
		}
		if (stats.Health <= 0) {
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}

	private void CheckState() {
		// Squared distance avoids a square root, and the ranges below are squared to match. With
		// listenRange 4 and attackRange 2 the bounds are 16 and 4, so a target 3 units away gives
		// 9 and Walk.
		distanceToTarget = (new Vector3(target.position.x - transform.position.x, target.position.y - transform.position.y, target.position.z - transform.position.z)).sqrMagnitude;
		if (distanceToTarget > listenRange * listenRange) {
			spiderState = SpiderState.Idle;
		} else if (distanceToTarget < listenRange * listenRange && distanceToTarget > attackRange * attackRange) {
			spiderState = SpiderState.Walk;
		} else if (distanceToTarget <= attackRange * attackRange) {
			spiderState = SpiderState.Attack;
		}

		switch (spiderState) {
			case SpiderState.Idle:
				// The trigger and chasePlayer change only when the base layer isn't already in the
				// matching state, so repeated checks don't re-fire the trigger.
				if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Idle")) {
					animator.SetTrigger("Idle");
					chasePlayer = false;
				}
				break;
			case SpiderState.Walk:
				if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Walk")) {
					animator.SetTrigger("Walk");
					chasePlayer = true;
				}
				break;
			case SpiderState.Attack:
				if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Jump")) {
					animator.SetTrigger("Jump");
					chasePlayer = false;
					if (canMakeNextMove) {
						canMakeNextMove = false;
						coroutine = StartCoroutine("Explode");
					}
				}
				break;
			case SpiderState.Dead:
				break;
		}
	}
#region Coroutines
	IEnumerator Explode() {
		yield return new WaitForSeconds(0.5f);
		PointSystemManager pointSystemManager = Locator.Get<PointSystemManager>();
		// Once the level end is flagged, the spider neither explodes nor hides.
		if (!pointSystemManager.levelEndTriggered) {
			explosiveObject.Explode();
			yield return new WaitForSeconds(0.5f);
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}
#endregion

#region Gizmos
	private void OnDrawGizmosSelected() {
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, listenRange);
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, attackRange);
	}
#endregion
}

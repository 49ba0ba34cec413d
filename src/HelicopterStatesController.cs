/*
 * Drives the helicopter through the Flying, Chasing, Attacking and Searching states and switches
 * the matching behaviour components on and off. Each frame CheckHelicopterState picks a state from
 * the squared distance to the player. It skips this while Searching or during a secondary attack,
 * where the state stays as set. ControlHelicopterState then runs each state's entry actions once,
 * using per-state flags that are re-armed when another state is entered. In Attacking, the
 * AttackingManager coroutine alternates between the primary and secondary attack on a timer, and
 * the public From... methods set the state directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelicopterStatesController : MonoBehaviour {

    /* state machine variables*/
    private enum States { Flying, Chasing, Attacking, Searching };
    /// <summary>
    /// CheckHelicopterState overwrites this every frame, except while Searching or during a
    /// secondary attack.
    /// </summary>
    [SerializeField] private States currentState;
    /// <summary>
    /// Players inside this radius but outside attackDistance are chased. It is compared squared, so
    /// the default 60 becomes 3600.
    /// </summary>
    [SerializeField] private float chaseDistance;
    /// <summary>
    /// Inner radius for attacking. It must be smaller than chaseDistance, or the Chasing branch can
    /// never match.
    /// </summary>
    [SerializeField] private float attackDistance;
    /// <summary>
    /// Length of the blind period that FromSearchToFly starts.
    /// </summary>
    [SerializeField] private float secondsToStopLooking;
    [SerializeField] private float secondsToChangeAttackType;

    [SerializeField] private HelicopterMovement helicopterMovement;
    [SerializeField] private HelicopterChase helicopterChase;
    [SerializeField] private HelicopterAttack helicopterAttack;
    [SerializeField] private HelicopterSecondaryAttack helicopterSecondaryAttack;
    [SerializeField] private HelicopterSearch helicopterSearch;
    [SerializeField] private HelicopterAnimations helicopterAnimations;
    [SerializeField] private HelicopterDamage helicopterDamage;

    /// <summary>
    /// One-shot entry flags, one per state. Entering a state clears its own flag and sets the other
    /// three. checkFly starts false, so the first frame in Flying runs no entry actions.
    /// </summary>
    private bool checkFly, checkChase = true, checkAttack=true,checkSearching=true;
    /// <summary>
    /// While true, the state is held at Attacking during the secondary attack even if the player
    /// leaves range.
    /// </summary>
    private bool checkSecondaryAttack;
    private Transform playerTransform;
    /// <summary>
    /// 0 selects the primary attack and 1 the secondary. AttackingManager toggles it, and
    /// StopSecondaryAttack resets it to 0.
    /// </summary>
    private int typeOfAttackManager;


    /*
	 * Getters
	 */
    public HelicopterMovement HelicopterMovementI
    {
        get
        {
            return helicopterMovement;
        }
    }
    public HelicopterChase HelicopterChaseI
    {
        get
        {
            return helicopterChase;
        }
    }
    public HelicopterAttack HelicopterAttackI
    {
        get
        {
            return helicopterAttack;
        }
    }
    public HelicopterSecondaryAttack HelicopterSecondaryAttackI
    {
        get
        {
            return helicopterSecondaryAttack;
        }
    }
    public HelicopterSearch HelicopterSearchI
    {
        get
        {
            return helicopterSearch;
        }
    }
    public HelicopterAnimations HelicopterAnimationsI
    {
        get
        {
            return helicopterAnimations;
        }
    }

    public HelicopterDamage HelicopterDamageI
    {
        get
        {
            return helicopterDamage;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, chaseDistance);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackDistance);
    }

    void Start ()
    {
        // helicopterChase must be assigned, either serialized or through InitializeObjects, before
        // Start.
        playerTransform = helicopterChase.GetPlayerTransform();
    }

    void Update ()
    {
        // Selection runs before control so that entry actions run on the same frame the state
        // changes.
        CheckHelicopterState();
        ControlHelicopterState();
    }

    /* 
     * check current helicopter state
     */

    private void CheckHelicopterState()
    {
        // Squared values avoid a square root. With the defaults 60 and 40, a squared distance of
        // 2000 (about 44.7 units) gives Chasing, 1600 or less gives Attacking, and over 3600 gives
        // Flying.
        float squareDistanceToPlayer = Vector3.SqrMagnitude(playerTransform.position - transform.position);
        if (currentState != States.Searching && checkSecondaryAttack !=true)
        {
            if (squareDistanceToPlayer <= chaseDistance * chaseDistance && squareDistanceToPlayer > attackDistance * attackDistance)
            {
                currentState = States.Chasing;
            }
            else if (squareDistanceToPlayer <= attackDistance * attackDistance)
            {
                currentState = States.Attacking;
            }
            else
            {
                currentState = States.Flying;
            }
        }
    }

    /*
     * Control 
     * helicopter state
     */
    private void ControlHelicopterState()
    {
        switch (currentState)
        {
            case States.Flying:
                if (checkFly)
                {
                    checkFly = false;
                    checkChase = true;
                    checkAttack = true;
                    checkSearching = true;
                    helicopterChase.StopChasing();
                    helicopterAttack.StopAttackingMode();
                    helicopterSearch.StopSearching();
                    StopSecondaryAttack();
                    // Stopping the timer here prevents a pending switch from flipping the attack
                    // type after leaving Attacking.
                    StopCoroutine("AttackingManager");
                    helicopterMovement.ContinueFlying();

                }
                break;
            case States.Chasing:
                if (checkChase)
                {
                    checkChase = false;
                    checkFly = true;
                    checkAttack = true;
                    checkSearching = true;
                    helicopterMovement.StopFlying();
                    helicopterAttack.StopAttackingMode();
                    helicopterSearch.StopSearching();
                    StopSecondaryAttack();
                    StopCoroutine("AttackingManager");
                    helicopterChase.StartChasing();
                }
                break;
            case States.Attacking:
                if (checkAttack)
                {
                    checkAttack = false;
                    checkFly = true;
                    checkChase = true;
                    checkSearching = true;
                    helicopterMovement.StopFlying();
                    helicopterChase.StopChasing();
                    helicopterSearch.StopSearching();
                    StopCoroutine("AttackingManager");
                    // Restarting the timer makes it count from this entry. When it fires it
                    // re-arms checkAttack, so this block runs again with the toggled type. With 10
                    // s the helicopter uses the primary attack for 10 s, then the secondary for 10
                    // s, while the state stays Attacking.
                    StartCoroutine("AttackingManager");

                    if (typeOfAttackManager == 0)
                    {
                        helicopterSecondaryAttack.StopAttack();
                        checkSecondaryAttack = false;
                        helicopterAttack.StartAttackingMode();

                    }
                    else
                    {
                        helicopterAttack.StopAttackingMode();
                        // This freezes state selection, so the secondary attack runs until the
                        // timer switches back or a From... method changes the state.
                        checkSecondaryAttack = true;
                        helicopterSecondaryAttack.StartAttack();
                    }
                }
                break;
            case States.Searching:
                if (checkSearching)
                {
                    checkSearching = false;
                    checkFly = true;
                    checkChase = true;
                    checkAttack = true;
                    helicopterMovement.StopFlying();
                    helicopterChase.StopChasing();
                    helicopterAttack.StopAttackingMode();
                    StopSecondaryAttack();
                    StopCoroutine("AttackingManager");
                    helicopterSearch.StartSearching();
                }
                break;
        }
    }

    /* 
     * coroutines
     */

    IEnumerator AttackingManager()
    {
        yield return new WaitForSeconds(secondsToChangeAttackType);
        if (typeOfAttackManager == 0)
        {
            typeOfAttackManager = 1;
        }
        else
        {
            typeOfAttackManager = 0;
        }
        // Re-arming checkAttack makes ControlHelicopterState re-enter Attacking next frame with
        // the new type.
        checkAttack = true;
    }

    IEnumerator StopCheckingForPlayer()
    {
        // With both ranges at zero, the distance checks select Flying unless the distance is
        // exactly zero. The saved ranges are restored after secondsToStopLooking.
        float auxiliarChaseDistance = chaseDistance;
        float auxiliarAttackDistance = attackDistance;
        chaseDistance = 0;
        attackDistance = 0;
        yield return new WaitForSeconds(secondsToStopLooking);
        chaseDistance = auxiliarChaseDistance;
        attackDistance = auxiliarAttackDistance;
    }

	/* 
     * public methods
     */
    public float GetChasingDistance()
    {
        return chaseDistance;
    }

    public float GetAttackDistance()
    {
        return attackDistance;
    }

    /// <summary>
    /// Distance checks never choose Searching, so only this setter enters it, and
    /// CheckHelicopterState then leaves it alone.
    /// </summary>
    public void FromAttackToSearch()
    {
        currentState = States.Searching;
    }

    public void FromSearchToChase()
    {
        currentState = States.Chasing;
    }

    public void FromSearchToFly()
    {
        currentState = States.Flying;
        // The blind period keeps the player's distance from pulling the helicopter straight back
        // into Chasing.
        StartCoroutine("StopCheckingForPlayer");
    }
    public void FromChaseToFly()
    {
        currentState = States.Flying;
    }

    /// <summary>
    /// Also called when entering Flying, Chasing or Searching. Resetting the type makes the next
    /// Attacking entry begin with the primary attack.
    /// </summary>
    public void StopSecondaryAttack()
    {
        helicopterSecondaryAttack.StopAttack();
        checkSecondaryAttack = false;
        typeOfAttackManager = 0;
    }


    //gets components
    public void InitializeObjects()
    {
        // Every behaviour comes from this GameObject. SetupHelicopter calls into each one, so this
        // must run first.
        helicopterMovement = GetComponent<HelicopterMovement>();
        helicopterChase = GetComponent<HelicopterChase>();
        helicopterAttack = GetComponent<HelicopterAttack>();
        helicopterSecondaryAttack = GetComponent<HelicopterSecondaryAttack>();
        helicopterAnimations = GetComponent<HelicopterAnimations>();
        helicopterSearch = GetComponent<HelicopterSearch>();
        helicopterDamage = GetComponent<HelicopterDamage>();
    }

    //sets up all variables
    public void SetupHelicopter()
    {
        // Ranges are in world units and times in seconds. Each component's setup follows and uses
        // the references from InitializeObjects.
        chaseDistance = 60f;
        attackDistance = 40f;
        secondsToStopLooking = 12f;
        secondsToChangeAttackType = 10f;
        helicopterMovement.SetupHelicopterMovement();
        helicopterChase.SetUpHelicopterchase();
        helicopterAttack.SetUpHelicopterAttack();
        helicopterSecondaryAttack.SetUpHelicopterSecondaryAttack();
        helicopterSearch.SetUpHelicopterSearch();
        helicopterAnimations.SetUpHelicopterAnimations();
        helicopterDamage.SetUpHelicopterDamage();
    }
}

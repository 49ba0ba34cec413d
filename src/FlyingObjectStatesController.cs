/*
 * Drives an enemy flyer as a small state machine that runs only after SetStartState(true). Each
 * frame StatesCounter uses the distance to the player to pick a state. StatesAction then runs that
 * state's entry actions once and calls FlyingMovementController for flight, chase, attack or
 * search movement. Coroutines started and stopped by name carry the delayed steps: the chase
 * cooldown, the search delay and its end, the attack-type flip and the shooting bursts. Flags
 * shared by these coroutines and the two per-frame methods decide which transitions can happen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyingObjectStatesController : MonoBehaviour
{
    [SerializeField]
    private CubePickupManager cubeManager;
    [Tooltip("The normal amount of cubes is multiplied by this number")]
    [SerializeField]
    private int numberOfCubes;
    [Tooltip("Seconds to wait for starting chasing the player again after the attack state")]
    [SerializeField]
    private float secondsToWaitForChase;
    [Tooltip("Seconds to wait for starting searching the player once it was lost")]
    [SerializeField]
    private float secondsToWaitForSearching;
    [SerializeField]
    [Tooltip("Seconds to wait for stoping the searching mode and start flying normally again")]
    private float secondsToStopSearching;
    [Tooltip("Seconds to wait for changing between attack types")]
    [SerializeField]
    private float secondsToChangeAttack;

    /// <summary>
    /// Each of isFinished, wasLastShootingEight, canShootEight and stopShootingEight guards the
    /// one-time entry block of SEARCHING, CHASING, ATTACKING and STOP_SEARCHING respectively;
    /// entering any other state sets it back to true, so the block runs again on the next return.
    /// </summary>
    private bool isFinished = true;
    private bool isRecentlySearching = true;
    private bool isChasing;
    private bool hasAttacked;
    private bool isSearching;
    private bool isNewAttack;
    private bool canShootEight = true;
    private bool stopShootingEight = true;
    private bool wasLastShootingEight = true;
    /// <summary>
    /// canShoot is cleared when a burst starts; it is set again after a type 0 burst, on a switch
    /// from type 1 back to 0, and when the search delay ends.
    /// </summary>
    public bool canShoot = true;
    public bool isShooting;
    private float listenerRange;
    private float attackRange;
    private float rangeToSearch;
    private Transform player;
    private RaycastHit hit;
    private int attackType;
    [SerializeField]
    [Tooltip("The current state that the helicopter is")]
    private ControllerStates controllerStates;
    private FlyingObjectAttack flyingAttack;
    private FlyingMovementController flyingMovement;
    private FlyingObjectDamaged flyingDamaged;
    private bool canPlay;

    enum ControllerStates
    {
        SEARCHING,
        CHASING,
        ATTACKING,
        STOP_SEARCHING,
        NOTHING
    }

    void Start()
    {
        flyingMovement = GetComponent<FlyingMovementController>();
        player = flyingMovement.GetPlayer();
        flyingAttack = GetComponent<FlyingObjectAttack>();
        listenerRange = flyingAttack.GetListenerRange();
        attackRange = flyingAttack.GetAttackRange();
        rangeToSearch = flyingAttack.GetRangeToSearch();
        flyingDamaged = GetComponent<FlyingObjectDamaged>();
    }

    void Update()
    {
        // canPlay starts false, so nothing runs until SetStartState(true); DestroyVehicle clears
        // it again.
        if (canPlay)
        {
            StatesCounter();
            StatesAction();
        }
    }

    private void StatesCounter()
    {
        float distanceToPlayer = Vector3.Distance(transform.position, player.position);

        Vector3 enemyPos = new Vector3(transform.position.x, 0, transform.position.z);
        Vector3 playerPos = new Vector3(player.position.x, 0, player.position.z);

        // The horizontal distance ignores height, so a flyer directly above the player has it near
        // zero even when distanceToPlayer is large.
        float distanceToPlayerWithoutHeight = Vector3.Distance(enemyPos, playerPos);


        // The state is only re-chosen while attackType is 0, so during type 1 it stays as it is.
        // With listenerRange 30, attackRange 15 and rangeToSearch 5, a player 20 away takes this
        // branch, one 10 away and 8 off horizontally takes the next, one 3 off horizontally takes
        // the third, and one 40 away and 40 off horizontally takes the last.
        if (distanceToPlayer <= listenerRange && distanceToPlayer > attackRange &&
            attackType == 0)
        {
            // isSearching is true from the end of WaitToSearch until StopSearching finishes, and
            // it keeps the STOP_SEARCHING state in place here.
            if (isSearching)
            {
                return;
            }
            // Both flags are set when an attack begins and cleared by WaitToChase after
            // secondsToWaitForChase; until then the state is left unchanged.
            if (isChasing && hasAttacked)
            {
                StartCoroutine("WaitToChase");
                return;
            }
            if (flyingAttack.IsInSight(player.position))
            {
                controllerStates = ControllerStates.CHASING;
            }
            else
            {
                controllerStates = ControllerStates.SEARCHING;
            }
        }
        else if (distanceToPlayer <= attackRange &&
            distanceToPlayerWithoutHeight > rangeToSearch &&
            attackType == 0)
        {

            if (flyingAttack.AimToPlayer(player.position))
            {
                controllerStates = ControllerStates.ATTACKING;
            }
            else
            {
                // If the player cannot be aimed at, the search delay starts once;
                // isRecentlySearching is set again when an attack begins and on each new attack
                // type.
                if (isRecentlySearching)
                {
                    isRecentlySearching = false;
                    StartCoroutine("WaitToSearch");
                }
            }
        }
        else if (distanceToPlayerWithoutHeight <= rangeToSearch && attackType == 0)
        {
            if (isRecentlySearching)
            {
                isRecentlySearching = false;
                controllerStates = ControllerStates.SEARCHING;
            }
        }
        else if (attackType == 0)
        {
            controllerStates = ControllerStates.SEARCHING;
        }
    }

    private void StatesAction()
    {
        switch (controllerStates)
        {
            // Entering SEARCHING stops the attack-type loop and returns the flyer to normal
            // flight.
            case ControllerStates.SEARCHING:
                stopShootingEight = true;
                canShootEight = true;
                wasLastShootingEight = true;
                isShooting = false;
                if (isFinished)
                {
                    StopCoroutine("StopAttacking");
                    isFinished = false;
                    StopCoroutine("WaitToChangeAttack");
                    flyingMovement.StartFlightState();
                }
                break;
            case ControllerStates.CHASING:
                isFinished = true;
                stopShootingEight = true;
                canShootEight = true;
                isShooting = false;
                if (wasLastShootingEight)
                {
                    StopCoroutine("StopAttacking");
                    wasLastShootingEight = false;
                    StopCoroutine("WaitToChangeAttack");
                    flyingMovement.StartChaseState();
                }
                break;
            case ControllerStates.ATTACKING:
                isFinished = true;
                stopShootingEight = true;
                wasLastShootingEight = true;
                // First frame of attacking: cancel any pending search or chase delay, mark the
                // attack for the chase delay, and start the attack-type loop.
                if (canShootEight)
                {
                    StopCoroutine("WaitToSearch");
                    StopCoroutine("StopSearching");
                    StopCoroutine("WaitToChase");
                    SetSearchingWaypointsToOriginalParent();
                    isChasing = true;
                    hasAttacked = true;
                    isRecentlySearching = true;
                    canShootEight = false;
                    // ChangeAttack starts the WaitToChangeAttack loop; attackType is then set to
                    // 0, so every attack opens with type 0.
                    ChangeAttack();
                    attackType = 0;
                    flyingMovement.StartAttackState(attackType);
                }
                // In type 1, StartShooting does not restore canShoot, so only one burst runs until
                // the loop switches back to type 0.
                if (canShoot)
                {
                    canShoot = false;
                    StartCoroutine("StartShooting");
                }
                // WaitToChangeAttack raises isNewAttack on every flip, and the attack movement is
                // started again for the new type.
                if (isNewAttack)
                {
                    isNewAttack = false;
                    isRecentlySearching = true;
                    flyingMovement.StartAttackState(attackType);
                }
                break;
            case ControllerStates.STOP_SEARCHING:
                isFinished = true;
                canShootEight = true;
                wasLastShootingEight = true;
                isShooting = false;
                // WaitToSearch sets this state; resetting attackType to 0 lets StatesCounter
                // choose states again.
                if (stopShootingEight)
                {
                    StopCoroutine("StopAttacking");
                    stopShootingEight = false;
                    StopCoroutine("WaitToChangeAttack");
                    attackType = 0;
                    flyingMovement.StartSearchState();
                }
                break;
            default:
                break;
        }
    }

    IEnumerator WaitToChase()
    {
        yield return new WaitForSeconds(secondsToWaitForChase);
        isChasing = false;
        hasAttacked = false;
    }

    /// <summary>
    /// The flyer is parented to the searching waypoints at once; after secondsToWaitForSearching,
    /// shooting stops, STOP_SEARCHING is set, and StopSearching ends the search after
    /// secondsToStopSearching more.
    /// </summary>
    IEnumerator WaitToSearch()
    {
        flyingMovement.SetParentToSearchingWaypoints();

        yield return new WaitForSeconds(secondsToWaitForSearching);
        isSearching = true;
        controllerStates = ControllerStates.STOP_SEARCHING;
        isShooting = false;
        canShoot = true;
        StopCoroutine("StartShooting");
        StartCoroutine("StopSearching");
    }

    IEnumerator StopSearching()
    {
        yield return new WaitForSeconds(secondsToStopSearching);
        isSearching = false;
        SetSearchingWaypointsToOriginalParent();

    }

    private void SetSearchingWaypointsToOriginalParent()
    {
        flyingMovement.SetSearchingWaypointsToOriginalParent();
    }

    /// <summary>
    /// Runs until an entry block stops it by name, flipping attackType from 0 to 1 and back every
    /// secondsToChangeAttack; with 4 s the flyer uses type 0, then type 1 after 4 s, then type 0
    /// again after 8 s.
    /// </summary>
    IEnumerator WaitToChangeAttack()
    {
        while (true)
        {
            yield return new WaitForSeconds(secondsToChangeAttack);
            isNewAttack = true;
            if (attackType == 0)
            {
                attackType = 1;
            }
            else if (attackType == 1)
            {
                canShoot = true;
                attackType = 0;
            }
        }
    }


    /// <summary>
    /// Type 0 fires GetNumberOfBulletsPerFire aimed shots spaced by GetBulletRate, then waits
    /// GetFireRate before allowing the next burst; type 1 fires the eight pattern and then tells
    /// the movement controller it may shoot again.
    /// </summary>
    IEnumerator StartShooting()
    {
        if (attackType == 0)
        {
            for (int i = 0; i < flyingAttack.GetNumberOfBulletsPerFire(); i++)
            {
                flyingAttack.Shoot(player.position);
                yield return new WaitForSeconds(flyingAttack.GetBulletRate());
            }
            yield return new WaitForSeconds(flyingAttack.GetFireRate());
            canShoot = true;
        }
        else if (attackType == 1)
        {
            for (int i = 0; i < flyingAttack.GetNumberOfBulletsPerFireEight(); i++)
            {
                flyingAttack.Shoot2();
                yield return new WaitForSeconds(flyingAttack.GetBulletRateForEight());
            }
            yield return new WaitForSeconds(flyingAttack.GetFireRateForEight());
            flyingMovement.SetCanShoot(true);
        }
    }

    private void ChangeAttack()
    {
        attackType = Random.Range(0, 2);
        StartCoroutine("WaitToChangeAttack");
    }

    /// <summary>
    /// Stops this controller and the movement, spawns numberOfCubes blocks at the current position
    /// with the vehicle's material (none if it is 0), then destroys the object.
    /// </summary>
    private void DestroyVehicle()
    {
        canPlay = false;
        flyingMovement.StopEverything();
        Material vehicleMaterial = flyingDamaged.GetVehicleMaterial();
        for (int i = 0; i < numberOfCubes; i++)
        {
            cubeManager.SpawnBlocks(transform.position, vehicleMaterial);
        }
        Destroy(gameObject);
    }

    public void SetStartState(bool state)
    {
        canPlay = state;
    }
}

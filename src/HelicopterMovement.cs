/*
 * Flies a helicopter around a looping set of waypoints with a NavMeshAgent and changes its
 * altitude through the agent's baseOffset in coroutines that move 0.2 per frame. Start records the
 * spawn position, caches the sibling animation, search and attack components, copies the speed
 * settings into the agent and begins the takeoff. When the climb reaches takeOffDistanceLimit,
 * flying is switched on, the search and attack components are told, and the agent heads to the
 * current waypoint; Update then moves on to the next waypoint each time the agent arrives.
 * StopFlying and ContinueFlying pause and resume the route. GoDownToAttack and GoUpAgain move
 * between distanceToGoDown and takeOffDistanceLimit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class HelicopterMovement : MonoBehaviour
{
    private NavMeshAgent myNavMeshAgent;
    
    [Header("Helicopter properties")]
    private float takeOffSpeed;
    [SerializeField] private float takeOffDistanceLimit;
    [SerializeField] private float movementSpeed;
    [SerializeField] private float rotationSpeed;

    [Header("Waypoints")]
    [SerializeField] private Transform[] waypointsList;

    [Header("Attack auxiliars")]
    [SerializeField] private float distanceToGoDown;

    [Header("FOR TESTING ONLY")]
    private bool stopMoving;

    /// <summary>
    /// While this is set, Update advances the route. TakeOff and ContinueFlying set it; StopFlying
    /// clears it.
    /// </summary>
    private bool isFlying;
    private int currentWaypointsIndex;
    private Vector3 startingPosition;
    private Vector3 lastPositionToTakeOff;
    private HelicopterAnimations myAnimations;
    private HelicopterSearch mySearching;
    private HelicopterSecondaryAttack myAttackSystem;

    private void Start()
    {
        startingPosition = transform.position;
        myAnimations = GetComponent<HelicopterAnimations>();
        mySearching = GetComponent<HelicopterSearch>();
        myAttackSystem = GetComponent<HelicopterSecondaryAttack>();

        myNavMeshAgent = GetComponent<NavMeshAgent>();
        myNavMeshAgent.speed = movementSpeed;
        myNavMeshAgent.angularSpeed = rotationSpeed;

        // Speed values written later by SetupHelicopterMovement reach the agent only if that
        // method runs before this Start.
        StartTakingOff();
    }

    private void Update()
    {
        if (isFlying)
        {
            MoveAround();
        }
        // This is a one-shot flag: it is cleared here before StopFlying, so the stop happens once
        // each time the flag is set.
        if (stopMoving)
        {
            stopMoving = false;
            StopFlying();
        }
    }

    public void StartTakingOff()
    {
        // The coroutine is started by name so it can also be stopped by that name.
        StartCoroutine("TakeOff");
    }

    public void StopFlying()
    {
        myNavMeshAgent.Stop();
        isFlying = false;
    }

    public void ContinueFlying()
    {
        SetDestination();

        isFlying = true;
        myNavMeshAgent.Resume();
    }

    public void GoDownToAttack()
    {
        StartCoroutine("GoDown");
    }

    public void GoUpAgain()
    {
        StartCoroutine("GoUp");
    }

    private void MoveAround()
    {
        // The route moves on only when the agent reports exactly zero distance left. The index
        // wraps around; with four waypoints it goes 0, 1, 2, 3, then back to 0.
        if (myNavMeshAgent.remainingDistance == 0)
        {
            if(currentWaypointsIndex < waypointsList.Length - 1)
            {
                currentWaypointsIndex += 1;
            }
            else
            {
                currentWaypointsIndex = 0;
            }

            SetDestination();
        }
    }

    private void SetDestination()
    {
        myNavMeshAgent.SetDestination(waypointsList[currentWaypointsIndex].position);
    }

    private IEnumerator TakeOff()
    {
        myAnimations.StartBackTilt();

        // From a baseOffset of 0 with a limit of 24, the climb takes about 120 frames at 0.2 per
        // frame, so its speed depends on the frame rate.
        while(myNavMeshAgent.baseOffset < takeOffDistanceLimit)
        {
            myNavMeshAgent.baseOffset += 0.2f;
            yield return new WaitForEndOfFrame();
        }
        // Everything below runs once, when the climb ends. It tells the search and attack
        // components that the helicopter is airborne and then starts the route.
        lastPositionToTakeOff = transform.position;
        isFlying = true;
        myAnimations.StopTilts();
        mySearching.StartedToFly();
        myAttackSystem.StartedToFly();

        SetDestination();

        StopCoroutine("TakeOff");
    }

    private IEnumerator Land()
    {
        while (myNavMeshAgent.baseOffset > startingPosition.y)
        {
            myNavMeshAgent.baseOffset -= 0.2f;
            yield return new WaitForEndOfFrame();
        }

        StopCoroutine("Landing");
    }

    private IEnumerator GoDown()
    {
        // With the values from SetupHelicopterMovement, the descent from 24 to 18 takes about 30
        // frames, and GoUp climbs back over about the same number.
        while(myNavMeshAgent.baseOffset > distanceToGoDown)
        {
            myNavMeshAgent.baseOffset -= 0.2f;
            yield return new WaitForEndOfFrame();
        }
        StopCoroutine("GoDown");
    }

    private IEnumerator GoUp()
    {
        while (myNavMeshAgent.baseOffset < takeOffDistanceLimit)
        {
            myNavMeshAgent.baseOffset += 0.2f;
            yield return new WaitForEndOfFrame();
        }
        StopCoroutine("GoUp");
    }

    public void SetupHelicopterMovement()
    {
        GameObject auxHelicopterObjects = GameObject.Find("HelicopterAuxObjects");
        // GetComponentsInChildren includes the object's own Transform at index 0, so index 1 is
        // its first child in depth-first order.
        Transform[] auxHelicopterObjectTransforms = auxHelicopterObjects.GetComponentsInChildren<Transform>();
        Transform[] waypoints = auxHelicopterObjectTransforms[1].gameObject.GetComponentsInChildren<Transform>();
        
        // Element 0 of the waypoints array is the waypoint parent itself. Only its descendants are
        // copied, in hierarchy order.
        waypointsList = new Transform[waypoints.Length - 1];
        for (int i = 0; i < waypointsList.Length; i++)
        {
            waypointsList[i] = waypoints[i + 1];
        }

        // These values replace any inspector values. Altitude moves between 18 during an attack
        // and 24 in flight.
        takeOffDistanceLimit = 24;
        movementSpeed = 10;
        rotationSpeed = 100;
        distanceToGoDown = 18;
    }
}

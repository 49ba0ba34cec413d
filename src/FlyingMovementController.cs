/*
 * Flies a helicopter through per-frame flags. The public Start*State methods and StopEverything
 * set which flags Update polls, and each routine flips flags to hand over to the next step.
 * Take-off starts on the first frame and climbs to the height limit, then turns on the obstacle
 * check and tells the state controller to begin. Patrol and search alternate a turn phase,
 * WayPointsMovement, with a straight phase that advances a looping waypoint index. Attack type 0
 * only faces the player; type 1 approaches a figure-eight path around the player, then rides it
 * and raises a one-shot shoot signal. Coroutines are started and stopped by name, so those strings
 * must match the method names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyingMovementController : MonoBehaviour
{
	enum AxisToMove
	{
		none,
		front,
		up
	}

	/// <summary>
	/// Steps of the obstacle cycle run by TakeOffAfterSearching: clear, climbing past something
	/// ahead, past it, and hovering over it.
	/// </summary>
	enum ObjectsOvercoming
	{
		noneObstacle,
		overcomingObstacles,
		overcomedObstacle,
		aboveObstacle
	}

	[SerializeField][Header("Helicopter properties")][Tooltip("The speed for taking off in m/s")]
	private float takeOffSpeed;
	[SerializeField]			[Tooltip("The flying height limit in m")]
	private float takeOffDistanceLimit;
	[SerializeField]			[Tooltip("The speed for landing in m/s")]
	private float landingSpeed;
	[SerializeField]			[Tooltip("The speed for flying in m/s")]
	private float movementSpeed;
	[SerializeField]			[Tooltip("The speed for rotating while flying in m/s")]
	private float rotationSpeed;

	[SerializeField]			[Header("Waypoints")]
	[Tooltip("Empty game objects in the scene for creating the flight path")]
    private List<GameObject> waypointsList;
    [SerializeField]
    [Tooltip("Empty game objects in the scene as children from the helicopter for creating the searching path")]
    private List<GameObject> searchingWaypointsList;
    [SerializeField]
    [Tooltip("Empty game object that will be used as an auxiliar parent for the searching waypoints when the helicopter enters in searching mode")]
    private Transform searchingWaypointsParent;
    /// <summary>
    /// Local offsets of the search waypoints, captured in Start and index-aligned with
    /// searchingWaypointsList; they are used to put the waypoints back under the helicopter.
    /// </summary>
    private Vector3[] originalLocalPositions;

    [SerializeField]			[Header("Avoiding objects")]
    [Tooltip("Empty game object in the edge of the helicopter, this will create the ray for detecting objects")]
	private Transform pointToStartDetection;
    [SerializeField]
    [Tooltip("How far do we want for start checking the objects")]
    private float rangeToDetect;
    [SerializeField]
    [Tooltip("Layers for detect with raycast")]
    private LayerMask obstaclesLayerMask;

    [SerializeField]            [Header("Player target")][Tooltip("The FPS Player transform component")]
    private Transform playerTransform;   
    [SerializeField][Tooltip("Empty game object, child of the helicopter that is used for creating the rotation while turning left/right")]
    private Transform followObject;

    private Vector3 followObjectOriginalPosition;

    [SerializeField]            [Header("Eight movement")]
    [Tooltip("Size of the movement, the greater number, the bigger curve and larger flying movement for the helicopter")]
    private float size = 10f;
    [SerializeField]
    [Tooltip("The movement speed for the helicopter, is different from the global movement speed")]
    private float eightMovementSpeed = 1f;
    [SerializeField]
    [Tooltip("When the helicopter is going to start shooting while flying in eight movement (normaly the values are between 0.25 and 0.5")]
    private float minorXValueForShoot;
    [SerializeField]
    private float offsetFollow = 1f;
    /// <summary>
    /// The peak of sin·cos, so the shooting window runs from minorXValueForShoot up to the top of
    /// the curve.
    /// </summary>
    private float majorXValueForShoot = 0.5f;
    /// <summary>
    /// Curve parameter in radians; it only grows and is never reset, so each attack resumes the
    /// figure-eight where the last one left off.
    /// </summary>
    private float totalMovementTime;
    private Transform originalParent;
    private Vector3 converayTargetWorldPosition;
    private Vector3 rotationTargetPosition;
    private float trayectoryYHeight = 20f;
    private FlyingObjectAnimations mFlyingObj;
	private FlyingObjectStatesController mFlyingSM;
    /// <summary>
    /// Compared squared, so 10 means a squared distance of 100.
    /// </summary>
    private float waypointReachDistance = 10f;
    private Vector3 originalPosition;
    private Vector3 originalHelicopterPosition;
    
    private int currPosition;
    private int newPosition;
    /// <summary>
    /// Starts true so the first Update launches the take-off coroutine.
    /// </summary>
    private bool stopTakingOff = true;
	private bool stopLanding;
	private bool startFlying;
	private bool startShooting;
	private ObjectsOvercoming objectsOvercomingState = ObjectsOvercoming.noneObstacle;
	private bool stopSearching;
	private bool startChasing;
	private bool startAttacking;
	private bool startSearching;
	private bool straightFlight = true;
	private bool startWaypointsMovement;
	private bool startSearchingWaypointsMovement;
	private bool canShoot = true;
	private bool stopFollowObjectMovement;
	/// <summary>
	/// Approach flag for attack type 1: true flies toward rotationTargetPosition, false rides the
	/// curve; StartAttackState resets it.
	/// </summary>
	private bool reachCollisionPosition = true;
	/// <summary>
	/// True until the approach target has been computed once for the current attack.
	/// </summary>
	private bool stopCollisionEightMovement = true;
	private RaycastHit hit;
	/// <summary>
	/// The previous frame's sin·cos value, compared with the new one to tell whether the curve is
	/// rising.
	/// </summary>
	private float recordMinorXValueToShootLimit;
	private int attackType;

	void Start ()
	{
        originalHelicopterPosition = transform.position;
		mFlyingObj = GetComponent<FlyingObjectAnimations>();
		mFlyingSM = GetComponent<FlyingObjectStatesController>();
        // Every search waypoint must be assigned; the offsets array is sized to the list so
        // restoring can match by index.
        originalLocalPositions = new Vector3[searchingWaypointsList.Count];

        for (int i = 0; i < originalLocalPositions.Length; i++)
        {
            originalLocalPositions[i] = searchingWaypointsList[i].transform.localPosition;
        }

        recordMinorXValueToShootLimit = 0f;
    }

	void Update ()
	{
        if (stopTakingOff)
        {
            stopTakingOff = false;
            StartCoroutine("TakeOff");
        }

        if (stopLanding)
        {
            stopLanding = false;
            StartCoroutine("Landing");
        }

        #region Flying with waypoints and sight game object
        if (startFlying)
        {
			FlyingInSight ();
		}

		if (startWaypointsMovement)
		{
            WayPointsMovement(waypointsList[currPosition].transform.position, false, false);
		}

		// stopSearching is set at the end of TakeOff and cleared only by StopEverything, so after
		// take-off the obstacle check runs every frame beside whichever movement is active.
		if (stopSearching)
		{
			TakeOffAfterSearching ();
		}

		if(startChasing)
		{
			ChaseState();
		}

	    if (startSearching)
	    {
	        FlyingSearchState();
	    }

	    if (startSearchingWaypointsMovement)
	    {
	        WayPointsMovement(searchingWaypointsList[newPosition].transform.position, false, true);
	    }

	    if (stopFollowObjectMovement)
	    {
	        stopFollowObjectMovement = false;
	        SetParentToSearchingWaypoints();
	    }

	    if (startShooting)
	    {
	        FlyToCollisioningPosition();
	    }

		if (startAttacking)
		{
			FlyingAttackingState ();
		}
        #endregion
    }

    /// <summary>
    /// Resumes patrol with a turn toward the current waypoint; the index is kept, so patrol
    /// continues toward the waypoint it was heading to.
    /// </summary>
    public void StartFlightState()
    {
        startWaypointsMovement = true;
        startChasing = false;
        startSearchingWaypointsMovement = false;
        startSearching = false;
        startAttacking = false;
    }

    public void StartChaseState()
    {
        startFlying = false;
        startWaypointsMovement = false;
        startChasing = true;
        startSearchingWaypointsMovement = false;
        startSearching = false;
        startAttacking = false;
    }

    /// <summary>
    /// Every attack restarts with a fresh approach: reachCollisionPosition sends type 1 back to
    /// ReachCollisionPosition, and stopCollisionEightMovement makes it recompute the target once.
    /// </summary>
    public void StartAttackState(int attackType)
    {
        startFlying = false;
        startWaypointsMovement = false;
        startChasing = false;
        startSearchingWaypointsMovement = false;
        startSearching = false;

        this.attackType = attackType;
        startAttacking = true;

        mFlyingObj.StartFrontTilt();

        reachCollisionPosition = true;
        stopCollisionEightMovement = true;
    }

    /// <summary>
    /// Starts with a turn toward the current search waypoint; when the turn ends, WayPointsMovement
    /// switches to FlyingSearchState, whose first frame detaches the waypoints.
    /// </summary>
    public void StartSearchState()
    {
        startFlying = false;
        startWaypointsMovement = false;
        startChasing = false;
        startSearchingWaypointsMovement = true;
        startAttacking = false;
    }

    /// <summary>
    /// FlyUp loops forever, so it has to be stopped by name here. The search waypoints are
    /// reattached at their start offsets, so the next search is laid out around the helicopter's
    /// current place.
    /// </summary>
    public void StopEverything()
    {
        startFlying = false;
        startWaypointsMovement = false;
        stopSearching = false;
        startChasing = false;
        startSearchingWaypointsMovement = false;
        startSearching = false;
        startAttacking = false;
        StopCoroutine("FlyUp");
        SetSearchingWaypointsToOriginalParent();
    }

    #region Helicopter TakeOff
    /// <summary>
    /// Translate defaults to local space, so the climb follows the helicopter's up axis while the
    /// loop tests world height. Example: starting at y 2 with a limit of 30 and a speed of 5, it
    /// climbs for about 6 seconds until y reaches 32.
    /// </summary>
    IEnumerator TakeOff()
    {
        mFlyingObj.StartBackTilt();

        while (transform.position.y < (originalHelicopterPosition.y + takeOffDistanceLimit))
        {
            transform.Translate(Vector3.up * takeOffSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        // The reached height becomes the cruise level that FlyDown returns to after an obstacle.
        originalPosition = transform.position;
        mFlyingObj.StopTilts();
        StopCoroutine("TakeOff");
        // Turns on the per-frame obstacle check in Update before the state controller is told to
        // start.
        stopSearching = true;
		mFlyingSM.SetStartState (true);
    }
    #endregion Helicopter TakeOff

    #region Helicopter Landing
    IEnumerator Landing()
    {
        // Descends until at or below the starting height; the last step can overshoot by up to one
        // frame's movement.
        while (transform.position.y >= originalHelicopterPosition.y)
        {
            transform.Translate(Vector3.down * landingSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
            if (transform.position.y <= originalHelicopterPosition.y)
            {
                StopCoroutine("Landing");
            }
        }
    }

    #endregion Helicopter Landing

	#region helicopter fly with waypoints
	/// <summary>
	/// The straight leg of patrol: it moves forward until within waypointReachDistance of the
	/// current waypoint, then advances the index and hands back to the turn phase.
	/// </summary>
	void FlyingInSight()
	{
        transform.Translate(Vector3.forward * movementSpeed * Time.deltaTime);
        if (Vector3.SqrMagnitude(waypointsList[currPosition].transform.position - transform.position) <= (waypointReachDistance * waypointReachDistance))
		{
			// The index wraps, so with four waypoints index 3 goes back to 0.
			if (currPosition < waypointsList.Count - 1)
			{
				currPosition++;
			}
			else
			{
				currPosition = 0;
			}

		    mFlyingObj.StopTilts();

            startFlying = false;
            startWaypointsMovement = true;
		}
	}

    /// <summary>
    /// Turns smoothly toward the target and, when within 0.5 degrees, switches to straight flight
    /// or, if the third argument is true, to the search loop. While chasing it only turns.
    /// </summary>
    void WayPointsMovement(Vector3 target, bool yAxisMovementASide, bool stopSearchingWaypointsMovement)
    {
        Vector3 direction = target - transform.position;

        if (yAxisMovementASide)
        {
            // Flattening the direction keeps the turn on the horizontal plane, as ChaseState asks.
            direction.y = 0;
        }

        Quaternion rotation = Quaternion.LookRotation(direction);

        // Slerp with t = deltaTime·rotationSpeed closes a fixed share of the remaining angle each
        // frame. With rotationSpeed 3 at 60 fps that share is 5%, so the turn eases in and ends
        // only through the 0.5 degree test.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotationSpeed);

        float angle = Quaternion.Angle(transform.rotation, rotation);

        // While chasing, this test is skipped, so ChaseState keeps steering toward the player
        // every frame without switching phase.
        if (angle < 0.5f && !startChasing)
        {
            if (!stopSearchingWaypointsMovement)
                {
                    startWaypointsMovement = false;
                    startFlying = true;
                }
                else
                {
                    startSearchingWaypointsMovement = false;

                    startFlying = false;
                    startSearching = true;
                }

                mFlyingObj.StartFrontTilt();
        }
    }
	#endregion

    #region Helicopter avoiding obstacles
    /// <summary>
    /// Runs every frame after take-off as a small state machine over objectsOvercomingState, using
    /// a forward ray to detect obstacles and a downward ray to tell when the helicopter is above
    /// one.
    /// </summary>
    private void TakeOffAfterSearching()
    {
        Debug.DrawRay(pointToStartDetection.position, pointToStartDetection.transform.forward * rangeToDetect, Color.blue);
        Debug.DrawRay(pointToStartDetection.position, -pointToStartDetection.transform.up * rangeToDetect, Color.blue);
        switch (objectsOvercomingState)
		{
			case ObjectsOvercoming.noneObstacle:
				{
                    // A hit ahead stops straight flight and starts an unbounded climb.
                    if(Physics.Raycast(pointToStartDetection.position, pointToStartDetection.transform.forward, out hit, rangeToDetect, obstaclesLayerMask))
					{
						startFlying = false;
						objectsOvercomingState = ObjectsOvercoming.overcomingObstacles;
						StartCoroutine("FlyUp");
					}
				}
				break;
			case ObjectsOvercoming.overcomingObstacles:
				{
					// Once the forward ray is clear, the climb stops and forward flight resumes at
					// the new height.
					if(!Physics.Raycast(pointToStartDetection.position, pointToStartDetection.transform.forward, out hit, rangeToDetect, obstaclesLayerMask))
					{
						StopCoroutine("FlyUp");
						objectsOvercomingState = ObjectsOvercoming.overcomedObstacle;
						startFlying = true;
					}
				}
				break;
			case ObjectsOvercoming.overcomedObstacle:
				{
                    // The ray reaches 10 units further, so the next obstacle is caught early and
                    // the cycle restarts; otherwise, a hit below means the helicopter is over the
                    // obstacle it just cleared.
                    if (Physics.Raycast(pointToStartDetection.position, pointToStartDetection.transform.forward, out hit, rangeToDetect + 10, obstaclesLayerMask))
                    {
					    objectsOvercomingState = ObjectsOvercoming.noneObstacle;
				    }
                    else if (Physics.Raycast(pointToStartDetection.position, -pointToStartDetection.transform.up, out hit, rangeToDetect, obstaclesLayerMask))
                    {
                        objectsOvercomingState = ObjectsOvercoming.aboveObstacle;
                    }
                }
                break;
            case ObjectsOvercoming.aboveObstacle:
                {
                    Debug.Log("ABove object");
                    // With nothing below any more, drops back to the cruise height recorded at
                    // take-off.
                    if (!Physics.Raycast(pointToStartDetection.position, -pointToStartDetection.transform.up, out hit, rangeToDetect, obstaclesLayerMask))
                    {
                        StartCoroutine("FlyDown");
                        objectsOvercomingState = ObjectsOvercoming.noneObstacle;
                    }
                }
                break;
            default:
				break;
		}
	}

	IEnumerator FlyDown ()
	{
		while (transform.position.y > originalPosition.y)
		{
			transform.Translate(Vector3.down * landingSpeed * Time.deltaTime);
		    yield return new WaitForEndOfFrame();
		    if (transform.position.y <= originalPosition.y)
		    {
		        StopCoroutine("FlyDown");
		    }
		}
	}

	/// <summary>
	/// Climbs without end; only StopCoroutine("FlyUp") in TakeOffAfterSearching or StopEverything
	/// ends it.
	/// </summary>
	IEnumerator FlyUp ()
	{
		while (true)
		{
		    transform.Translate(Vector3.up * takeOffSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
		}
	}

	#endregion Helicopter avoiding obstacles

    #region Helicopter attack

    /// <summary>
    /// Type 0 only turns toward the player on the horizontal plane, without moving; type 1 flies
    /// the figure-eight; any other value does nothing.
    /// </summary>
    void FlyingAttackingState()
	{
		switch (attackType)
		{
			case 0:
				{
                    Vector3 direction = playerTransform.position - transform.position;

                    direction.y = 0;

                    Quaternion rotation = Quaternion.LookRotation(direction);

                    transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotationSpeed);
                }
                break;
			case 1:
				{
					if (stopCollisionEightMovement)
					{
						stopCollisionEightMovement = false;
                        SetRotationForCollisioning();
                    }

					FlyToCollisioningPosition();
				}
				break;
			default:
				break;
		}
    }

    private void SetRotationForCollisioning()
    {
        trayectoryYHeight = transform.position.y;
        // A point on the curve for the current totalMovementTime, at the current altitude.
        // Example: with size 10 and t = π/2, sin is 1 and cos is 0, so the target lies 0 in x and
        // 10 in z from the player.
        rotationTargetPosition = new Vector3(Mathf.Sin(totalMovementTime) * Mathf.Cos(totalMovementTime) * size + playerTransform.position.x,
            trayectoryYHeight,
            Mathf.Sin(totalMovementTime) * size + playerTransform.position.z);
	}

	void FlyToCollisioningPosition()
	{
		// Altitude is taken from the helicopter each frame, so the curve stays at whatever height
		// it already has.
		trayectoryYHeight = transform.position.y;

		if (reachCollisionPosition)
		{
			ReachCollisionPosition ();
		}
		else
		{
		    // The curve is x = sin t·cos t·size, which is sin 2t·size/2, and z = sin t·size around
		    // the player: a figure eight that repeats every 2π. With size 10, x stays within ±5
		    // and z within ±10.
		    totalMovementTime += eightMovementSpeed * Time.deltaTime;

            // followObject sits offsetFollow radians ahead on the same curve, so the LookAt below
            // points the nose along the path.
            followObjectOriginalPosition = new Vector3(Mathf.Sin(totalMovementTime + offsetFollow) * Mathf.Cos(totalMovementTime + offsetFollow) * size + playerTransform.position.x,
            trayectoryYHeight,
            Mathf.Sin(totalMovementTime + offsetFollow) * size + playerTransform.position.z);

			followObject.position = followObjectOriginalPosition;

			converayTargetWorldPosition = new Vector3(Mathf.Sin(totalMovementTime) * Mathf.Cos(totalMovementTime) * size + playerTransform.position.x,
				trayectoryYHeight,
				Mathf.Sin(totalMovementTime) * size + playerTransform.position.z);

			float previousCurveValue = recordMinorXValueToShootLimit;

            recordMinorXValueToShootLimit = Mathf.Sin(totalMovementTime) * Mathf.Cos(totalMovementTime);
            // Signals while sin·cos is inside the window and rising. Example: with
            // minorXValueForShoot 0.3 this needs sin 2t > 0.6, which holds for t from about 0.32
            // to π/4 ≈ 0.785 rad and again π later. canShoot then stays false until
            // SetCanShoot(true).
            if (recordMinorXValueToShootLimit > minorXValueForShoot && recordMinorXValueToShootLimit < majorXValueForShoot && previousCurveValue < recordMinorXValueToShootLimit && canShoot)
            {
                canShoot = false;
                mFlyingSM.canShoot = true;
            }

            // Position is set directly on the curve rather than moved by speed, so
            // eightMovementSpeed alone sets how fast the helicopter travels.
            transform.position = converayTargetWorldPosition;

            
            transform.LookAt(followObject);
        }
    }

    /// <summary>
    /// Flies straight at the approach point and switches to the curve once within 5 units, measured
    /// in 3D.
    /// </summary>
    void ReachCollisionPosition()
    {
        transform.LookAt(rotationTargetPosition);

        transform.Translate(Vector3.forward * movementSpeed * Time.deltaTime);

        if (Vector3.Distance(transform.position, rotationTargetPosition) <= 5)
        {
            reachCollisionPosition = false;
        }
    }

    /// <summary>
    /// Re-arms the one-shot shoot signal that FlyToCollisioningPosition clears.
    /// </summary>
    public void SetCanShoot(bool value)
    {
        canShoot = value;
    }
    #endregion Helicopter attack

    #region Searching for the player

    /// <summary>
    /// Moves forward and steers horizontally toward the player; because startChasing is true,
    /// WayPointsMovement never ends this state.
    /// </summary>
    private void ChaseState()
    {
        transform.Translate(Vector3.forward * movementSpeed * Time.deltaTime);

        WayPointsMovement(playerTransform.position, true, false);
    }

    public void SetParentToSearchingWaypoints()
    {
        Debug.Log("PARENTS");
        for (int i = 0; i < searchingWaypointsList.Count; i++)
        {
            // worldPositionStays true keeps the waypoints where they are, so they stay fixed in
            // the world while the helicopter flies the search loop.
            searchingWaypointsList[i].transform.SetParent(searchingWaypointsParent, true);
        }
    }

    public void SetSearchingWaypointsToOriginalParent()
    {
        for (int i = 0; i < searchingWaypointsList.Count; i++)
        {
            // Reattaches the waypoints and restores their offsets by index from Start, so the list
            // must keep its order and size.
            searchingWaypointsList[i].transform.parent = transform;
            searchingWaypointsList[i].transform.localPosition = originalLocalPositions[i];
        }
    }

    private void FlyingSearchState()
    {
        // Only the first waypoint's parent is checked, so the list must not be empty; while the
        // waypoints are still children they are detached first, and flying waits a frame.
        if (searchingWaypointsList[0].transform.parent != transform)
        {
            transform.Translate(Vector3.forward * movementSpeed * Time.deltaTime);
            // Uses the same advance-and-wrap rule as FlyingInSight, on newPosition.
            if (Vector3.SqrMagnitude(searchingWaypointsList[newPosition].transform.position - transform.position) <= (waypointReachDistance * waypointReachDistance))
            {
                if (newPosition < searchingWaypointsList.Count - 1)
                {
                    newPosition++;
                }
                else
                {
                    newPosition = 0;
                }
                mFlyingObj.StopTilts();

                startFlying = false;
                startSearchingWaypointsMovement = true;
            }
        }
        else
        {
            SetParentToSearchingWaypoints();
        }
    }

    public Transform GetPlayer()
    {
        return playerTransform;
    }

    #endregion Searching for the player

}

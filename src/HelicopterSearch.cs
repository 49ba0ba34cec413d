/*
 * Runs a timed search for the player. While searching, it patrols its own looping waypoints, aims
 * the turret at the player each frame and casts a ray up to the chasing distance. Hitting a
 * collider tagged Player hands control to the chase state. If no such hit happens within
 * secondsToStopSearching, the states controller is told to return to flying. Outside a search the
 * waypoints are parented to the helicopter so they travel with it; during a search they go back to
 * their own parent and stay fixed in the world. SetUpHelicopterSearch collects the waypoints from
 * the scene by name.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class HelicopterSearch : MonoBehaviour
{
    [SerializeField] private Transform[] searchingWaypointsList;
    [SerializeField] private Transform searchingWaypointsParentTransform;
    [SerializeField] private LayerMask layerMask;
    [SerializeField] private float secondsToStopSearching;

    private HelicopterStatesController myStatesController;
    private NavMeshAgent myNavMeshAgent;
    private Transform playerTransform;
    private Transform turretTransform;
    /// <summary>
    /// Filled by each raycast and read right after it; it holds no state between frames.
    /// </summary>
    private RaycastHit hit;
    private float rayDistance;
    private int currentWaypointsIndex;
    private bool isSearching;

    private void Start()
    {
        myStatesController = GetComponent<HelicopterStatesController>();
        myNavMeshAgent = GetComponent<NavMeshAgent>();
        // These references come from sibling components, and the ray length matches the distance
        // used by the states controller for chasing.
        playerTransform = GetComponent<HelicopterChase>().GetPlayerTransform();
        turretTransform = GetComponent<HelicopterAttack>().GetTurretPointTransform();
        rayDistance = GetComponent<HelicopterStatesController>().GetChasingDistance();
    }

    private void Update()
    {
        if (isSearching)
        {
            MoveAround();
            SearchPlayer();
        }
    }

    private void SearchPlayer()
    {
        Vector3 targetDirection = playerTransform.position - turretTransform.position;
        // The direction turns from the turret's forward toward the player by at most 10 ×
        // deltaTime radians. The forward used is from before this frame's LookAt.
        Vector3 triggeredDirection = Vector3.RotateTowards(turretTransform.forward, targetDirection, 10 * Time.deltaTime, 0.5f);
        turretTransform.LookAt(playerTransform.position);

        Debug.DrawRay(turretTransform.transform.position, triggeredDirection * rayDistance, Color.magenta);

        if (Physics.Raycast(turretTransform.transform.position, triggeredDirection, out hit, rayDistance, layerMask))
        {
            Debug.Log(hit.collider.tag);

            // Only a Player-tagged hit within the layer mask changes state. Other hits are logged
            // and ignored.
            if (hit.collider.CompareTag("Player"))
            {
                myStatesController.FromSearchToChase();
            }
        }
    }

    private void MoveAround()
    {
        // Unlike the flight route, the next patrol point is chosen once the agent is within 10
        // units, and the index wraps to 0 after the last one.
        if (myNavMeshAgent.remainingDistance <= 10)
        {
            if (currentWaypointsIndex < searchingWaypointsList.Length - 1)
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
        myNavMeshAgent.SetDestination(searchingWaypointsList[currentWaypointsIndex].position);
        // Resuming here restarts an agent that StopFlying or StopSearching left stopped.
        myNavMeshAgent.Resume();
        Debug.Log("Destination: " + myNavMeshAgent.destination);
    }

    private void TakeAwayParents()
    {
        for (int i = 0; i < searchingWaypointsList.Length; i++)
        {
            // Parented to the helicopter, the patrol points move with it between searches, so each
            // search starts around wherever it currently is.
            searchingWaypointsList[i].SetParent(transform);
        }
    }

    private void ReturnParents()
    {
        for (int i = 0; i < searchingWaypointsList.Length; i++)
        {
            searchingWaypointsList[i].SetParent(searchingWaypointsParentTransform);
        }
    }

    private IEnumerator StopSearchingByTime()
    {
        yield return new WaitForSeconds(secondsToStopSearching);
        // This runs only if the wait completes; StopSearching cancels it by name.
        myStatesController.FromSearchToFly();
    }

    public void StartedToFly()
    {
        TakeAwayParents();
    }

    public void StartSearching()
    {
        // Returning the points to their parent before setting the destination keeps them fixed
        // while the helicopter patrols toward them.
        ReturnParents();
        SetDestination();
        isSearching = true;
        
        myNavMeshAgent.Resume();
        // The coroutine is started by name so StopSearching can cancel the timeout with
        // StopCoroutine and the same name.
        StartCoroutine("StopSearchingByTime");
    }

    public void StopSearching()
    {
        TakeAwayParents();
        myNavMeshAgent.Stop();
        isSearching = false;
        StopCoroutine("StopSearchingByTime");
    }

    public void SetUpHelicopterSearch()
    {
        GameObject auxHelicopterObjects = GameObject.Find("HelicopterAuxObjects");
        Transform[] auxHelicopterObjectTransforms = auxHelicopterObjects.GetComponentsInChildren<Transform>();

        // The first pass counts the matching objects to size the array, and the second fills it.
        // The parent's name also contains the search text, so it is excluded by exact name in both
        // passes.
        int wayPointsListSize = 0;
        for(int i = 0; i < auxHelicopterObjectTransforms.Length; i++)
        {
            if(auxHelicopterObjectTransforms[i].name.Contains("SearchingWaypoint") && auxHelicopterObjectTransforms[i].name != "SearchingWaypointsParent")
            {
                wayPointsListSize++;
            }
        }
        searchingWaypointsList = new Transform[wayPointsListSize];

        int auxCounter = 0;
        for (int i = 0; i < auxHelicopterObjectTransforms.Length; i++)
        {
            if (auxHelicopterObjectTransforms[i].name.Contains("SearchingWaypoint"))
            {
                if(auxHelicopterObjectTransforms[i].name == "SearchingWaypointsParent")
                {
                    searchingWaypointsParentTransform = auxHelicopterObjectTransforms[i];
                }
                else
                {
                    // Patrol order follows GetComponentsInChildren's depth-first order under the
                    // auxiliary objects.
                    searchingWaypointsList[auxCounter] = auxHelicopterObjectTransforms[i];
                    auxCounter++;
                }
            }
        }

        // This value replaces any inspector setting: a search lasts 15 seconds unless the player
        // is spotted first.
        secondsToStopSearching = 15;
    }
}

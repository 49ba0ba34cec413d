/*
 * Drives the tank when it is not engaging. In Idle, it roams between random waypoints with the
 * turret returning to face forward. In Search, it drives to AttackController.GhostObject2 and goes
 * back to Idle either on arrival or after ten seconds.
 */
using UnityEngine;
using System.Collections;

public class TankIdle : MonoBehaviour
{
    private UnityEngine.AI.NavMeshAgent tankMovementComponet;
    private TankAIController stateComponent;
    private AttackController turretComponent;
    private TankStateController tankState;
    private Transform tankTurret;
	
	[SerializeField] private Transform[] wayPoints;
    private int wayPointIndex;
    private bool isDelaying;
    
    void Start ()
    {
        stateComponent = GetComponent<TankAIController>();
        tankState = GetComponent<TankStateController>();
        turretComponent = GetComponent<AttackController>();
        tankMovementComponet = tankState._agent;
        tankTurret = turretComponent.head.GetComponent<Transform>();
		wayPointIndex = 0;
    }

    public void IsAIIdle()
    {
        ChooseWayPoint();
        IsNotAiming();
    }

    public void ChooseWayPoint()
    {
        // When the tank is within 5 units of its current waypoint, a new index is drawn at random,
        // and it can repeat the same waypoint; wayPoints must not be empty.
        if (Vector3.Distance(transform.position, wayPoints[wayPointIndex].position) < 5)
        {
            wayPointIndex = Random.Range(0, wayPoints.Length);
        }
        stateComponent._tankMovement.IsMoving(wayPoints[wayPointIndex].gameObject);
    }

    public void IsAISearching()
    {
        stateComponent._tankMovement.IsMoving(turretComponent.GhostObject2.gameObject);

        float dis = Vector3.Distance(turretComponent.GhostObject2.gameObject.transform.position, transform.position);
        
        // Reaching within 4 units ends the search early and stops the 10 s timer below, so the
        // next search gets a timer of its own.
        if (dis < 4)
        {
            tankState.isSearching = false;
            turretComponent.isPlayerLost = false;
            stateComponent._tankStateController.myAIState = TankStateController.AIStates.Idle;
            // The timer was started by name, and stopping it by the same name is what lets
            // StopCoroutine find it.
            StopCoroutine("ReturnToIdle");
            isDelaying = false;
            return;
        }

        // isDelaying keeps one timer running per search instead of starting a new one on every
        // frame.
        if (!isDelaying)
        {
            isDelaying = true;
            StartCoroutine("ReturnToIdle");
        }
    }

    IEnumerator ReturnToIdle()
    {
        // If the search point is not reached within ten seconds, the same reset as an arrival is
        // applied.
        yield return new WaitForSeconds(10);
        //reset 
        tankState.isSearching = false;
        turretComponent.isPlayerLost = false;
        stateComponent._tankStateController.myAIState = TankStateController.AIStates.Idle;
        isDelaying = false;
    }

    public void IsNotAiming()
    {
        Vector3 newDir = transform.forward;
        newDir.y = 0;
        // The hull's forward direction is flattened, and the turret turns toward it by at most 8
        // radians per second.
        Vector3 turnIdle = Vector3.RotateTowards(tankTurret.forward, newDir, 8f * Time.deltaTime, 0.5f);
        tankTurret.rotation = Quaternion.LookRotation(turnIdle);
    }
}

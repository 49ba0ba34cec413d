/*
 * Moves the tank with its NavMeshAgent, but only while the hull already faces the target.
 * Otherwise it halts the agent and turns the hull in Update until the facing test passes on a
 * later IsMoving call. IsMoving also switches the shared AudioSource to the movement clip.
 */
using UnityEngine;

public class TankMovement : MonoBehaviour {
    UnityEngine.AI.NavMeshAgent tankNavComponent;
    GameObject player;
    GameObject currentDistanceObject;
    bool NeedsToUpdateRotation = false;
    public bool isChasing = false;
    TankAIController tankController;
    TankStateController stateController;

    [Header("Tank Movement Settings.")]
    [SerializeField] private float tankMovementSpeed = 10f;
    [SerializeField] private float tankRotationSpeed = 50f;
    [SerializeField] private float tankRotationSpeed2 = 1f;

    // Use this for initialization
    void Start () {
        tankNavComponent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        tankNavComponent.speed = tankMovementSpeed;
        tankNavComponent.angularSpeed = tankRotationSpeed;
        tankController = GetComponent<TankAIController>();
        stateController = GetComponent<TankStateController>();
        player = stateController.player;
    }

    // Update is called once per frame
    void Update()
    {
        if (NeedsToUpdateRotation == true)
        {
            IsRotatingForwardToPlayer(currentDistanceObject);
        }
    }

    public void IsMoving(GameObject destiny)
    {
        currentDistanceObject = destiny;
        
       
        // The vector points from the target back to the tank, so a target straight ahead gives an
        // angle near 180°.
        Vector3 direction = (gameObject.transform.position - destiny.GetComponent<Transform>().position);
        float angle = Vector3.Angle(transform.forward, direction);

        CompareAngle(angle, destiny);

        // Clip 3 is the driving sound, so audioFX needs at least four entries.
        if (tankController.idleSound.clip != tankController.audioFX[3])
        {
            tankController.idleSound.clip = tankController.audioFX[3];
        }

        if (!tankController.idleSound.isPlaying)
        {
            tankController.idleSound.Play();
        }
    }


    void CompareAngle(float angle, GameObject destiny)
    {
        // Over 150° means the target lies within 30° of the hull's forward direction, so the tank
        // drives. For example, a target dead ahead gives 180° and drives, while a target off to
        // the side gives 90°, which stops the agent and turns the hull.
        if (Mathf.Abs(angle) > 150)
        {
            NeedsToUpdateRotation = false;
            tankNavComponent.destination = destiny.transform.position;
            tankNavComponent.Resume();
        }
        else
        {
            tankNavComponent.Stop();
            // With this set, Update keeps rotating toward currentDistanceObject until a later
            // IsMoving call finds the angle over 150°.
            NeedsToUpdateRotation = true;
        }
        

    }

    public void IsRotatingForwardToPlayer(GameObject player)
    {
        Vector3 newDir = (player.transform.position - transform.position);
        newDir.y = 0;
        // tankRotationSpeed2 is the turn rate in radians per second, and the y component was
        // zeroed so the hull stays level.
        Vector3 turnRot = Vector3.RotateTowards(transform.forward, newDir, tankRotationSpeed2 * Time.deltaTime, 0.5f);
        transform.rotation = Quaternion.LookRotation(turnRot);
    }

    public void setChasing(bool isChasingTo)
    {
        isChasing = isChasingTo;
    }

    public void GoToLastKnownPosition()
    {
        // The destination becomes the ghost object that the search state also drives to.
        currentDistanceObject = gameObject.GetComponent<AttackController>().GhostObject2.gameObject;
        IsMoving(currentDistanceObject);
    }
}

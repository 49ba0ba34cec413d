/*
 * Chooses the tank's AI state each frame from its distance to the player, AttackController's two
 * ranges, the search and lost flags, and cached health. The agent's stopping distance is set to
 * match. TankAIController then acts on myAIState.
 */
using UnityEngine;

public class TankStateController : MonoBehaviour {

    public enum AIStates { Create, Idle, Engaged, Attacking, Search, Dodge, Death }
    public AIStates myAIState;
    public GameObject player;
    AttackController attackController;
    TankDamaged tankDamaged;
    public UnityEngine.AI.NavMeshAgent _agent;
    float AIFireRange;
    float AIAttackRange;
    float health;

    public bool isSearching;

    void Awake()
    {

    }

    // Use this for initialization
    void Start () {
        myAIState = AIStates.Create;
        attackController = GetComponent<AttackController>();
        tankDamaged = GetComponent<TankDamaged>();
        _agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        AIFireRange = attackController.GetFireRange();
        AIAttackRange = attackController.GetAttackRange();
        health = tankDamaged.GetHealth();
    }
	
	// Update is called once per frame
	void Update () {
        AIInputs();
	}

    public void AIInputs()
    {
        float distance = Vector3.Distance(player.transform.position, transform.position);
        // The ranges are re-read every frame, so changes in AttackController take effect at once.
        AIFireRange = attackController.GetFireRange();
        AIAttackRange = attackController.GetAttackRange();

        // For example, with a fire range of 30 and an attack range of 80, a distance of 50 is
        // Engaged, 20 is Attacking, and 90 is Idle unless the player is lost or a search is
        // running.
        if (distance > AIFireRange && distance < AIAttackRange && !isSearching)
        {
            myAIState = AIStates.Engaged;
            _agent.stoppingDistance = 45;
        }
        else if (distance < AIFireRange && !isSearching)
        {
            myAIState = AIStates.Attacking;
            _agent.stoppingDistance = 45;
        }
        else if (!attackController.isPlayerLost && !isSearching)
        {
            myAIState = AIStates.Idle;
            _agent.stoppingDistance = 0;
        }
        // Health changes only through CheckHealth, and a value at or below zero overrides
        // whichever distance band was chosen.
        if (health <= 0)
        {
            myAIState = AIStates.Death;
            _agent.Stop();
            tankDamaged.TankDisabled();
        }
    }

    public void CheckHealth(float hp)
    {
        health = hp;
    }

}

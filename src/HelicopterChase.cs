/*
 * While chasing, each frame aims the turret at the player, casts a sight ray from it and keeps the
 * NavMeshAgent's destination on the player's position. If the first hit within the chasing
 * distance is not the player, the states controller is told to go from chase back to fly. The
 * turret transform comes from HelicopterAttack on the same object, so both components must be
 * present.
 */
using UnityEngine;

public class HelicopterChase : MonoBehaviour
{

    [SerializeField]
    Transform playerTransform;
    [SerializeField]
    LayerMask layerMask;

    HelicopterStatesController heliStates;
    Transform turretPointTransform;
    UnityEngine.AI.NavMeshAgent nav;
    RaycastHit hit;
    float sightRange;
    bool isChasing;

    void Start()
    {
        heliStates = GetComponent<HelicopterStatesController>();
        turretPointTransform = GetComponent<HelicopterAttack>().GetTurretPointTransform();
        sightRange = heliStates.GetChasingDistance();
        nav = GetComponent<UnityEngine.AI.NavMeshAgent>();
    }

    void Update()
    {
        if (isChasing)
        {
            UpdateGunRotation();
            Chase();
        }
    }

    void UpdateGunRotation()
    {
        Vector3 enemyDirection = playerTransform.position - turretPointTransform.position;
        Vector3 newDir = Vector3.RotateTowards(turretPointTransform.forward, enemyDirection, 10f * Time.deltaTime, 0.5f);

        turretPointTransform.LookAt(playerTransform.position);
        Debug.DrawRay(turretPointTransform.transform.position, newDir * sightRange, Color.magenta);
        // Hitting nothing within range leaves chasing on; only a blocking hit ends it.
        if (Physics.Raycast(turretPointTransform.transform.position, newDir, out hit, sightRange, layerMask))
        {
            if (!hit.collider.CompareTag("Player"))
            {
                heliStates.FromChaseToFly();
            }
        }
    }

    void Chase()
    {
        nav.SetDestination(playerTransform.position);
    }

    public void StartChasing()
    {
        nav.SetDestination(playerTransform.position);
        nav.Resume();
        isChasing = true;
    }

    public void StopChasing()
    {
        isChasing = false;
        nav.Stop();
    }

    public Transform GetPlayerTransform()
    {
        return playerTransform;
    }

    public void SetUpHelicopterchase()
    {
        // Overwrites the Inspector reference with a lookup by scene name.
        playerTransform = GameObject.Find("FPS Player").transform;
    }
}

/*
 * Makes an Enemy on the same object chase the player, found through the main camera's
 * CameraKick.playerObj.
 */
using UnityEngine;

public class assignEnemy : MonoBehaviour {
    public Enemy enemy; 
    //controll the enemy NPC that created
    /*
     * must be dynamically created with script
     */
    public Transform player;

    public Transform EnemyGoal;
    public bool targetspot;
    // Use this for initialization
    void Start()
    {
        targetspot = false ;
        enemy = gameObject.GetComponent<Enemy>();
        player = Camera.main.transform.GetComponent<CameraKick>().playerObj.transform;
        enemy.target = player;
        enemy.state = Enemy.State.Chase;
    }

    void Update()
    {
        // Runs once, on the first Update: the target is set again and Idle, Wander, Look or Watch
        // switch to Chase, while any other state is kept.
        if (targetspot == false)
        {
            enemy.target = player; //player chase
            if (enemy.state == Enemy.State.Idle || enemy.state == Enemy.State.Wander || 
                enemy.state == Enemy.State.Look || enemy.state == Enemy.State.Watch)
            {
                enemy.state = Enemy.State.Chase;
            }
            targetspot = true;
        }
    }
}

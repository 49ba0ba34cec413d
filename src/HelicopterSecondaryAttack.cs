/*
 * Runs the helicopter's alternate attack, which circles a set of waypoints around the player on
 * the NavMesh while dropping bombs from two spawn points at a fixed interval. StartAttack
 * reparents the waypoints under a helper transform placed on the player, sends the agent to the
 * current waypoint, enables the per-frame loop and starts the bombing coroutine. StopAttack undoes
 * this: it halts the agent, hands the waypoints back to the helicopter and ends the coroutine.
 * While the attack is active, Update moves on to the next waypoint each time the agent arrives and
 * keeps the helper on the player, so the circuit follows the player.
 * SetUpHelicopterSecondaryAttack fills the references by name lookup and sets the bomb interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class HelicopterSecondaryAttack : MonoBehaviour {

    /// <summary>
    /// Waypoints are visited in array order and wrap back to index 0. The start and stop methods
    /// move them between the helper parent and the helicopter.
    /// </summary>
    [SerializeField] private Transform[] eightMovementPoints;
    /// <summary>
    /// The helper transform is moved onto the player's position, so while the waypoints are its
    /// children they move with it.
    /// </summary>
    [SerializeField] private Transform auxiliarParentTransform;
    /// <summary>
    /// ShootTheBulletsFromHelicopter reads indices 0 and 1, so at least two spawn points are
    /// needed.
    /// </summary>
    [SerializeField] private Transform[] bombInstantiators;
    /// <summary>
    /// Seconds between bomb drops in StartShooting. SetUpHelicopterSecondaryAttack sets it to 3.
    /// </summary>
    [SerializeField] private float rateToDropBombs;
    private Transform playerTransform;
    private NavMeshAgent navMeshController;
    private BulletPooling bulletPooling;
    private HelicopterSoundManager helicopterSoundManager;
    /// <summary>
    /// Index of the targeted waypoint, kept in the range 0..Length-1. StopAttack does not reset it,
    /// so a new attack resumes from the last waypoint.
    /// </summary>
    private int countDestinationPoint;
    /// <summary>
    /// Gates the per-frame waypoint and follow logic. It is true only between StartAttack and
    /// StopAttack.
    /// </summary>
    private bool checkSecondaryAttack;

    void Start ()
    {
        helicopterSoundManager = GetComponent<HelicopterSoundManager>();
        // The player reference comes from the HelicopterChase component on the same GameObject.
        playerTransform = GetComponent<HelicopterChase>().GetPlayerTransform();
        bulletPooling = GetComponent<BulletPooling>();
        navMeshController = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (checkSecondaryAttack)
        {
            CheckEightMovementPoints();
            MoveAuxiliarParentTransform();
        }
    }

    private void MoveAuxiliarParentTransform()
    {
        auxiliarParentTransform.position = playerTransform.position;
    }

    private void CheckEightMovementPoints()
    {
        // Being within 5 units counts as arrival. With 4 waypoints, index 3 takes the else branch
        // and wraps to 0, while any lower index increments.
        if (navMeshController.remainingDistance <= 5f)
        {
            if (countDestinationPoint < eightMovementPoints.Length - 1)
            {
                countDestinationPoint++;
            }
            else
            {
                countDestinationPoint = 0;
            }
            GoToDestinationMovementPoint();
        }
    }
    private void GoToDestinationMovementPoint()
    {
        navMeshController.SetDestination(eightMovementPoints[countDestinationPoint].position);
    }

    private void ShootTheBulletsFromHelicopter()
    {
        // A null bomb skips that spawn point, and the second bomb is still tried.
        GameObject bomb1 = bulletPooling.GetBomb();
        if(bomb1 != null)
        {
            bomb1.transform.position = bombInstantiators[0].position;
            bomb1.transform.rotation = bombInstantiators[0].rotation;
            bomb1.SetActive(true);
        }
        GameObject bomb2 = bulletPooling.GetBomb();
        if (bomb2 != null)
        {
            bomb2.transform.position = bombInstantiators[1].position;
            bomb2.transform.rotation = bombInstantiators[1].rotation;
            bomb2.SetActive(true);
        }
    }
   
    private void LosePointsFromParent()
    {
        for(int i = 0; i < eightMovementPoints.Length; i++)
        {
            // Passing true keeps each waypoint's world position while making it a child of the
            // helicopter, so it stops following the helper.
            eightMovementPoints[i].SetParent(transform,true);
        }
    }
    private void SetPointsToAuxiliarParent()
    {
        // The helper is moved onto the player first, so reparenting keeps the waypoints where they
        // are and later helper moves carry them along.
        auxiliarParentTransform.position = playerTransform.position;
        for (int i = 0; i < eightMovementPoints.Length; i++)
        {
            eightMovementPoints[i].SetParent(auxiliarParentTransform, true);
        }
    }
  
    IEnumerator StartShooting()
    {
        // Loops until StopAttack stops it by name. Each pass drops bombs and plays the sound at
        // once, waits rateToDropBombs seconds, then stops the effect sound. With 3, drops happen
        // at 0 s, 3 s, 6 s and so on.
        do
        {
            ShootTheBulletsFromHelicopter();
            helicopterSoundManager.PlayDroppingBombSound();
            yield return new WaitForSeconds(rateToDropBombs);
            helicopterSoundManager.StopFxSound();
        } while (true);
    }

    /* 
     * public methods
     */

    public void StartedToFly()
    {
        LosePointsFromParent();
    }
    public void StartAttack()
    {
        // The waypoints are attached and the agent is given its target before Update starts
        // checking for arrival.
        SetPointsToAuxiliarParent();
        GoToDestinationMovementPoint();
        checkSecondaryAttack = true;
        navMeshController.Resume();
        // Started by string name so that StopAttack can stop it with the same name.
        StartCoroutine("StartShooting");
    }
    public void StopAttack()
    {
        checkSecondaryAttack = false;
        navMeshController.Stop();
        LosePointsFromParent();
        StopCoroutine("StartShooting");
    }

    /// <summary>
    /// Each array is sized by a counting pass and then filled in a second pass in the same
    /// hierarchy order. Contains matches any name that includes the key, and no matches gives an
    /// empty array.
    /// </summary>
    public void SetUpHelicopterSecondaryAttack()
    {
        //find Helicopter8Points
        GameObject auxiliarObject = GameObject.Find("HelicopterAuxObjects");
        Transform[] allChildsOfAuxObj = auxiliarObject.GetComponentsInChildren<Transform>();
        int counter = 0;
        int countEigth = 0;
        for (int i = 0; i < allChildsOfAuxObj.Length; i++)
        {
            if (allChildsOfAuxObj[i].name.Contains("EightAttackPoint"))
            {
                countEigth += 1;
            }
        }
        eightMovementPoints = new Transform[countEigth];
        for (int i = 0; i < allChildsOfAuxObj.Length; i++)
        {
            if (allChildsOfAuxObj[i].name.Contains("EightAttackPoint"))
            {
                eightMovementPoints[counter] = allChildsOfAuxObj[i];
                counter++;
            }
        }

        //find auxiliar parent
        auxiliarParentTransform = GameObject.Find("AuxiliarParentObject").transform;

        //find bombs instantiators
        Transform[] allChildsOfHelicopter = GetComponentsInChildren<Transform>();
        int countInstantiators = 0;
        for (int i = 0; i < allChildsOfHelicopter.Length; i++)
        {
            if (allChildsOfHelicopter[i].name.Contains("BombInstantiator"))
            {
                countInstantiators += 1;
            }
        }
        bombInstantiators = new Transform[countInstantiators];
        counter = 0;
        for (int i = 0; i < allChildsOfHelicopter.Length; i++)
        {
            if (allChildsOfHelicopter[i].name.Contains("BombInstantiator"))
            {
                bombInstantiators[counter] = allChildsOfHelicopter[i];
                counter++;
            }
        }
        // Bomb interval in seconds, read by StartShooting.
        rateToDropBombs = 3f;
    }
}

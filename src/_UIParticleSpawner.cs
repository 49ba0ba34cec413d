using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class _UIParticleSpawner: MonoBehaviour {

    //Var that will receive the particle gameobj
    [Header("Particle Prefabs")]
    public GameObject[] particleList;
    public GameObject[] particleInternalList;
    //The array size is going to define the ammount of particles 
    //on the screen so, if you want 3 particles on the screen,
    //create a 3 size array

    //Variables that will receive the times that the particle will spawn and destroy
    [Tooltip("Assign the Spawn times in an ascendant order")]
    [Header("Particles spawn time and Destroy time")]
    public float[] particleSpawnTime;
    public float[] particleDestroyTime;

    [Tooltip("Assign the transforms and remember to use the same ammount of array values")]
    [Header("Spawn Positions")]
    public Transform[] customPositions;

    public int currentObj = 0;

    //Current time of the game
    [Header("Current Spawn Time")]
    public float timer = 0.0f;

    void Start()
    {
        // Holds the spawned instances. All the parallel arrays must be at least as long as
        // particleList, or the indexing throws.
        particleInternalList = new GameObject[particleList.Length];

        StartCoroutine(ParticleCoroutine());
    }

    IEnumerator ParticleCoroutine()
    {
        // Adds one frame's delta per coroutine step, so timer holds the elapsed time since Start.
        timer += Time.deltaTime;

        //Stop once every particle has been spawned
        if (currentObj < particleList.Length)
        {
            //One by one check of the timer with the particle spawn time
            if (timer >= particleSpawnTime[currentObj])
            {
                //Instantiate the selected particle and make it disapear after his destroy time
                particleInternalList[currentObj] = Instantiate(particleList[currentObj], customPositions[currentObj].position, customPositions[currentObj].rotation);
                // Each instance lives for particleDestroyTime seconds counted from its own spawn,
                // not from scene start.
                Destroy(particleInternalList[currentObj], particleDestroyTime[currentObj]);
                //Increment to the next object/time
                currentObj++;
            }

            // Waiting one frame before restarting makes each check use the next frame's deltaTime.
            yield return 0;

            //Run the check again on the next frame
            StartCoroutine(ParticleCoroutine());
        }
    }
}

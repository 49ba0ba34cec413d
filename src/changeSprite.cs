/*
 * Every checkTimer seconds, gives the MeshRenderer a random material from mats; the same one can
 * be picked again.
 */
using UnityEngine;

public class changeSprite : MonoBehaviour {

    Material currentMat;
    public Material[] mats;
    float tempTimer;
    public float checkTimer;

    private void Start()
    {
        
    }

    void Update () {
        tempTimer += Time.deltaTime;

        if (tempTimer >= checkTimer)
        {
            // The integer Range excludes its maximum; an empty array makes the index fail.
            int randInt = Random.Range(0, mats.Length);
            currentMat = mats[randInt];
            gameObject.GetComponent<MeshRenderer>().material = currentMat;
            tempTimer = 0;
        }
	}
}

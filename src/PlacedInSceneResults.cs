/*
 * Holds a parent GameObject with counts of objects created and not created.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class PlacedInSceneResults
{
    public GameObject parent;
    public int objectsCreated;
    public int objectsNotCreated;
}

/*
 * Trigger cell that stores whatever collider enters it in its grandparent AIPlayer's
 * detectionArray slot, and clears that slot on exit.
 */
using UnityEngine;
public class GridObjectController : MonoBehaviour {
    [ReadOnly]
    [SerializeField]
    private int index;

    private void Awake () {
       // The slot number is parsed from the name from its eighth character on, so seven characters
       // followed by 12 give slot 12.
       index = int.Parse (gameObject.name.Substring (7));
    }

    void OnTriggerEnter (Collider other) {
        gameObject.transform.parent.parent.GetComponent<AIPlayer>().detectionArray[index] = other.gameObject;
    }

    void OnTriggerExit (Collider other) {
        gameObject.transform.parent.parent.GetComponent<AIPlayer>().detectionArray[index] = null;
    }
}

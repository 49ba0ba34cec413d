using UnityEngine;

public class ElevatorCrushCollider : MonoBehaviour
{
    public AudioClip squishSnd;

    bool hit = false;

    /// <summary>
    /// The player is crushed at most once in this component's lifetime, because hit is never
    /// cleared.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            FPSPlayer playerScript = col.GetComponent<FPSPlayer>();
            if (playerScript && !hit)
            {
                // The damage is one more than the player's maximum hit points.
                playerScript.ApplyDamage((int)(playerScript.maximumHitPoints + 1f));
                AudioSource.PlayClipAtPoint(squishSnd, playerScript.transform.position, 0.75f);
                hit = true;
            }

        }
    }
    /// <summary>
    /// Unity calls this when the component is added or reset in the editor.
    /// </summary>
    void Reset()
    {
        // if trigger collider is not set up, add one if we have no other collider, but make it a trigger
        if (gameObject.GetComponent<Collider>() == null)
        {
            gameObject.AddComponent<BoxCollider>();
            gameObject.GetComponent<Collider>().isTrigger = true;
        }
    }
}

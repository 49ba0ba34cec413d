/*
 * While the player stays inside, it heals by heal every delay seconds. With hasALimit, it stops
 * once health rises limit above the first-contact value or reaches maximum, then clamps health and
 * may destroy itself.
 */
using UnityEngine;

public class HealZone : MonoBehaviour 
{
  public float heal = 1f;
  public float delay = 0.175f;
  public bool hasALimit = true;
  public float limit = 50f;
  public bool removeAfterUse = true;
  private float time;
  private FPSPlayer player;
  private float initialHealth;
  private bool initialSet;
  private bool finished;

	// Use this for initialization
	void Start () 
  {
    player = Locator.Get<FPSPlayer> ();
	}
	
	void OnTriggerStay (Collider col) 
  {
    if (col.gameObject.tag == "Player")
    {
      if (hasALimit && !initialSet)
      {
        initialHealth = player.hitPoints;
        initialSet = true;
      }

      if (hasALimit)
      {
        // With limit 50, starting at 40 it stops at 90; starting at 70 the cap of 120 passes a
        // maximum of 100, so it stops and clamps at 100.
        if (!finished && (player.hitPoints >= initialHealth + limit || player.hitPoints == player.maximumHitPoints))
        {
          finished = true;
          player.hitPoints = initialHealth + limit;
          if (initialHealth + limit > player.maximumHitPoints)
          {
            player.hitPoints = player.maximumHitPoints;
          }
          if (removeAfterUse)
          {
            Destroy(gameObject);
          }
        }
      }

      if (time < Time.time && !finished)
      {
        player.HealPlayer(heal);
        time = Time.time + delay;
      }
    }
	}
}

using UnityEngine;

/// <summary>
/// Heals the player who touches it by healthToAdd and is used up. At full health it stays and plays
/// fullSound instead.
/// </summary>
public class HealthPickup : MonoBehaviour
{
    public float healthToAdd = 25f;
    [SerializeField]
    private AudioClip pickupSound;
    [SerializeField]
    private AudioClip fullSound;

    private FPSPlayer player;

    private void Start()
    {
        player = Locator.Get<FPSPlayer>();
    }

    private void PickUpItem()
    {
        if (player.hitPoints < player.maximumHitPoints)
        {
            player.HealPlayer(healthToAdd);

            if (pickupSound != null)
                AudioSource.PlayClipAtPoint(pickupSound, transform.position, 0.75f);

            Destroy(gameObject);
        }
        else if (fullSound != null)
        {
            AudioSource.PlayClipAtPoint(fullSound, transform.position, 0.75f);
        }
    }

    private void OnCollisionEnter(Collision o)
    {
        if (o.transform == player.transform)
            PickUpItem();
    }

    private void OnTriggerEnter(Collider o)
    {
        if (o.transform == player.transform)
            PickUpItem();
    }
}

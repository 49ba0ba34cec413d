/*
 * Forwards damage received on this collider to the player found through Locator at Start, cutting
 * off fractions so 12.9 becomes 12.
 */
using UnityEngine;

public class LeanColliderDamage : MonoBehaviour
{
  private FPSPlayer player;

  private void Start()
  {
    this.player = Locator.Get<FPSPlayer>();
  }

  public void ApplyDamage(float damage)
  {
    this.player.ApplyDamage((int) damage);
  }
}

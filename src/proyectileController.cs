using UnityEngine;

/// <summary>
/// The tank's shell: it hurts the player it hits by damage, and is removed by any hit.
/// </summary>
public class proyectileController : MonoBehaviour
{
	public int damage;

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.CompareTag("Player"))
		{
			FPSPlayer player = collision.gameObject.GetComponent<FPSPlayer>();
			if (player)
			{
				player.ApplyDamage(damage);
			}
		}

		Destroy(gameObject);
	}
}

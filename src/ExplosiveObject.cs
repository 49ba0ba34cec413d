using UnityEngine;

/// <summary>
/// A barrel or spider bot that blows up once: it shows its explosion, hurts the player and every
/// Stats holder within radius, and is removed removeDelay seconds later.
/// </summary>
public class ExplosiveObject : MonoBehaviour
{
	public GameObject explosionPrefab;
	public float radius = 5.0f;
	public float damage = 50.0f;
	public float removeDelay = 1.0f;

	bool exploded;

	public void Explode()
	{
		if (exploded)
		{
			return;
		}
		exploded = true;

		if (explosionPrefab)
		{
			Instantiate(explosionPrefab, transform.position, Quaternion.identity);
		}

		FPSPlayer player = Locator.Get<FPSPlayer>();
		if (player && InRange(player.transform))
		{
			player.ApplyDamage((int)damage);
		}

		foreach (Stats stats in FindObjectsOfType<Stats>())
		{
			if (stats.gameObject != gameObject && InRange(stats.transform))
			{
				stats.Damage(damage, stats.transform.position - transform.position, transform.position);
			}
		}

		Destroy(gameObject, removeDelay);
	}

	bool InRange(Transform other)
	{
		return Vector3.SqrMagnitude(other.position - transform.position) <= radius * radius;
	}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// An enemy's gun or bow. Each burst fires burstShots shots (at least one), fireRate seconds apart,
/// at the target with a little random spread: an arrow when the weapon has one, otherwise a ray
/// that hurts what it hits.
/// </summary>
public class EnemyWeapon : BaseEnemyWeapon
{
	public IEnumerator Fire(Transform target)
	{
		int shots = Mathf.Max(1, burstShots);

		for (int i = 0; i < shots && target; i++)
		{
			Shoot(target.position);
			yield return new WaitForSeconds(fireRate);
		}
	}

	void Shoot(Vector3 targetPosition)
	{
		if (audio.source)
			audio.PlayFire();

		if (muzzleFlash)
			StartCoroutine(Flash());

		Vector3 aim = targetPosition + new Vector3(inaccuracy.Get(), inaccuracy.Get(), 0);

		if (arrow)
		{
			GameObject shot = Instantiate(arrow);
			shot.GetComponent<ArrowProjectile>().Fire(this, (int)damage, aim);
			return;
		}

		RaycastHit hit;

		if (!Physics.Raycast(position, aim - position, out hit, range))
			return;

		GameObject other = hit.collider.gameObject;

		player = other.GetComponent<FPSPlayer>();
		if (player)
			player.ApplyDamage((int)damage);

		colliderDamage = other.GetComponent<LeanColliderDamage>();
		if (colliderDamage)
			colliderDamage.ApplyDamage(damage);

		characterDamage = other.GetComponent<CharacterDamage>();
		if (characterDamage)
			characterDamage.ApplyDamage(damage, aim - position, position);

		appleFall = other.GetComponent<AppleFall>();
		if (appleFall)
			appleFall.ApplyDamage(damage);

		explosiveObject = other.GetComponent<ExplosiveObject>();
		if (explosiveObject)
			explosiveObject.Explode();
	}

	IEnumerator Flash()
	{
		muzzleFlash.enabled = true;
		yield return new WaitForSeconds(flashTime);
		muzzleFlash.enabled = false;
	}
}

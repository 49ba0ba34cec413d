/*
 * Keeps an enemy weapon's tuning values, firing audio and scene references in three serialized
 * nested objects, and exposes them through properties so callers never touch the nested fields
 * directly. Only damage can be set from outside; every other exposed value is read-only. Audio
 * wraps an AudioSource and plays a firing clip at a random pitch. Properties, Audio and
 * Dependencies each compare themselves field by field.
 */
using UnityEngine;

public class BaseEnemyWeapon : MonoBehaviour
{
	#region Protected Attributes

	// Ints
	protected int currentBulletAmount;
	protected int currentArrowAmount;
	protected int currentIndex;
	
	// Bools
	protected bool 			canPlaceObject		 		= true;
	protected bool 			isAxeActry,
									isHammerActry,	
									isKnifeActry,
									isHandActry;

	// Floats
	protected float cameraRate    ;
	protected float cameraTimer   ;
	protected float cameraTargetY ;

	#endregion
	#region Serialized Protected Attributes

	/// <summary>
	/// Properties and Audio are classes, so they are created here to be non-null before
	/// serialization fills them; Dependencies is a struct and always has a value.
	/// </summary>
	[SerializeField] protected Properties	properties		= new Properties();
	[SerializeField] protected Audio 		audio 			= new Audio();
	[SerializeField] protected Dependencies dependencies;

	#endregion
	#region Public Attributes

	// Floats
	public float damageResult;

	#endregion
	#region Protected Attributes

	// Player Instance
	protected FPSPlayer 				player;

	// Object Accessors
	protected LeanColliderDamage 	colliderDamage;
	protected CharacterDamage 		characterDamage;
	protected AppleFall 			appleFall;
	protected BreakableObject 		breakableObject;
	protected ExplosiveObject 		explosiveObject;
	protected MineExplosion 		mineExplosion;
	
	#endregion
	#region Properties

	public Vector3 position { get { return transform.position; } }

	public int 			burstShots 		{ get { return properties.burstShots; 	   } }
	public int 			randomShots 	{ get { return properties.randomShots; } }
	public int 			maxBullets 		{ get { return properties.maxBullets; 	   } }

	public float 		range 			{ get { return properties.range; 	   } }
	public float 		fireRate		{ get { return properties.fireRate; 	   } }
	public float 		force			{ get { return properties.force;	 } }
	/// <summary>
	/// The setter writes into the Properties object, so a changed damage is what later reads of
	/// damage and properties.damage return.
	/// </summary>
	public float 		damage 			{ get { return properties.damage;	 } set { properties.damage = value; } }
	public float 		flashTime 		{ get { return properties.flashTime; } }

	public FloatRange inaccuracy { get { return properties.inaccuracy; } }

	public Enemy 			enemy 			{ get { return dependencies.enemy; } }
	public Renderer 		muzzleFlash 	{ get { return dependencies.muzzleFlash; } }
	public GameObject 		arrow 			{ get { return dependencies.arrow; } }
	public ParticleEmitter 	particleEmitter { get { return dependencies.particleEmitter; } }

	#endregion
	#region Structures

	[System.Serializable]
	public class Audio {
		public AudioSource source;
		
		public AudioClip fireClip;
		public float fireMinPitch = 0.86f;

		/// <summary>
		/// These accessors forward straight to source, so each one needs source to be assigned.
		/// </summary>
		public bool enabled
		{
			get { return source.enabled; }
			set { source.enabled = value; }
		}
		
		public float pitch
		{
			get { return source.pitch; }
			set { source.pitch = value; }
		}

		public float volume
		{
			get { return source.volume; }
			set { source.volume = value; }
		}

		public AudioClip clip
		{
			get { return source.clip; }
			set { source.clip = value; }
		}

		public void PlayFire()
		{
			// With no fireClip assigned, nothing plays and the source's clip and pitch stay as
			// they were.
			if ( !fireClip )
				return;

			clip = fireClip;
			// Each shot gets a pitch between fireMinPitch and 1, so with the default 0.86 every
			// shot plays at a pitch from 0.86 to 1.
			source.pitch = UnityEngine.Random.Range(fireMinPitch, 1);
			// PlayOneShot multiplies this scale by the source volume, so the shot plays at 0.9
			// whatever that volume is; with volume 0.5 the scale is 1.8 and 0.5 × 1.8 = 0.9.
			source.PlayOneShot(clip, 0.9f / volume);
		}

		public bool Equals (Audio other)
		{
			if (other == null)
				return false;

			return (
				this.fireMinPitch == other.fireMinPitch &&
				this.source == other.source &&
				this.fireClip == other.fireClip
			);
		}

		public override bool Equals( System.Object obj ) {
			// A null argument casts to a null Audio, so Equals(null) returns false.
			return Equals( (Audio) obj );
		}
	}

	[System.Serializable]
	public struct Dependencies {
		public GameObject arrow;
		public Enemy enemy;
		public Renderer muzzleFlash;
		public ParticleEmitter particleEmitter;

		public bool Equals (Dependencies other)
		{
			return (
				this.arrow == other.arrow &&
				this.enemy == other.enemy &&
				this.muzzleFlash == other.muzzleFlash &&
				this.particleEmitter == other.particleEmitter
			);
		}

		public override bool Equals( System.Object obj ) {
			// The type check makes null or any non-Dependencies argument return false before the
			// unboxing cast.
			return obj is Dependencies && Equals( (Dependencies) obj );
		}
	}

	[System.Serializable]
	public class Properties {
		public int burstShots;
		[ReadOnly] public int randomShots;
		[ReadOnly] public int maxBullets = 50;

		public float range = 100f, fireRate = 0.097f;
		[ReadOnly] public float force = 20f;
		public float damage = 10f, flashTime = 0.02f;

		[ReadOnly] public FloatRange inaccuracy = new FloatRange(-0.5f, 0.5f);

		public bool Equals (Properties other) {
			if (other == null)
				return false;

			// Floats are compared exactly, so values that differ only by rounding count as
			// unequal; inaccuracy is compared through FloatRange's own Equals.
			return (
				this.burstShots == other.burstShots &&
				this.randomShots == other.randomShots &&
				this.maxBullets == other.maxBullets &&
				this.range == other.range &&
				this.fireRate == other.fireRate &&
				this.force == other.force &&
				this.damage == other.damage &&
				this.flashTime == other.flashTime &&
				this.inaccuracy.Equals(other.inaccuracy)
			);
		}

		public override bool Equals( System.Object obj ) {
			return Equals( (Properties) obj );
		}
	}
	#endregion
}

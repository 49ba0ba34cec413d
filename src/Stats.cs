/*
 * Keeps an enemy's health, scaled by the current difficulty, and applies hits boosted by
 * power-ups. Each hit raises the damage-taken event, can trigger slow motion, and on the killing
 * blow scores the kill and raises the no-health event. Subscribers to onDamage receive the boosted
 * amount, and floating damage text appears only when such subscribers exist.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UI;
using OffScreenStuff;

public class Stats : MonoBehaviour {
	public delegate void OnDamage(float amount, Vector3 attackDirection, Vector3 attackPosition);
	OnDamage damageHandler;

	[System.Serializable]public struct Events {
		public UnityEvent onDamageTaken;
		public UnityEvent onNoMoreHealth;
	}

	[ReadOnly] [SerializeField] float health;
	public float maxHealth;
	[SerializeField] Events events;
	OffScreenIndicator offScreenIndicator;
	public GameObject CBTprefab;
	public HeadShot hShot; 
	/// <summary>
	/// Comparing to exactly zero works because Damage clamps health at 0.
	/// </summary>
	public bool Alive { get { return 0 != health; } }
	public float Health { get { return health; } }
	public float MaxHealth { get { return maxHealth; } set {maxHealth=value;}}
	public UnityEvent onDamageTaken { get { return events.onDamageTaken; } }
	public UnityEvent onNoMoreHealth { get { return events.onNoMoreHealth; } }
	FPSPlayer fpsPlayer;

	/// <summary>
	/// Compare-and-swap loop: if another thread replaced the handler between the read and the swap,
	/// it retries with the newer delegate.
	/// </summary>
	public event OnDamage onDamage {
		add {
			OnDamage current = damageHandler;
			OnDamage previous;
			do {
				previous = current;
				OnDamage combined = (OnDamage)System.Delegate.Combine(previous, value);

				current = System.Threading.Interlocked.CompareExchange<OnDamage>(ref damageHandler, combined, previous);
			} while (current != previous);
		}
		remove {
			OnDamage current = damageHandler;
			OnDamage previous;
			do {
				previous = current;
				OnDamage reduced = (OnDamage)System.Delegate.Remove(previous, value);

				current = System.Threading.Interlocked.CompareExchange<OnDamage>(ref damageHandler, reduced, previous);
			} while (current != previous);
		}
	}

	void Start ()
	{
		Set();
		fpsPlayer = Locator.Get<FPSPlayer>();
		if (!SceneManagement.Name.Contains("Sniper"))
		{
			offScreenIndicator = FindObjectOfType<OffScreenIndicator>();
		}
	}

	public void Set ()
	{
		if (!DynamicDifficultyManager.Instance)
		{
			health = MaxHealth;
			return;
		}
		// Only health is scaled, and maxHealth keeps its base value, e.g. 100 at difficulty 1.5
		// starts at 150.
		health = maxHealth * DynamicDifficultyManager.Instance.GetDifficulty();
	}

	public void Damage (float amount, Vector3 attackDirection, Vector3 attackPosition)
	{
		if (0 == health) {
			return;
		}
		
		// With bullet = 2 and bulletRIP = 1 the factor is 1 + 0.5 + 0.5 = 2, so 10 damage becomes
		// 20.
		amount = amount*(1+PowerUp.bullet*0.25f+PowerUp.bulletRIP*0.5f);
		health = Mathf.Max(health-amount, 0);
		if (onDamageTaken != null) {
			onDamageTaken.Invoke();
		}
		// Runs after health is lowered. Random.Range with ints gives 0 to 4, so there is a
		// one-in-five chance unless it is a headshot.
		if(amount>health){
			int randnum = Random.Range(0,5);
			if(randnum==3||(hShot&&hShot.isHeadShot)){
				fpsPlayer.SlowMo();
			}			
		}
		if (0==health) {
			PointSystemManager.EnemyKilled();
		}
		if (0==health && onNoMoreHealth != null) {
			onNoMoreHealth.Invoke();
		}
		if (damageHandler != null) {
			damageHandler(amount, attackDirection,attackPosition);
			displaydamage(amount.ToString());
		}
	}

	public void RecalculateDifficulty ()
	{
		if (!DynamicDifficultyManager.Instance)
		{
			return;
		}
		// Rescales the remaining health, e.g. 60 at 1.5 gives 40, which becomes 80 at 2.0.
		health /= DynamicDifficultyManager.Instance.GetPreviousDifficulty();
		health *= DynamicDifficultyManager.Instance.GetDifficulty();
	}
	private void displaydamage(string text)
	{
		GameObject textObj = Instantiate(CBTprefab);
		RectTransform textRect = textObj.GetComponent<RectTransform>();
		textObj.transform.SetParent(this.transform.Find("DamageCanvas"));
		// The local values are copied after parenting, so they are relative to DamageCanvas. The
		// text is destroyed 0.4 seconds later.
		textRect.transform.localPosition =CBTprefab.transform.localPosition;
		textRect.transform.localScale = CBTprefab.transform.localScale;
		textRect.transform.localRotation = CBTprefab.transform.localRotation;
		textObj.GetComponent<Text>().text = text;
		Destroy(textObj.gameObject,0.4f);
		Debug.Log("displaydamage");
	}
}

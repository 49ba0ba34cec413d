/*
 * Start caches the nearest Stats up the hierarchy and the headshot canvas; Hit sets isHeadShot and
 * shows that canvas.
 */
using UnityEngine;

public class HeadShot : MonoBehaviour {

    public Stats curEnemyDmg;
    public bool isHeadShot = false;
    public GameObject headShotCanvas;

	void Start ()
	{
        curEnemyDmg = gameObject.GetComponentInParent<Stats>();
        headShotCanvas = Locator.Get<UIManager> ().m_HeadshotCanvas;
	}

	public void Hit()
	{
        isHeadShot = true;
		headShotCanvas.SetActive(true);
	}
}

/*
 * Tracks a kill streak and shows a message in the UI's kill streak text. Once enemiesKilled reads
 * 1, Update starts StreakTimer repeating every killTimer seconds. Each call shows the message for
 * the current count and counts down one step. At zero the streak ends and all state resets.
 */
using UnityEngine;
using UnityEngine.UI;

public class killstreak : MonoBehaviour {

	/// <summary>
	/// Steps left before the streak ends; it is also used as the repeat interval when the timer
	/// starts, when it equals killTimer.
	/// </summary>
	public int countdown;
	public int killTimer = 5; 
	public int enemiesKilled;
	public GameObject killStreakText;
	public FPSPlayer player;
	
	public float hitpoints;

	UIManager _uiManager;
    /// <summary>
    /// Each flag keeps its message from showing more than once per streak, since StreakTimer runs
    /// repeatedly while the count may stay the same.
    /// </summary>
    bool _doneDouble;
    bool _doneTriple;
    bool _doneMulti;
    bool _doneMachine;
    bool _doneCarnage;
    bool _doneSuper;
    bool _doneImpossible;
	
	// Use this for initialization
	void Start () {
		
		player = Locator.Get<FPSPlayer> ();
		countdown = killTimer;

		_uiManager = Locator.Get<UIManager>();
        killStreakText = _uiManager.killStreakText;
    }
	
	// Update is called once per frame
	void Update () {

		hitpoints = player.hitPoints;

		//if the player died during a streak reset the enemies Killed counter back to 0
		if (IsInvoking ("StreakTimer") && hitpoints < 0) {
			// Only the counters are cleared; the repeating StreakTimer keeps running with a full
			// countdown.
			_doneDouble = false;
			_doneTriple = false;
			_doneMulti = false;
			_doneMachine = false;
			_doneCarnage = false;
			_doneSuper = false;
			_doneImpossible = false;
			enemiesKilled = 0;
			countdown = killTimer;
		}

		//if first kill made start killstreak sequence
		if (!IsInvoking ("StreakTimer") && enemiesKilled==1) {
			// With killTimer 5, the first call comes after 5 seconds and the streak lasts five
			// calls, 25 seconds in all.
			InvokeRepeating ("StreakTimer", countdown, countdown);
		} 
	}



	//killstreak timer and kill count display
	void StreakTimer(){
		if (countdown > 0) {
			// Exact counts are matched, so a jump from 1 to 3 kills between calls skips the double
			// kill message.
			if (enemiesKilled == 2 && !_doneDouble == true) {
				killStreakText.SetActive (true);
				killStreakText.GetComponent<Text>().text = "double kill!";
				_doneDouble = true;
			}
				
			if (enemiesKilled == 3 && !_doneTriple == true) {
				if (killStreakText == enabled) {
					killStreakText.SetActive (false);
				}
				killStreakText.SetActive (true);
				killStreakText.GetComponent<Text>().text = "triple kill!";
				_doneTriple = true;
			}

			if (enemiesKilled == 4 && !_doneMulti == true) {
				if (killStreakText == enabled) {
					killStreakText.SetActive (false);
				}
				killStreakText.SetActive (true);
				killStreakText.GetComponent<Text>().text = "multi kill!";
				_doneMulti = true;
			}

			if (enemiesKilled == 5 && !_doneMachine == true) {
				if (killStreakText == enabled) {
					killStreakText.SetActive (false);
				}
				killStreakText.SetActive (true);
				killStreakText.GetComponent<Text>().text = "kill Machine!";
				_doneMachine = true;
			}

			if (enemiesKilled == 6 && !_doneCarnage == true) {
				if (killStreakText == enabled) {
					killStreakText.SetActive (false);
				}
				killStreakText.SetActive (true);
				killStreakText.GetComponent<Text>().text = "carnage";
				_doneCarnage = true;
			}

			if (enemiesKilled == 7 && !_doneSuper == true) {
				if (killStreakText == enabled) {
					killStreakText.SetActive (false);
				}
				killStreakText.SetActive (true);
				killStreakText.GetComponent<Text>().text = "godlike!";
				_doneSuper = true;
			}

			// Any count above seven shares this final message.
			if (enemiesKilled > 7 && !_doneImpossible == true) {
				if (killStreakText == enabled) {
					killStreakText.SetActive (false);
				}
				killStreakText.SetActive (true);
				killStreakText.GetComponent<Text>().text = "impossible!";
				_doneImpossible = true;
			}
		}

		// Decrements on every call, so countdown 5 reaches 0 on the fifth call.
		if ((countdown-=1) == 0) {
			CancelInvoke ("StreakTimer");
			_doneDouble = false;
			_doneTriple = false;
			_doneMulti = false;
			_doneMachine = false;
			_doneCarnage = false;
			_doneSuper = false;
			_doneImpossible = false;
			enemiesKilled = 0;
			countdown = killTimer;
		}
	}
}

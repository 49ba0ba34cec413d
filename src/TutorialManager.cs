/*
 * Runs the tutorial as a chain of stages (look, move, pick up the gun, shoot, kill every enemy)
 * and brings back the gameplay HUD when it ends. Start hides the HUD pieces that the stages reveal
 * later. Update advances a shared timer and drives StateMachine, and each stage method calls
 * NextStage once its goal is met. Every stage before the kill stage also jumps straight to
 * COMPLETE if all enemies are already dead. ForceEndTutorial is reached from skipping, finishing
 * or disabling the component; it restores the HUD and sets COMPLETE, and EndStage then saves
 * completion once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// This class is here to manage all events and animation happening in the tutorial using a state maching pattern.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Objects hidden for the whole tutorial; OnDisable turns each of them back on.
	/// </summary>
	public GameObject[] OriginalDeactivate;

	//Object References
	public FPSPlayer player;
	public Stats[] enemies;
	public GameObject TutorialCanvas;
	public GameObject TutorialGun;
	public TextOrImageFader LookTutorial;
	public TextOrImageFader MovementTutorial;
	public GameObject[] GrabWeaponTutorial;
	public GameObject[] ShootTutorial;
	public Image EndTutorialObj;
	//End

	//Stage stuff and timing
	private TutorialStage stage;
	private Vector3 lastMouseRotation;
	private Vector3 playerStartPosition;
	private float timer;
	private bool bTimerStarted;
	//End

	//Gameplay
	[HideInInspector]
	public bool finished;
	private bool playerHasMoved;
	private UIManager manager;
	private UIGamePlay gameplay;
	private UIInformationManager info;
	private bool bSkipped;
	private bool bFirstTutorialPassed = true;
	//End

	public enum TutorialStage
	{
		/// <summary>
		/// NextStage advances by adding one to the enum, so the members must stay in play order
		/// with COMPLETE last.
		/// </summary>
		LOOK,
		Movement,
		Firing,
		Kill,
		COMPLETE
	};

	private void Awake()
	{
		Locator.Add(this, true);
	}

	// Use this for initialization
	void Start()
	{
		manager = Locator.Get<UIManager>();
		gameplay = Locator.Get<UIGamePlay>();

		player = Locator.Get<FPSPlayer>();

		info = UIInformationManager.Instance;

		gameplay.cubePanel.SetActive(false);
		gameplay.pauseButtonGameObject.SetActive(false);

		gameplay.crosshairs.gameObject.SetActive(false);

		// Read here so the analytics event can tell a replay from a first run; the same flag also
		// picks the scene loaded when the tutorial ends.
		finished = Data.FinishedTutorial();

		if (finished == true)
		{
			Analytics.CustomEvent("ReplayingTutorial", new Dictionary<string, object>());
		}
		else
		{
			Analytics.CustomEvent("TutorialStarted", new Dictionary<string, object>());
		}

		LookTutorial.gameObject.SetActive(true);

		for (int i = 0; i < OriginalDeactivate.Length; i++)
			OriginalDeactivate[i].SetActive(false);

		gameplay.joystick.gameObject.SetActive(false);
		gameplay.firePanel.gameObject.SetActive(false);

		info.m_LevelText.transform.parent.gameObject.SetActive(false);
		info.m_EnemyText.transform.parent.gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		// gameplay stays null until Start has run, so it is checked before use here.
		if (gameplay)
		{
			gameplay.crosshairs.gameObject.SetActive(true);
			gameplay.cubePanel.SetActive(true);
		}

		for (int i = 0; i < OriginalDeactivate.Length; i++)
			OriginalDeactivate[i].SetActive(true);

		ForceEndTutorial();
	}

	/// <summary>
	/// A null entry counts as dead, and an empty array returns true, so a scene with no enemies
	/// reaches COMPLETE at the first stage check.
	/// </summary>
	private bool AreAllDead()
	{
		for (int i = 0; i < enemies.Length; i++)
		{
			if (enemies[i] != null && enemies[i].Health > 0)
			{
				return false;
			}
		}

		return true;
	}

	private void Update()
	{
		// While the loader is visible the tutorial does nothing; once it hides, the gameplay UI and
		// tutorial canvas are shown every frame, and the skip button until the tutorial is complete.
		if (manager && manager.Loader)
		{
			if (manager.Loader.gameObject.activeSelf)
			{
				return;
			}

			gameplay.gameObject.SetActive(true);
			TutorialCanvas.SetActive(true);

			info.SkipTutorialButton.SetActive(stage != TutorialStage.COMPLETE);
		}

		// The baseline rotation is taken once, at 2 s, and stages are checked only from 3 s on;
		// COMPLETE runs every frame whatever the timer.
		timer = Mathf.Min(timer + Time.deltaTime, 3.5f);

		if (timer >= 2.0f && !bTimerStarted)
		{
			bTimerStarted = true;
			// bTimerStarted is never reset, so this baseline is recorded only once, for the look
			// stage.
			lastMouseRotation = player.transform.rotation.eulerAngles;
		}

		if (timer >= 3.0f || stage == TutorialStage.COMPLETE)
			StateMachine();
	}

	private void StateMachine()
	{
		switch (stage)
		{
			case TutorialStage.LOOK:
				LookStage();
				break;
			case TutorialStage.Movement:
				MovementStage();
				break;
			case TutorialStage.Firing:
				FiringStage();
				break;
			case TutorialStage.Kill:
				KillStage();
				break;
			case TutorialStage.COMPLETE:
				EndStage();
				break;
		}
	}

	//--------------------------------------------------------------------------

	private void LookStage()
	{
		// Yaw must move more than 10 degrees, or camera pitch more than 1.5, from the baseline.
		// Euler angles wrap at 360, so a turn from 355 to 5 reads as a difference of 350 and also
		// passes.
		if ((Mathf.Abs(player.transform.rotation.eulerAngles.y - lastMouseRotation.y) > 10.0f ||
			Mathf.Abs(Camera.main.transform.rotation.eulerAngles.x - lastMouseRotation.x) > 1.5f) &&
			LookTutorial.bFadingOut == false)
		{
			LookTutorial.FadeOut();
		}
		else if (LookTutorial.bFadingOut && LookTutorial.gameObject.activeSelf == false)
		{
			gameplay.joystick.gameObject.SetActive(true);
			gameplay.joystick.SetColor(Color.red);

			playerHasMoved = false;
			MovementTutorial.gameObject.SetActive(true);

			playerStartPosition = player.transform.position;

			NextStage();
		}

		if (AreAllDead())
		{
			EndTutorialObj.gameObject.SetActive(true);
			stage = TutorialStage.COMPLETE;
		}
	}

	//--------------------------------------------------------------------------

	private void MovementStage()
	{
		// Squared distance is compared, so a value above 10 means the player has moved more than
		// about 3.16 units from the stage's start point.
		if (playerHasMoved == false && Vector3.SqrMagnitude(player.transform.position - playerStartPosition) > 10.0f)
		{
			playerHasMoved = true;
		}

		if (playerHasMoved && MovementTutorial.bFadingOut == false)
		{
			MovementTutorial.FadeOut();
		}
		else if (MovementTutorial.bFadingOut && MovementTutorial.gameObject.activeSelf == true)
		{
			playerHasMoved = false;
			gameplay.joystick.SetColor(Color.white);

			for (int i = 0; i < GrabWeaponTutorial.Length; i++)
				GrabWeaponTutorial[i].SetActive(true);

			NextStage();
		}

		if (AreAllDead())
		{
			EndTutorialObj.gameObject.SetActive(true);
			stage = TutorialStage.COMPLETE;
		}
	}

	//-------------------------------------------------------------------------

	private void FiringStage()
	{
		// The stage waits until the player's weapon reports more than one bullet per clip. It then
		// removes the grab prompts and the pickup gun and shows the fire button in red along with
		// the crosshairs.
		if (player.WeaponBehaviorComponent.bulletsPerClip > 1)
		{
			for (int i = 0; i < GrabWeaponTutorial.Length; i++)
			{
				if (GrabWeaponTutorial[i])
					GrabWeaponTutorial[i].SetActive(false);
			}

			if (TutorialGun)
				Destroy(TutorialGun);

			gameplay.firePanel.gameObject.SetActive(true);
			gameplay.fireButtonImage.color = Color.red;

			for (int i = 0; i < ShootTutorial.Length; i++)
			{
				if (ShootTutorial[i])
					ShootTutorial[i].SetActive(true);
			}

			gameplay.crosshairs.gameObject.SetActive(true);

			NextStage();
		}

		if (AreAllDead())
		{
			EndTutorialObj.gameObject.SetActive(true);
			stage = TutorialStage.COMPLETE;
		}
	}

	//------------------------------------------------------------------------

	private void KillStage()
	{
		if (AreAllDead())
		{
			for (int i = 0; i < ShootTutorial.Length; i++)
			{
				if (ShootTutorial[i])
					ShootTutorial[i].SetActive(false);
			}

			// Zeroing the timer does not delay the end, because Update runs StateMachine on
			// COMPLETE at any timer value.
			timer = 0.0f;

			gameplay.fireButtonImage.color = Color.white;

			stage = TutorialStage.COMPLETE;
		}
	}

	//------------------------------------------------------------------------

	private void EndStage()
	{
		// EndStage runs every frame once the stage is COMPLETE. This flag limits saving completion
		// and showing the end banner to the first call. A skip suppresses the banner.
		if (bFirstTutorialPassed == true)
		{
			info.SkipTutorialButton.SetActive(false);

			finished = true;
			Data.FinishedTutorial(true);

			if (bSkipped == false)
				EndTutorialObj.gameObject.SetActive(true);

			bFirstTutorialPassed = false;
		}
	}

	//------------------------------------------------------------

	private void NextStage()
	{
		// With the timer back at zero, each new stage waits 3 seconds before Update checks its
		// goal.
		stage = stage + 1;
		timer = 0.0f;
	}

	//------------------------------------------------------------

	public void ForceEndTutorial()
	{
		// Each reference is null-checked because this also runs from OnDisable, where Start may
		// not have set them.
		if (gameplay)
		{
			gameplay.joystick.gameObject.SetActive(true);
			gameplay.joystick.SetColor(Color.white);

			gameplay.firePanel.SetActive(true);
			gameplay.fireButtonImage.color = Color.white;

			gameplay.pauseButtonGameObject.SetActive(true);
		}

		if (info)
		{
			info.m_LevelText.transform.parent.gameObject.SetActive(true);
			info.m_EnemyText.transform.parent.gameObject.SetActive(true);
		}

		if (LookTutorial)
		{
			LookTutorial.gameObject.SetActive(false);
		}

		if (MovementTutorial)
		{
			MovementTutorial.gameObject.SetActive(false);
		}

		for (int i = 0; i < GrabWeaponTutorial.Length; i++)
		{
			if (GrabWeaponTutorial[i])
				GrabWeaponTutorial[i].SetActive(false);
		}


		for (int i = 0; i < ShootTutorial.Length; i++)
		{
			if (ShootTutorial[i])
				ShootTutorial[i].SetActive(false);
		}

		// Marks the session as a replay and puts the timer past 3 s. With the stage at COMPLETE,
		// EndStage saves completion on the next update if the component is still enabled.
		Data.ReplayingTutorial(true);
		timer = 4.0f;
		stage = TutorialStage.COMPLETE;
	}

	public void FinishedTutorial()
	{
		Analytics.CustomEvent("TutorialFinished", new Dictionary<string, object>());

		// Read before ForceEndTutorial, which sets the replay flag to true. Menu loads only when
		// finished is false and the flag was already set. For example, finished false with
		// wasReplaying true gives Menu; any other pair gives LevelSelect.
		var wasReplaying = Data.ReplayingTutorial();

		ForceEndTutorial();
		UIManager.LoadScene(finished || !wasReplaying ? "LevelSelect" : "Menu");
	}

	//------------------------------------------------------------

	public void Skip()
	{
		Analytics.CustomEvent("TutorialSkipped", new Dictionary<string, object>());

		bSkipped = true;

		var wasReplaying = Data.ReplayingTutorial();

		ForceEndTutorial();
		UIManager.LoadScene(finished || !wasReplaying ? "LevelSelect" : "Menu");
	}

	/// <summary>
	/// Unlike Skip, this ends the tutorial in place without loading another scene.
	/// </summary>
	public void SkipWithBackButton()
	{
		Analytics.CustomEvent("TutorialSkipped", new Dictionary<string, object>());

		bSkipped = true;
		ForceEndTutorial();
	}
}

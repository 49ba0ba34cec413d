/*
 * Settings popup that registers with BackButton while shown, handles pause and camera touch input
 * when it closes, and switches the FPS display through a two-image toggle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour, IPopup
{
	[Serializable]
	public struct ToggleButton
	{
		[SerializeField]
		private bool on;

		[SerializeField]
		private Image left;

		[SerializeField]
		private Image right;

		[SerializeField]
		private Sprite onSprite;

		[SerializeField]
		private Sprite offSprite;

		public bool On => on;

		public void Initialize()
		{
			TurnOn(value: false);
		}

		public void Press()
		{
			TurnOn(!on);
		}

		/// <summary>
		/// When on, the left image shows onSprite and the right shows offSprite; when off, the two
		/// are swapped.
		/// </summary>
		public void TurnOn(bool value)
		{
			on = value;
			left.sprite = (on ? onSprite : offSprite);
			right.sprite = (on ? offSprite : onSprite);
		}
	}

	public bool m_RateUsClicked;

	public GameObject m_CameraMoveTouch;

	public GameObject MyPauseCanvas;

	public GameObject rateUsButton;

	public GameObject privacyPolicyButton;

	public Text m_SettingsText;

	public Text m_FpsText;

	[SerializeField]
	private ToggleButton toggleButton;

	private void Awake()
	{
	}

	private void Start()
	{
		toggleButton.Initialize();
	}

	private void OnEnable()
	{
		BackButton.AddPopup(this);
		m_RateUsClicked = false;
		m_CameraMoveTouch.SetActive(value: false);
	}

	private void OnDisable()
	{
		BackButton.RemovePopup(this);
		// Time scale and camera touch are restored only on the menu scene; after a rate-us click,
		// a paused game stays paused.
		if (SceneManagement.MenuIndex == SceneManagement.Index)
		{
			if (Time.timeScale == 0f && !m_RateUsClicked)
			{
				Time.timeScale = 1f;
			}
			m_CameraMoveTouch.SetActive(value: true);
		}
	}

	public void RemovePopup()
	{
		CloseButtonClicked();
	}

	public void RateUsClicked()
	{
		m_RateUsClicked = true;
	}

	public void CloseButtonClicked()
	{
		base.gameObject.SetActive(value: false);
		// The pause canvas comes back only when the current scene is a level.
		MyPauseCanvas.SetActive(SceneManagement.IsLevel);
	}

	public void ToggleFPS()
	{
		LaunchController launchController = Locator.Get<LaunchController>();
		// If no LaunchController is found, or it has no FPSDisplay, the toggle keeps its current
		// state.
		if (!launchController)
		{
			return;
		}
		FPSDisplay fpsDisplay = launchController.GetComponent<FPSDisplay>();
		if (fpsDisplay)
		{
			toggleButton.Press();
			fpsDisplay.enabled = toggleButton.On;
		}
	}
}

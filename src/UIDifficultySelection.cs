/*
 * Popup shown before a level, where the player picks a difficulty and then starts or leaves. Open
 * reads the level index and fills the title, mission text, reward text and weapon image before
 * activating the object. Activation runs OnEnable, which hooks the play and close buttons,
 * reapplies the saved difficulty and registers with the back button. OnDisable undoes those hooks
 * and the registration. Each difficulty button stands for the mode equal to its array position.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIDifficultySelection : MonoBehaviour, IPopup
{
	int m_LevelIndex;
	DynamicDifficultyManager m_Dda;

	[SerializeField] Text title;
	[SerializeField] Text content1;
	[SerializeField] Text content2;
	[SerializeField] Image imageWeapon;
	[SerializeField] UIButton playButton;
	[SerializeField] UIButton closeButton;
	[SerializeField] UIDifficultyButton[] difficultyButton;
	[SerializeField, HideInInspector] UIWeaponReward weaponReward;

	public UIWeaponReward WeaponReward { get { return weaponReward; } }
	void Start()
	{
		AddListeners();
	}

	void OnEnable()
	{
		playButton.up += Play;
		closeButton.up += Close;

		SetMode(Data.DifficultySelected());

		BackButton.AddPopup(this);
	}

	void OnDisable()
	{
		playButton.up -= Play;
		closeButton.up -= Close;

		BackButton.RemovePopup(this);
	}

	public void RemovePopup()
	{
		Close();
	}

	void Close()
	{
		gameObject.SetActive(false);
		UIManager.LoadScene("Menu");
	}

	public void SetMode(int mode)
	{
		if (!m_Dda)
		{
			m_Dda = Locator.Get<DynamicDifficultyManager>();
		}

		m_Dda.DifficultySelected(mode);

		// Only the button lookup passes the mode through IndexUtility.Clamp; the difficulty
		// manager and Data receive it unchanged.
		difficultyButton[IndexUtility.Clamp(difficultyButton, mode)].Select();

		Data.DifficultySelected(mode);
	}

	public void Open()
	{
		m_LevelIndex = SceneManagement.LevelIndex;

		SetTitle();
		SetDescription1();
		SetDescription2();
		SetImageWeapon();

		gameObject.SetActive(true);
	}

	void SetTitle()
	{
		// m_LevelIndex is zero-based: index 0 shows Level 1, and Play then loads the scene Level1.
		title.text = string.Format("Level {0}", m_LevelIndex + 1);
	}

	void SetDescription1()
	{
		content1.text = string.Format("Mission: Defeat {0}  enemies", TimeManager.Enemies(m_LevelIndex));
	}

	void SetDescription2()
	{
		if (Data.WeaponUnlocked(weaponReward.GetElement(m_LevelIndex).id))
		{
			content2.text = "You have already unlocked the permanent weapon";
		}
		else
		{
			content2.text = string.Format("Finish mission within {0} and get this permanent weapon", TimeManager.FormatTimeRequire(m_LevelIndex));
		}
	}

	void SetImageWeapon()
	{
		imageWeapon.sprite = WeaponReward.GetSprite(m_LevelIndex);
	}

	void AddListeners()
	{
		for (int i = 0; i < difficultyButton.Length; i++)
		{
			// Copied on each iteration so every lambda keeps its own index instead of sharing the
			// loop variable.
			int mode = i;
			difficultyButton[i].AddOnUp(() => SetMode(mode));
		}
	}

	public void Play()
	{
		gameObject.SetActive(false);
		UIManager.LoadScene(string.Format("Level{0}", m_LevelIndex + 1));
	}
}

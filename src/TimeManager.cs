/*
 * Holds target times, enemy counts and weapon-unlock data for six levels, reached through a static
 * instance set by the first Awake. The static helpers read that instance, so Awake must have run
 * first. Won-weapon flags are loaded from PlayerPrefs keys WeaponWon0 to WeaponWon5 and default to
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeManager : MonoBehaviour
{
	public int[] m_MinutesToBeat = new int[6];
	public int[] m_SecondsToBeat = new int[6];
	public int[] m_EnemiesInLevel = new int[6];
	public WeaponID[] unlockableWeapon;
	public int[] m_WeaponsWon;
	public int m_MinutesToTest;
	public int m_SecondsToTest;
	public int m_LevelIndex;
	
	static TimeManager instance;

	public static TimeManager Instance
	{
		get 
		{
			return instance;
		}
	}

	void Awake()
	{
		// Only the first instance is stored. Later ones still reset their own arrays but are not
		// reachable through Instance.
		if (instance == null)
		{
			instance = this;
		}
		
		unlockableWeapon = new WeaponID[6];
		m_WeaponsWon = new int[6];
		SetWeaponsWon();
	}

	public void SetMinutes(int index, int value)
	{
		m_MinutesToBeat[index] = value;
	}
	
	public void SetSeconds(int index, int value)
	{
		m_SecondsToBeat[index] = value;
	}

	public void SetWeaponWonID(int index, WeaponID id)
	{
		unlockableWeapon[index] = id;
	}
	
	public void SetEnemies(int index, int value)
	{
		m_EnemiesInLevel[index] = value;
	}

	public void SetWeaponsWon()
	{
		for (int i = 0; i < 6; ++i)
		{
			if (PlayerPrefs.HasKey("WeaponWon" + i.ToString()))
				m_WeaponsWon[i] = PlayerPrefs.GetInt("WeaponWon" + i.ToString());
			else
				m_WeaponsWon[i] = 0;
		}
	}

	public bool CompletedInTime()
	{
		if (SceneManagement.IsTutorial)
			return false;
		// The time must be strictly faster than the target: against a 2:30 target, 2:30 returns
		// false and 2:29 returns true. Tutorials always return false.
		if (m_MinutesToBeat[m_LevelIndex] > m_MinutesToTest)
			return true;
		else if (m_MinutesToBeat[m_LevelIndex] == m_MinutesToTest)
		{
			if (m_SecondsToBeat[m_LevelIndex] > m_SecondsToTest)
			{
				return true;
			}
		}
		
		return false;
	}

	public static string FormatTimeRequire(int level)
	{
		var minString = Instance.m_MinutesToBeat[level].ToString();
		var secs = Instance.m_SecondsToBeat[level];

		var secString = string.Format(secs > 9 ? "{0}" : "0{0}", secs);
		return string.Format("{0}:{1}", minString, secString);
	}

	public static int Enemies(int level)
	{
		return Instance.m_EnemiesInLevel[level];
	}
	
}

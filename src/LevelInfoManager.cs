/*
 * Fills the level info panel for a 1-based level number: name, enemy count, the time needed to
 * earn the permanent weapon, that weapon's locked or unlocked sprite, and whether the difficulty
 * and next controls show. Every per-level array, here and in TimeManager and PlayerWeaponSettings,
 * is read at level minus 1. SetInfo does nothing but log when TimeManager.Instance is absent.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelInfoManager : MonoBehaviour
{
  [SerializeField]
  private Text levelNameTxt;
  [SerializeField]
  private Text missionDescriptionTxt;
  [SerializeField]
  private string[] levelsNameList;
  [Header("Permanent weapon")]
  [SerializeField]
  private Text permanentWeaponTxt;
  [SerializeField]
  private Image permanentWeaponImg;
  [SerializeField]
  private Sprite[] lockedWeaponsSprites;
  [SerializeField]
  private Sprite[] unlockedWeaponsSprites;
  [Header("Difficulty and next button parents")]
  [SerializeField]
  private GameObject difficulty;
  [SerializeField]
  private GameObject nextBtn;
  [SerializeField]
  private PlayerWeaponSettings playerWeaponSettings;
  private int currentLevel;

  public void SetInfo(int level, bool isLocked)
  {
    if (TimeManager.Instance)
    {
      this.currentLevel = level;
      this.levelNameTxt.text = this.levelsNameList[level - 1];
      this.missionDescriptionTxt.text = "Defeat " + TimeManager.Instance.m_EnemiesInLevel[level - 1] + " enemies";
      // Seconds are padded to two digits, so 5 shows as 05 and 2 minutes 5 seconds reads 2:05.
      int seconds = TimeManager.Instance.m_SecondsToBeat[level - 1];
      string secondsText;
      if (seconds == 0)
      {
        secondsText = "00";
      }
      else
      {
        secondsText = TimeManager.Instance.m_SecondsToBeat[level - 1].ToString("00");
      }
      this.permanentWeaponTxt.text = "Finish the mission within " + TimeManager.Instance.m_MinutesToBeat[level - 1]
        + ":" + secondsText + " minutes and get this permanent weapon.";
      this.UpdateWeaponImage();
      // Runs after the level name is set, because the locked state appends its suffix to that
      // name.
      this.SetLockedState(isLocked);
    }
    else
    {
      Debug.LogFormat("<Color=blue>You need to run from menu level</Color>");
    }
  }

  private void UpdateWeaponImage()
  {
    WeaponID unlockable = this.playerWeaponSettings.Unlockables[this.currentLevel - 1];

    // The locked and unlocked sprite arrays are parallel to Unlockables, with one entry per level.
    if (Data.WeaponUnlocked(unlockable))
    {
      this.permanentWeaponImg.sprite = this.unlockedWeaponsSprites[this.currentLevel - 1];
    }
    else
    {
      this.permanentWeaponImg.sprite = this.lockedWeaponsSprites[this.currentLevel - 1];
    }
  }

  private void SetLockedState(bool isLocked)
  {
    if (isLocked)
    {
      this.difficulty.SetActive(false);
      this.nextBtn.SetActive(false);
      this.levelNameTxt.text = this.levelsNameList[this.currentLevel - 1] + " - Locked";
    }
    else
    {
      // The unlocked branch does not reset the name; SetInfo has already written the plain name.
      this.difficulty.SetActive(true);
      this.nextBtn.SetActive(true);
    }
  }
}

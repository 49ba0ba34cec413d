/*
 * Makes a clickable level object that loads its scene only when the level is unlocked, choosing a
 * synchronous or asynchronous load from the UnityPro preference.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
  private UIManager uiManager;
  private LaunchController launchController;
  public string LevelToLoad;
  public float offsetx;
  public float offsety;
  private Vector3 offset;
  private Vector3 labelPosition;
  public GUIStyle LevelStyle;
  private int levelIndex;
  private bool UnityPro;


  private void Start()
  {
    this.launchController = Locator.Get<LaunchController>();
    this.uiManager = Locator.Get<UIManager>();
    // A missing UnityPro key reads as 0, so loading falls back to the synchronous path.
    if (PlayerPrefs.GetInt("UnityPro") == 1)
      this.UnityPro = true;
    if (PlayerPrefs.GetInt("UnityPro") == 0)
      this.UnityPro = false;
    // These overwrite any offsets set in the inspector.
    this.offsetx = -0.7f;
    this.offsety = -0.4f;
    // Without a set LevelToLoad, the object's own name is used as the scene name.
    if (string.IsNullOrEmpty(this.LevelToLoad))
      this.LevelToLoad = this.gameObject.transform.name;
    // Font size scales with screen width, so a width of 1080 pixels gives 108.
    this.LevelStyle.fontSize = Screen.width / 10;
    this.LevelStyle.font = (Font) Resources.Load("Minecrafter");
    this.LevelStyle.font = (Font) Resources.Load("Minecrafter");
    this.LevelStyle.normal.textColor = Color.white;
  }

  private void OnMouseDown()
  {
    if (!this.launchController)
      return;
    // Only the final character is parsed, so the number must be a single digit; a non-digit makes
    // int.Parse throw.
    char lastChar = this.gameObject.transform.name[this.gameObject.transform.name.Length - 1];
    // Example: name "Level2" checks "levelUnlocked2", the key that the level select reads.
    int levelNumber = int.Parse(lastChar.ToString());
    // Level 1 always passes; every other level needs its unlocked flag set to 1.
    if (PlayerPrefs.GetInt("levelUnlocked" + levelNumber.ToString()) != 1 && lastChar != '1')
      return;
    // Without UnityPro the scene loads through SceneManagement.Load and the method returns;
    // otherwise it loads asynchronously through the UIManager's loader.
    if (!this.UnityPro)
      SceneManagement.Load(this.LevelToLoad);
    if (!this.UnityPro)
      return;
    this.uiManager.Loader.LoadAsync(this.LevelToLoad);
  }
}

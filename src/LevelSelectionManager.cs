/*
 * On scene start, when the ComesFromMenu pref is 1, waits 0.1 seconds and then selects the level
 * stored in LevelToZoom.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectionManager : MonoBehaviour
{
    [SerializeField] private LevelSelected[] levelSelectedList;
    private float cooldown;
    private int FromLevelToZoom;
    void Start()
    {
        if (PlayerPrefs.GetInt("ComesFromMenu") == 1)
        {
            cooldown = 0.1f;
            FromLevelToZoom = PlayerPrefs.GetInt("LevelToZoom");
            StartCoroutine("ZoomInToLevel");
        }
    }
    IEnumerator ZoomInToLevel()
    {
        yield return new WaitForSeconds(cooldown);
        // Only levels 1 to 6 are accepted. Level n uses list entry n-1 (for example, 3 uses index
        // 2), so the list needs at least n entries.
        if (FromLevelToZoom > 0 && FromLevelToZoom < 7)
        {
            levelSelectedList[FromLevelToZoom - 1].SetLevelSelected(FromLevelToZoom);
        }
    }
}

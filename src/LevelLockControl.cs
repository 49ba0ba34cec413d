/*
 * Hides level lock objects after a change flag in PlayerPrefs is raised. Start raises the flag,
 * and Update then scans once: it deactivates each lock whose level is unlocked, then clears the
 * flag so the scan stops until something sets it again.
 */
using UnityEngine;

public class LevelLockControl : MonoBehaviour
{
    private LaunchController launchController;
    public GameObject[] locks;
    void Start()
    {
        launchController = Locator.Get<LaunchController>();
        PlayerPrefs.SetInt("locksChanged", 1);
    }
    void Update()
    {
        // The controller is looked up only in Start. If none was found, every Update returns here
        // and no lock is ever hidden.
        if (!launchController)
        {
            return;
        }

        if (PlayerPrefs.GetInt("locksChanged") == 1)
        {
            for (int i = 0; i < locks.Length; i++)
            {
                // Lock i reads levelUnlocked(i+1), e.g. i=1 reads levelUnlocked2; lock 0 always opens.
                if (PlayerPrefs.GetInt("levelUnlocked" + (i + 1)) == 1 || i == 0)
                {
                    locks[i].SetActive(false);
                }
            }
            PlayerPrefs.SetInt("locksChanged", 0);
        }
    }    
}

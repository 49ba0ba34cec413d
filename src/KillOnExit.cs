/*
 * When the player leaves this trigger, notifies the save-life button that the player is falling
 * and shows the save prompt.
 */
using UnityEngine;

public class KillOnExit : MonoBehaviour {

    UIManager _uiManager;

    // Use this for initialization
    void Start()
    {
        _uiManager = Locator.Get<UIManager>();
    }

    void OnTriggerExit(Collider o)
    {
        if(o.CompareTag("Player") && _uiManager)
        {
            _uiManager.m_SaveLifeButton.FallingDown();
            _uiManager.saveMe.gameObject.SetActive(true);
        }
    }
}

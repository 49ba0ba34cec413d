/*
 * Kill trigger: an enemy that enters it is sent a "Die" message. When the player enters, and both
 * the player and the UIManager were found in Start, it runs the falling-down handling on the
 * save-life button and shows the save-me popup.
 */
using UnityEngine;


public class Death : MonoBehaviour {
    UIManager       m_UiManager;
    public float    damage;
    public string   methodName = "Damage";
    CharacterDamage m_characterDamage;
    int  deathAmount;
    FPSPlayer m_player;

    // Use this for initialization
    void Start() {
        m_UiManager = Locator.Get<UIManager>();
        m_player    = Locator.Get<FPSPlayer>();
    }

    public void OnTriggerEnter(Collider o) {
        if (o.CompareTag("Enemy")) {
            // DontRequireReceiver lets an enemy without a Die method enter without raising an
            // error.
            o.SendMessage("Die", SendMessageOptions.DontRequireReceiver);
        }

        if (o.CompareTag("Player")) {
            if(m_player && m_UiManager) {
                m_UiManager.m_SaveLifeButton.FallingDown();
                m_UiManager.saveMe.gameObject.SetActive(true);
                Debug.LogFormat(o, "<color=blue> Save popup actived it due to falling </color>");
            }
        }
    }
}

/*
 * Holds scene references to the HUD's buttons, joystick and crosshair images for other gameplay
 * code to switch, and can show or hide all of its configured popups in one call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The gameplay HUD: controls, crosshairs and the in-game popups. Registers with Locator when it
/// wakes.
/// </summary>
public class UIGamePlay : MonoBehaviour
{
    public GameObject runButton;
    public GameObject staminaButton;
    public GameObject jumputton;
    public GameObject weaponswap1;
    public GameObject weaponswap2;
    public GameObject zoomButton1;
    public GameObject zoomButton2;
    public GameObject strafearrows;
    public GameObject crosshairsAim;
    public GameObject cubePanel;
    public GameObject pauseButtonGameObject;
    public GameObject firePanel;
    public Image crosshairs;
    public Image tapIcon;
    public Image fireButtonImage;
    public Joystick joystick;

    /// <summary>
    /// Starts as an empty array, so ActiveAllPopups does nothing until popups are assigned in the
    /// inspector.
    /// </summary>
    [SerializeField]
    private GameObject[] popups = new GameObject[0];

    void Awake()
    {
        Locator.Add(this, true);
    }

    /// <summary>
    /// Applies the same state to every popup, for example hiding them all at once.
    /// </summary>
    public void ActiveAllPopups(bool active)
    {
        for (int i = 0; i < popups.Length; i++)
        {
            popups[i].SetActive(active);
        }
    }
}

/*
 * Serializable pair of UI references for one weapon's image and ammo text.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WeaponSelectionObj
{
    public Image WeaponImg;
    public Text WeaponAmmo;
}

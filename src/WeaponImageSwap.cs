/*
 * Sets this object's Image sprite to the colour or grey sprite at m_Index, chosen by
 * m_WeaponUnlocked, each time SetWeapon is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponImageSwap : MonoBehaviour
{
    public int m_Index;
    public bool m_WeaponUnlocked;
    public Sprite[] m_Grey;
    public Sprite[] m_Colour;

    public void SetWeapon()
    {
        if (m_WeaponUnlocked)
            GetComponent<Image>().sprite = m_Colour[m_Index];
        else
            GetComponent<Image>().sprite = m_Grey[m_Index];
    }
}

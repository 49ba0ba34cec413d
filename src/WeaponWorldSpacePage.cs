using System;
using UnityEngine;

/// <summary>
/// The shop's row of weapons in world space. Scrolling moves the selection one weapon along the row,
/// lays the row out around it and reports the newly selected weapon.
/// </summary>
public class WeaponWorldSpacePage : MonoBehaviour
{
    [SerializeField]
    private UIWeapon[] weapons;
    [SerializeField]
    private float spacing = 2f;

    private int selectedWeaponIndex;

    public event Action<UIWeapon> onWeaponSelected;

    public UIWeapon Selected
    {
        get { return weapons[selectedWeaponIndex]; }
    }

    public int SelectedWeaponIndex
    {
        get { return selectedWeaponIndex; }
    }

    private void Start()
    {
        Select(0);
    }

    /// <summary>
    /// Each weapon's lock shows its saved state when the page opens.
    /// </summary>
    private void OnEnable()
    {
        foreach (UIWeapon weapon in weapons)
        {
            weapon.ActiveLock();
        }
    }

    public void ScrollLeft()
    {
        Select(Mathf.Min(selectedWeaponIndex + 1, weapons.Length - 1));
    }

    public void ScrollRight()
    {
        Select(Mathf.Max(selectedWeaponIndex - 1, 0));
    }

    private void Select(int index)
    {
        selectedWeaponIndex = index;

        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].localPosition = new Vector3((i - index) * spacing, 0f, 0f);
        }

        if (onWeaponSelected != null)
        {
            onWeaponSelected(Selected);
        }
    }
}

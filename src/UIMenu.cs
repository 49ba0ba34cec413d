using UnityEngine;

/// <summary>
/// The main menu root. It registers when it wakes, so it is found again while hidden.
/// </summary>
public class UIMenu : MonoBehaviour
{
    void Awake()
    {
        Locator.Add(this, true);
    }
}

/*
 * Handles the back action: Escape calls Press, which closes the newest registered popup first.
 * With no popups it leaves a level or known screen for Menu, or quits from Menu.
 */
using UnityEngine.Advertisements;
using System.Collections.Generic;
using UnityEngine;

public static class BackButton
{
    private static List<IPopup> popups = new List<IPopup>();
    /// <summary>
    /// Indexes the last element, so it throws on an empty list and is read only after the Count
    /// check.
    /// </summary>
    private static IPopup DisplayedPopup { get { return popups[popups.Count-1]; } }

    /// <summary>
    /// A plain static method, so it runs only when something calls it each frame; GetKeyUp fires
    /// once per release.
    /// </summary>
    public static void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Press();
        }
    }

    public static void Press()
    {
        if (popups.Count > 0)
        {
            // Each press closes only one popup.
            DisplayedPopup.RemovePopup();
            return;
        }

        if (SceneManagement.IsLevel)
        {
            SceneManagement.Load("Menu");
            return;
        }        

        // Scene names not listed here do nothing.
        switch (SceneManagement.Name)
        {
            case "Menu": Application.Quit(); break;
            case "Tutorial":
                var tutorialManager = Locator.Get<TutorialManager>();
                // The tutorial is skipped only when a manager is found, but Menu loads either way.
                if (tutorialManager)
                {
                    tutorialManager.SkipWithBackButton();
                }
                SceneManagement.Load("Menu"); break;
            case "LevelSelect": SceneManagement.Load("Menu"); break;

            case "WeaponUpgrade":
                var screen = Locator.Get<UIWeaponUpgradeScreen>();
                screen.Close();
                SceneManagement.Load("Menu");
                break;
        }
    }

    public static void AddPopup(IPopup value)
    {
        popups.Add(value);
    }

    public static void RemovePopup(IPopup value)
    {
        popups.Remove(value);
    }
}

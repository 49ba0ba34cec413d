/*
 * Runs the out-of-cubes popup. Its close button hides the popup and refreshes the upgrade screen.
 * Its video button logs an event, shows an ad, grants the screen's RewardedCubes amount, then
 * closes the same way. Handlers are attached in OnEnable and removed in OnDisable, so reopening
 * does not stack them.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWeaponUpgradePopup : MonoBehaviour {

    [SerializeField]
    private UIButton closeButton;
    [SerializeField]
    private UIButton wacthVideosButton;
    [SerializeField]
    private Animator currencyAnimator;

	void OnEnable () {
        closeButton.up += Close;
        wacthVideosButton.up += ShowAd;
    }

    void OnDisable() {
        closeButton.up -= Close;
        wacthVideosButton.up -= ShowAd;
    }

    private void Close() {
        gameObject.SetActive(false);
        UIWeaponUpgradeScreen weaponUpgradeScreen = Finder.Get<UIWeaponUpgradeScreen>();
        WeaponWorldSpacePage page = Finder.Get<WeaponWorldSpacePage>();
        // Re-running the selection refresh lets the slots and buy buttons reflect the balance
        // after the popup.
        weaponUpgradeScreen.UpdateSelectedWeapon(page.Selected);
    }

    private void ShowAd() {
        UIWeaponUpgradeScreen weaponUpgradeScreen = Finder.Get<UIWeaponUpgradeScreen>();
        PlayEventLogs();
        AdCentral.ShowAd("Ad5Death");
        // Cubes are credited right after the ad call returns.
        BlockCurrency.Add(weaponUpgradeScreen.RewardedCubes);

        weaponUpgradeScreen.UpdateBlockCurrencyText();

        Close();
        currencyAnimator.SetTrigger("Play");
    }

    private void PlayEventLogs() {
        UnityEngine.Analytics.Analytics.CustomEvent("WeaponUpgradesFreeCubesPopUp", 
                                                    new Dictionary<string, object>());
    }
}

/*
 * Drives the single buy-upgrade button for the selected weapon. It offers the first slot, in array
 * order, that is still locked and shows that slot's title and cost. It then wires the button to
 * the upgrade screen's ToggleUpgrade, which buys the attachment when it is not yet owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpgradeSlotManager : MonoBehaviour {

    [SerializeField]
    private UIUpgradeSlot[] slots;
    [SerializeField]
    private Text buyUpgradeButtonText;
    [SerializeField]
    private Text buyUpgradeButtonCostText;
    [SerializeField]
    private Image blockIcon;
    [SerializeField]
    private UIButton buyUpgradeButton;

    private UIWeaponUpgradeScreen weaponUpgradeScreen;

    public void CheckUnlockedSlots(UIWeapon weapon, WeaponStats stats) {
        buyUpgradeButton.gameObject.SetActive(weapon.Unlocked);

        if(!weapon.Unlocked)
            return;

        UIUpgradeSlot slot = null;
        // Only the first locked slot gets the button. If the loop finishes, every slot is unlocked
        // and the button is hidden.
        for (int i = 0; i < slots.Length; i++) {
            slot = slots[i];
            if (slot.Unlocked)
                continue;
            EnableBuyButtonUpgrade(slot, stats);
            return;
        }
        buyUpgradeButton.gameObject.SetActive(false);
    }

    private void EnableBuyButtonUpgrade(UIUpgradeSlot slot, WeaponStats stats) {
        if (!weaponUpgradeScreen)
            weaponUpgradeScreen = Finder.Get<UIWeaponUpgradeScreen>();

        buyUpgradeButton.gameObject.SetActive(true);
        buyUpgradeButtonText.text = "Buy " + slot.TitleLabel;
        buyUpgradeButtonCostText.text = slot.CostLabel;
        blockIcon.enabled = true;
        // Clearing first leaves exactly one handler, bound to the slot currently offered, across
        // repeated refreshes.
        buyUpgradeButton.ClearOnUp();
        buyUpgradeButton.AddOnUp(
            delegate { weaponUpgradeScreen.ToggleUpgrade(slot.id, true); });
    }
}

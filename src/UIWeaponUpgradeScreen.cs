/*
 * Controls the weapon upgrade screen. It follows the weapon page's selection and shows the name,
 * cost and stat sliders. It sets each upgrade slot's price, interactivity and effects from the
 * selected weapon's attachments and the cube balance. Buying a weapon or an upgrade opens the
 * free-cubes popup when the balance is short; otherwise it deducts cubes and persists the change.
 * Most actions end in UpdateSelectedWeapon, the single refresh that brings every widget in line
 * with the current balance.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class UIWeaponUpgradeScreen : MonoBehaviour {

    /// <summary>
    /// Cubes credited per ad reward; the popup reads this through RewardedCubes.
    /// </summary>
    [SerializeField]
    private int rewardedCubes;

    [SerializeField]
    private Text weaponName;
    [SerializeField]
    private Text UICurrency;
    [SerializeField]
    private Text UIWeaponCost;

    [SerializeField]
    private UIButton closeButton;
    [SerializeField]
    private UIButton freeCubesButton;
    [SerializeField]
    private GameObject freeCubesText;
    [SerializeField]
    private UIButton buyWeaponButton;

    [SerializeField]
    private UIButton plusButton;
    [SerializeField]
    private UIButton magicButton;
    [SerializeField]
    private UIUpgradeSlotManager upgradeSlotManager;

    [SerializeField]
    private WeaponWorldSpacePage page;
    [SerializeField]
    private Animator buyWeaponAnimator;
    [SerializeField]
    private Weapon.Values maxValues;
    [SerializeField]
    private UIUpgradeSlot[] toggleUpgrade;
    [SerializeField]
    private UnityEngine.UI.Slider[] statsSlider;
    [SerializeField]
    private Animator currencyAnimator;

    private LaunchController launchController;

    public int RewardedCubes {
        get { return rewardedCubes; }
    }

    void Awake() {
        // Cached for the NoAds check in ShowAd.
        launchController = FindObjectOfType<LaunchController>();
    }

    void OnEnable() {
        PlayLogs();
        UpdateBlockCurrencyText();
        // Every subscription here has a matching removal in OnDisable, so toggling the screen
        // keeps one handler per event.
        buyWeaponButton.up += BuyWeaponMenu;
        page.onWeaponSelected += OnWeaponSelected;
        for (int i = 0; i < toggleUpgrade.Length; i++) {
            toggleUpgrade[i].onToggle += ToggleUpgrade;
        }

        closeButton.up += Close;
        freeCubesButton.up += FreeCubes;
        plusButton.up += Plus;
        magicButton.up += AddDebugCubes;

        // Slider order is fixed (0 damage, 1 fire rate, 2 range) and must match SetSliders.
        statsSlider[0].maxValue = maxValues.damage;
        statsSlider[1].maxValue = maxValues.fireRate;
        statsSlider[2].maxValue = maxValues.range;

        // page.Selected must already be set, since this reads the selected weapon's stats.
        UpdateFreeCubesButton();
    }

    void OnDisable() {
        buyWeaponButton.up -= BuyWeaponMenu;
        for (int i = 0; i < toggleUpgrade.Length; i++) {
            toggleUpgrade[i].onToggle -= ToggleUpgrade;
        }
        closeButton.up -= Close;
        freeCubesButton.up -= FreeCubes;
        plusButton.up -= Plus;
        magicButton.up -= AddDebugCubes;

        page.onWeaponSelected -= OnWeaponSelected;
    }

    private void AddDebugCubes() {
        // Adds 100 cubes directly and runs the same refreshes a purchase would.
        BlockCurrency.Add(100);
        UpdateBlockCurrencyText();
        UpdateFreeCubesButton();
        UpdateSelectedWeapon(page.Selected);
    }

    private void PlayLogs() {
        UnityEngine.Analytics.Analytics.CustomEvent("EnterWeaponUpgradeSystem", new Dictionary<string, object>());
    }

    private void PlayLogs_BuyWeapon() {
        UnityEngine.Analytics.Analytics.CustomEvent("BuyWeaponWeaponUpgradeSystem", new Dictionary<string, object>());
    }

    private void PlayLogs_BuyUpgrade() {
        UnityEngine.Analytics.Analytics.CustomEvent("BuyUpgradeWeaponUpgradeSystem", new Dictionary<string, object>());
    }

    private void PlayLogs_FreeCubes() {
        UnityEngine.Analytics.Analytics.CustomEvent("WeaponUpgradesFreeCubes", new Dictionary<string, object>());
    }

    private void PlayLogs_Plus() {
        UnityEngine.Analytics.Analytics.CustomEvent("WeaponUpgradesPlusButton", new Dictionary<string, object>());
    }

    public void Close() {
        UIManager uiManager = Locator.Get<UIManager>();
        uiManager.gameObject.SetActive(true);
        // The menu object is looked up inside the callback, after the scene load completes.
        UIManager.LoadScene("Menu", delegate {
            UIMenu uiMenu = Locator.Get<UIMenu>();
            uiMenu.gameObject.SetActive(true);
        });
    }

    public void UpdateBlockCurrencyText() {
        UICurrency.text = BlockCurrency.Balance.ToString();
    }

    public void UpdateFreeCubesButton() {
        // The button appears only for a locked weapon the player cannot afford. With a cost of 50
        // it shows at a balance of 30 and hides at 50 or more.
        int value = page.Selected.stats.WeaponCost;
        if (page.Selected.Unlocked) {
            freeCubesButton.gameObject.SetActive(false);
        } else {
            freeCubesButton.gameObject.SetActive((BlockCurrency.Balance < value));
        }
    }

    // Callback from weapon page when selected
    private void OnWeaponSelected(UIWeapon selected) {
        UpdateSelectedWeapon(selected);
    }

    public void UpdateSelectedWeapon(UIWeapon selected) {
        WeaponStats stat = selected.stats;
        buyWeaponButton.gameObject.SetActive(!selected.Unlocked);

        Debug.LogFormat("weaponName {0}", new object[] { weaponName });
        Debug.LogFormat("selected {0}, selectedID {1}", selected, selected.id);
        if (weaponName) {
            // Splits a camel-case id at each lowercase-to-uppercase boundary, so an id AbcDef
            // displays as Abc Def.
            weaponName.text = Regex.Replace(selected.id.ToString(), "([a-z])([A-Z])", "$1 $2");
        }

        WeaponAttachment[] attach = null;
        UIUpgradeSlot slot = null;
        WeaponUpgrade up = null;
        // Entries that are null or have no matching slot are skipped.
        for (int i = 0; i < stat.Upgrade.Length; i++) {
            up = stat.Upgrade[i];
            if (null == up)
                continue;

            slot = GetSlot(up.id);
            if (!slot)
                continue;

            slot.SetCost(up.Cost);
            ToggleUpdatePrice(up.id, selected.AttachmentManager);
            attach = selected.AttachmentManager.Get(up.id);
            // A locked weapon or a missing attachment disables the slot, and an owned attachment
            // is always interactable. An unowned attachment is interactable only when the balance
            // covers its cost; a cost of 40 needs a balance of at least 40.
            if (attach == null || attach.Length == 0 || !selected.Unlocked) {
                slot.interactable = false;
            } else {
                if (attach[0].unlocked) {
                    slot.interactable = true;
                } else {
                    slot.interactable = (BlockCurrency.Balance >= up.Cost);
                    if (slot.interactable) {
                        slot.playBuyable = true;
                    }
                }
                slot.Set(attach[0]);
            }

            // Highlights slots that can be bought now but are not yet owned.
            if (slot.interactable && !slot.Unlocked)
                slot.FXPlayBuyable();
        }

        // Runs after the slot loop so the buy-upgrade button sees the updated slot states.
        upgradeSlotManager.CheckUnlockedSlots(selected, selected.stats);

        UIWeaponCost.text = stat.WeaponCost.ToString();

        SetSliders(stat);

        UpdateFreeCubesButton();
    }

    private void BuyWeaponMenu() {
        WeaponStats stat = page.Selected.stats;
        // Also returns early when there is no stats asset or the weapon is already owned.
        if (!stat || page.Selected.Unlocked)
            return;

        if (BlockCurrency.Balance < stat.WeaponCost) {
            OpenPopup();
            return;
        }

        // Unlocking before the refresh hides the buy button and opens the upgrade slots for the
        // newly owned weapon.
        page.Selected.Set(true);
        BlockCurrency.Remove(stat.WeaponCost);
        UpdateBlockCurrencyText();
        UpdateSelectedWeapon(page.Selected);
        Data.LastWeapon(stat.weapon.id);

        buyWeaponAnimator.SetTrigger("Play");

        PlayLogs_BuyWeapon();
    }

    /// <summary>
    /// The price is read from stats.GetUpgrade for the given id, both for the balance check and for
    /// the deduction.
    /// </summary>
    public void BuyUpgrade(WeaponUpgrade.ID id, WeaponStats stats) {
        UIWeapon weapon = page.Selected;
        if (BlockCurrency.Balance < stats.GetUpgrade(id).Cost) {
            OpenPopup();
            return;
        }
        // Marks the attachment owned and equipped, so the sliders computed next include it.
        weapon.AttachmentManager.SetAttachment(id, true, true);
        SetSliders(stats);
        BlockCurrency.Remove(stats.GetUpgrade(id).Cost);
        UpdateBlockCurrencyText();
        // The attachment is now owned, so this hides the slot's price.
        ToggleUpdatePrice(id, weapon.AttachmentManager);
        UIUpgradeSlot slot = GetSlot(id);

        slot.FXPlayEquippable();

        UpdateSelectedWeapon(weapon);
        PlayLogs_BuyUpgrade();
    }

    /// <summary>
    /// Entry point for slot toggles and for the slot manager's buy button. For an unowned
    /// attachment it ignores on and routes to BuyUpgrade.
    /// </summary>
    public void ToggleUpgrade(WeaponUpgrade.ID id, bool on) {
        WeaponStats stat = page.Selected.stats;
        UIWeapon weapon = page.Selected;
        if (!stat || !weapon.Unlocked)
            return;

        WeaponAttachment[] attach = weapon.AttachmentManager.Get(id);
        if (attach == null || attach.Length == 0)
            return;

        // Only the first attachment for an id decides ownership, here and in the other attachment
        // checks.
        if (!attach[0].unlocked) {
            BuyUpgrade(id, stat);
            return;
        }

        weapon.SetAttachment(id, true, on);
        UpdateSelectedWeapon(weapon);
    }

    private UIUpgradeSlot GetSlot(WeaponUpgrade.ID id) {
        for (int i = 0; i < toggleUpgrade.Length; i++) {
            if (toggleUpgrade[i].id == id)
                return toggleUpgrade[i];
        }
        return null;
    }

    public void SetSliders(WeaponStats weaponStats) {
        // Combines the weapon's base values with attachment effects through GetValues.
        Weapon.Values values = weaponStats.GetValues(weaponStats.weapon.values, page.Selected.AttachmentManager);
        statsSlider[0].value = values.damage;
        // Fire rate is shown inverted, so a value of 0.2 fills the bar to 0.8.
        statsSlider[1].value = 1f - values.fireRate;
        statsSlider[2].value = values.range;
    }

    public void ToggleUpdatePrice(WeaponUpgrade.ID type, WeaponAttachmentManager attachManager) {
        WeaponAttachment[] attach = attachManager.Get(type);
        bool show = false;
        if (attach == null || attach.Length == 0) {
            show = false;
        } else {
            // The price and icon show only while the first attachment is not yet owned.
            show = !attach[0].unlocked;
        }
        GetSlot(type).SetActiveCostAndIcon(show);
    }

    public void OpenPopup() {
        UIWeaponUpgradePopup weaponCubesPopup = Finder.Get<UIWeaponUpgradePopup>();
        weaponCubesPopup.gameObject.SetActive(true);
        // The free-cubes button stays hidden until the next UpdateSelectedWeapon recomputes it,
        // which the popup's close triggers.
        freeCubesButton.gameObject.SetActive(false);
    }

    private void FreeCubes() {
        PlayLogs_FreeCubes();
        ShowAd();
        // The ad counter is optional, and reporting is skipped when no instance exists.
        if (ABTest_AdCounter.instance != null) {
            ABTest_AdCounter.instance.IncreaseAdCounter();
            ABTest_AdCounter.instance.AdShownEvent(string.Empty, "Weapon upgrade", "Free cubes button");
        }
    }

    private void Plus() {
        PlayLogs_Plus();
        ShowAd();
        // Same flow as FreeCubes, differing only in the logged event and the reported button
        // label.
        if (ABTest_AdCounter.instance != null) {
            ABTest_AdCounter.instance.IncreaseAdCounter();
            ABTest_AdCounter.instance.AdShownEvent(string.Empty, "Weapon upgrade", "Plus button");
        }
    }

    private void ShowAd() {
        // With NoAds set the ad is skipped, but the cubes are still credited.
        if (!launchController.NoAds) {
            AdCentral.ShowAd("Ad5Death");
        }
        BlockCurrency.Add(rewardedCubes);
        UpdateBlockCurrencyText();
        UpdateSelectedWeapon(page.Selected);
        currencyAnimator.SetTrigger("Play");
    }

}

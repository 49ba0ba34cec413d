using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One attachment slot of the weapon shop. A click on an interactable slot asks to turn its
/// attachment on or off through onToggle; the shop decides whether that is a purchase.
/// </summary>
public class UIUpgradeSlot : MonoBehaviour
{
    public WeaponUpgrade.ID id;
    [HideInInspector]
    public bool interactable;
    /// <summary>
    /// Set when the slot can be bought now; the next FXPlayBuyable plays once for it.
    /// </summary>
    [HideInInspector]
    public bool playBuyable;

    [SerializeField]
    private UIButton button;
    [SerializeField]
    private Text titleLabel;
    [SerializeField]
    private Text costLabel;
    [SerializeField]
    private GameObject costAndIcon;
    [SerializeField]
    private GameObject equippedMark;
    [SerializeField]
    private Animator animator;

    private WeaponAttachment attachment;

    public delegate void OnToggle(WeaponUpgrade.ID id, bool on);
    public event OnToggle onToggle;

    public bool Unlocked
    {
        get { return attachment != null && attachment.unlocked; }
    }

    public string TitleLabel
    {
        get { return titleLabel.text; }
    }

    public string CostLabel
    {
        get { return costLabel.text; }
    }

    private void OnEnable()
    {
        button.up += Click;
    }

    private void OnDisable()
    {
        button.up -= Click;
    }

    private void Click()
    {
        if (!interactable)
            return;

        bool on = attachment == null || !attachment.on;
        if (onToggle != null)
        {
            onToggle(id, on);
        }
    }

    public void SetCost(int cost)
    {
        costLabel.text = cost.ToString();
    }

    public void Set(WeaponAttachment attachment)
    {
        this.attachment = attachment;
        equippedMark.SetActive(attachment.unlocked && attachment.on);
    }

    public void FXPlayBuyable()
    {
        if (!playBuyable)
            return;

        animator.SetTrigger("Buyable");
        playBuyable = false;
    }

    public void FXPlayEquippable()
    {
        animator.SetTrigger("Equippable");
    }

    public void SetActiveCostAndIcon(bool value)
    {
        costAndIcon.SetActive(value);
    }
}

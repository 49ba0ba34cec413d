/*
 * Represents one selectable weapon on the upgrade screen. Its unlocked flag mirrors the value
 * stored in Data, which is reloaded on Awake and on each ActiveLock. Its attachment manager is
 * given the weapon's id at startup. Set(bool) persists a new unlocked state and refreshes the two
 * lock overlays. SetMaterial restyles child renderers, tinting sprites and swapping the material
 * on the others.
 */
using System;
using UnityEngine;

[Serializable]
public class UIWeapon : MonoBehaviour, IWeaponAttachment {

    public WeaponID id;

    [SerializeField]
    private bool unlocked;
    public SpriteRenderer locked;
    public SpriteRenderer lockedIcon;

    [SerializeField]
    private WeaponStats _stats;
    [SerializeField]
    private WeaponAttachmentManager attachmentManager;

    [HideInInspector]
    [SerializeField]
    private Renderer[] renderer;

    public bool Unlocked {
        get { return unlocked; }
    }

    public WeaponAttachmentManager AttachmentManager {
        get { return attachmentManager; }
    }

    public Vector3 localPosition {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    public WeaponStats stats {
        get { return _stats; }
    }

    public WeaponAttachment[] attachment {
        get { return attachmentManager.Attachment; }
    }

    void Awake() {
        // Any unlocked value serialized in the inspector is replaced by the stored one here.
        Load();
        // The manager receives the id before Initialize runs.
        attachmentManager.Set(id);
        attachmentManager.Initialize();
    }

    public void Set(bool unlocked) {
        this.unlocked = unlocked;
        // The flag is written to storage first because ActiveLock reloads it from Data rather than
        // reading the field.
        Data.WeaponUnlocked(id, unlocked);

        ActiveLock();
    }

    public void Load() {
        unlocked = Data.WeaponUnlocked(id);
    }

    public void SetAttachment(WeaponUpgrade.ID upgradeID
                                    , bool unlocked
                                    , bool on) {
        attachmentManager.SetAttachment(upgradeID, unlocked, on);
    }

    public void Set() {
        if (null == transform)
            return;

        // This lookup includes inactive renderers for SetMaterial. The sprite lookup below skips
        // inactive ones and needs at least two, taking the first as the overlay and the second as
        // its icon.
        renderer = GetComponentsInChildren<Renderer>(true);
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        locked = sprites[0];
        lockedIcon = sprites[1];
    }

    public void ActiveLock() {
        Load();
        bool show = !unlocked;
        locked.gameObject.SetActive(show);
        lockedIcon.gameObject.SetActive(show);
    }

    public void SetActive(bool value) {
        gameObject.SetActive(value);
    }

    public void SetMaterial(Material material) {
        bool sprite = false;
        for (int i = 0; i < renderer.Length; i++) {
            // The type must match exactly, so only plain SpriteRenderers get tinted and every
            // other non-null renderer gets the material.
            sprite = renderer[i] != null && renderer[i].GetType() == typeof(SpriteRenderer);
            if (sprite) {
                // A material whose name contains Transparent dims sprites to half alpha; any other
                // material restores opaque white.
                if (material.name.Contains("Transparent")) {
                    ((SpriteRenderer)renderer[i]).color = new Color(1f, 1f, 1f, 0.5f);
                } else {
                    ((SpriteRenderer)renderer[i]).color = Color.white;
                }
            } else {
                if (renderer[i] != null) {
                    renderer[i].material = material;
                }
            }
        }
    }
}

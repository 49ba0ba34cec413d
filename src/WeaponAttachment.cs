/*
 * Holds one weapon attachment's unlocked and on flags plus the scene object that shows it, and
 * stores both flags through Data under one key built from the weapon ID, upgrade ID and attach
 * type. Entries whose upgrade ID is NONE are skipped by Save and Load, so their flags stay as
 * serialized.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponAttachment
{
    private const string UNLOCKED = "unlocked";
    private const string ON = "on";

    [SerializeField] private WeaponUpgrade.ID _upgradeID;
    [SerializeField] private WeaponAttachType _type;
    public bool unlocked;
    public bool on;
    [SerializeField] private GameObject _gameObject;

    public WeaponUpgrade.ID upgradeID { get { return _upgradeID; } }
    public int upgradeIDToInt { get { return (int)upgradeID; } }
    public WeaponAttachType type { get { return _type; } }
    /// <summary>
    /// False when no GameObject is assigned, so callers can read it without a null check.
    /// </summary>
    public bool activeSelf { get { return gameObject && gameObject.activeSelf; } }
    public GameObject gameObject { get { return _gameObject; } }

    /// <summary>
    /// Changes only the on flag; unlocked stays as it was and nothing is saved.
    /// </summary>
    public void Set(bool on) { this.on = on; }

    public void Set(bool unlocked, bool on)
    {
        this.unlocked = unlocked;
        this.on = on;
    }

    public void Save(WeaponID id)
    {
        if (upgradeID == WeaponUpgrade.ID.NONE)
            return;

        string key = Data.AttachmentKey(id, upgradeID, type);
        Data.SaveAttachment(key, UNLOCKED, unlocked);
        Data.SaveAttachment(key, ON, on);
    }

    public void Load(WeaponID id)
    {
        if (upgradeID == WeaponUpgrade.ID.NONE)
            return;

        string key = Data.AttachmentKey(id, upgradeID, type);
        // Both flags are overwritten from storage, replacing any inspector values.
        unlocked = Data.LoadAttachment(key, UNLOCKED);
        on = Data.LoadAttachment(key, ON);
    }

    public void SetActive(bool value)
    {
        // An entry with no object keeps its flags but has nothing to show or hide.
        if (null == gameObject)
            return;

        gameObject.SetActive(value);
    }
}

/*
 * Manages the serialized attachment array of one weapon, whose ID is given by Set and used in
 * every save key, so Set must come before Save, Load, Initialize or SetAttachment. Initialize
 * loads the saved flags and then decides visibility type by type. SetAttachment writes and saves
 * new flags for one upgrade ID and applies the same visibility rule. Within one attachment type, a
 * lower upgrade ID is hidden while a higher one is on and its object active, and
 * GreaterActiveOfType and ActivePreviousOfType enforce this.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WeaponAttachmentManager
{
    /// <summary>
    /// Stays at the enum default until Set is called, and that default would then be used in save
    /// keys.
    /// </summary>
    private WeaponID id;
    [SerializeField] private WeaponAttachment[] attachment;
    public WeaponAttachment[] Attachment { get { return attachment; } }

    public void Set(WeaponID id)
    {
        this.id = id;
    }

    public void Save()
    {
        for (int i = 0; i < attachment.Length; i++)
        {
            attachment[i].Save(id);
        }
    }

    public void Load()
    {
        for (int i = 0; i < attachment.Length; i++)
        {
            attachment[i].Load(id);
        }
    }

    public void Initialize()
    {
        // Loading first makes the visibility pass below work from stored flags rather than
        // inspector values.
        Load();
        
        // Walks every attachment type in declared enum order, collecting that type's entries in
        // array order.
        var types = WeaponAttachType.GetValues(typeof(WeaponAttachType));
        WeaponAttachment[] attach = null;
        WeaponAttachment item = null;

        for (int x = 0; x < types.Length; x++)
        {
            attach = Get((WeaponAttachType)types.GetValue(x));
            for (int i = 0; i < attach.Length; i++)
            {
                item = attach[i];

                // Locked entries keep whatever visibility their object already has.
                if (!item.unlocked)
                    continue;

                // Example with IDs 1 and 2 both on: ID 1 is shown if 2 is not yet active; then ID
                // 2 is shown, and its ActivePreviousOfType call rechecks ID 1, finds 2 active and
                // hides 1.
                if (item.on)
                {
                    item.SetActive(!GreaterActiveOfType(item.upgradeIDToInt, item.type));
                    ActivePreviousOfType(item.upgradeIDToInt, false, item.type);
                }
                else
                {
                    // An entry that is off is hidden, and each lower entry is shown again if it is
                    // on and no higher on and active entry exists.
                    item.SetActive(false);
                    ActivePreviousOfType(item.upgradeIDToInt, true, item.type);
                }
            }
        }
    }

    public void SetAttachment(WeaponUpgrade.ID upgradeID, bool unlocked, bool on)
    {
        // Several entries can share an upgrade ID; each gets the same flags and is saved at once,
        // even if left locked.
        WeaponAttachment[] attach = Get(upgradeID);
        WeaponAttachment item = null;

        for (int i = 0; i < attach.Length; i++)
        {
            item = attach[i];
            item.Set(unlocked, on);
            item.Save(id);

            // Only unlocked entries have their visibility changed, but locked ones were still
            // saved above.
            if (!item.unlocked)
                continue;

            if (item.on)
            {
                // Dont activate if the attachment has an attachment to replace it.
                item.SetActive(!GreaterActiveOfType(item.upgradeIDToInt, item.type));
                ActivePreviousOfType(item.upgradeIDToInt, false, item.type);
            }
            else
            {
                item.SetActive(false);
                ActivePreviousOfType(item.upgradeIDToInt, true, item.type);
            }
        }
    }

    /// <summary>
    /// Returns true when any entry of the type has a larger upgrade ID, is on and has an active
    /// object; an empty type gives false. Because it reads activeSelf, the answer depends on which
    /// objects were shown or hidden earlier.
    /// </summary>
    public bool GreaterActiveOfType(int id, WeaponAttachType type)
    {
        WeaponAttachment[] handle = Get(type);

        if (handle == null || handle.Length == 0)
            return false;

        WeaponAttachment item = null;
        for (int i = 0; i < handle.Length; i++)
        {
            item = handle[i];

            if (item.upgradeIDToInt > id &&
                item.on && item.activeSelf)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// For each entry of the type with a smaller upgrade ID, shows it only when it is on and no
    /// higher on and active entry of the type exists.
    /// </summary>
    private void ActivePreviousOfType(int id, bool active, WeaponAttachType type)
    {
        WeaponAttachment[] handle = Get(type);

        if (handle == null || handle.Length == 0)
            return;

        WeaponAttachment item = null;
        for (int i = 0; i < handle.Length; i++)
        {
            item = handle[i];

            if (item.upgradeIDToInt < id)
                item.SetActive(!GreaterActiveOfType(item.upgradeIDToInt, item.type) && item.on);
        }
    }

    /// <summary>
    /// Index is into the serialized array; an out-of-range index throws.
    /// </summary>
    public WeaponAttachment Get(int index)
    {
        return attachment[index];
    }

    public WeaponAttachment GetFirst(WeaponUpgrade.ID upgradeID)
    {
        WeaponAttachment item = null;
        for (int i = 0; i < attachment.Length; i++)
        {
            item = attachment[i];
            if (item.upgradeID == upgradeID)
                return item;
        }

        return null;
    }

    /// <summary>
    /// Returns the first entry with this upgrade ID that is both unlocked and on, or null when none
    /// is.
    /// </summary>
    public WeaponAttachment GetFirstEnable(WeaponUpgrade.ID upgradeID)
    {
        WeaponAttachment item = null;
        for (int i = 0; i < attachment.Length; i++)
        {
            item = attachment[i];
            if (item.upgradeID == upgradeID && item.unlocked && item.on)
                return item;
        }

        return null;
    }

    public WeaponAttachment GetFirst(WeaponAttachType attachType)
    {
        WeaponAttachment item = null;
        for (int i = 0; i < attachment.Length; i++)
        {
            item = attachment[i];
            if (item.type == attachType)
                return item;
        }

        return null;
    }

    public WeaponAttachment GetFirstEnable(WeaponAttachType attachType)
    {
        WeaponAttachment item = null;
        for (int i = 0; i < attachment.Length; i++)
        {
            item = attachment[i];
            if (item.type == attachType && item.unlocked && item.on)
                return item;
        }

        return null;
    }

    /// <summary>
    /// Builds a new array on every call, in serialized order; no match gives an empty array rather
    /// than null.
    /// </summary>
    public WeaponAttachment[] Get(WeaponUpgrade.ID upgradeID)
    {
        List<WeaponAttachment> list = new List<WeaponAttachment>();
        WeaponAttachment item = null;

        for (int i = 0; i < attachment.Length; i++)
        {
            item = Get(i);
            if (item.upgradeID == upgradeID)
                list.Add(item);
        }

        return list.ToArray();
    }

    /// <summary>
    /// Same as the upgrade-ID lookup, matching on attachment type instead.
    /// </summary>
    public WeaponAttachment[] Get(WeaponAttachType type)
    {
        List<WeaponAttachment> list = new List<WeaponAttachment>();
        WeaponAttachment item = null;

        for (int i = 0; i < attachment.Length; i++)
        {
            item = Get(i);
            if (item.type == type)
                list.Add(item);
        }

        return list.ToArray();
    }
}

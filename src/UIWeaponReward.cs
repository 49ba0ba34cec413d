/*
 * Maps a level number to a weapon sprite. settings.Unlockables gives the weapon id for that level,
 * and the matching element is found by id. That element picks its locked or unlocked sprite from
 * the unlock state stored in Data.
 */
using System;
using UnityEngine;

[Serializable]
public struct UIWeaponReward {

    [SerializeField]
    private PlayerWeaponSettings settings;
    [SerializeField]
    private Element[] element;

    public void SetWeaponsID(WeaponID[] ids) {
        for (int i = 0; i < ids.Length; i++) {
            // Ids beyond the element count are dropped.
            if (i >= element.Length)
                return;
            element[i].id = ids[i];
        }
    }

    public Sprite GetSprite(int level) {
        return GetElement(level).GetSprite();
    }

    public Element GetElement(int level) {
        WeaponID id = settings.Unlockables[level];
        for (int i = 0; i < element.Length; i++) {
            if (element[i].id == id) {
                return element[i];
            }
        }
        // With no match, a default element is returned with both sprites unset.
        return new Element();
    }

    [Serializable]
    public struct Element {
        public WeaponID id;
        public Sprite sprUnlock;
        public Sprite sprLock;

        public Sprite GetSprite() {
            bool unlocked = Data.WeaponUnlocked(id);
            return (unlocked) ? sprUnlock : sprLock;
        }
    }
}

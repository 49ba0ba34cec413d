/*
 * Wraps PlayerPrefs and PlayerPrefsX behind named getters and setters, mostly as overloaded pairs,
 * so each key string is written in only one place.
 */
using UnityEngine;

public static class Data {
    public static void SetBool(string key, bool value) {
        PlayerPrefsX.SetBool(key, value);
    }

    public static bool GetBool(string key) {
        return PlayerPrefsX.GetBool(key);
    }

    /// <summary>
    /// Shares its name with the single-value setter but stores a whole array; GetBoolArray reads it
    /// back.
    /// </summary>
    public static void SetBool(string key, bool[] values) {
        PlayerPrefsX.SetBoolArray(key, values);
    }

    public static bool[] GetBoolArray(string key) {
        return PlayerPrefsX.GetBoolArray(key);
    }

    /// <summary>
    /// Builds keys of the form "{type}_{upgradeID}_{attachType}" from the enum names.
    /// SaveAttachment and LoadAttachment append "_{id}" to such a key, so the save and the load
    /// must pass the same key and id.
    /// </summary>
    public static string AttachmentKey(WeaponID type, WeaponUpgrade.ID upgradeID, WeaponAttachType attachType) {
        return string.Format("{0}_{1}_{2}", type, upgradeID, attachType);
    }

    public static void SaveAttachment(string key, string id, bool value) {
        key = string.Format("{0}_{1}", key, id);
        SetBool(key, value);
    }

    public static bool LoadAttachment(string key, string id) {
        key = string.Format("{0}_{1}", key, id);
        return GetBool(key);
    }

    public static string WeaponUnlockByLevelKey (WeaponID id) {
        return string.Format("WeaponUnlockedByLevel_{0}", id);
    }

    public static bool WeaponUnlocked(WeaponID id) {
        return GetBool(WeaponUnlockByLevelKey(id));
    }

    public static void WeaponUnlocked(WeaponID id, bool value) {
        SetBool(WeaponUnlockByLevelKey(id), value);
    }

    public static void FinishedTutorial(bool value) {
        SetBool("FinishedTutorial", value);
    }

    public static bool FinishedTutorial() {
        return GetBool("FinishedTutorial");
    }

    public static void ReplayingTutorial(bool value) {
        SetBool("ReplayingTutorial", value);
    }

    public static bool ReplayingTutorial() {
        return GetBool("ReplayingTutorial");
    }

    public static void LastWeapon(WeaponID value) {
        PlayerPrefs.SetInt("EquipedWeapon", (int)value);
    }

    /// <summary>
    /// A missing key reads as 0, which is cast to WeaponID as it stands.
    /// </summary>
    public static WeaponID LastWeapon() {
        return (WeaponID)PlayerPrefs.GetInt("EquipedWeapon");
    }

    public static void PlayerSpawnPoint(Vector3 position) {
        PlayerPrefsX.SetVector3("PlayerSpawnPoint", position);
    }

    public static Vector3 PlayerSpawnPoint() {
        return PlayerPrefsX.GetVector3("PlayerSpawnPoint");
    }

    public static void PlayerSpawnRotation(Quaternion rotation) {
        PlayerPrefsX.SetQuaternion("PlayerSpawnRotation", rotation);
    }

    public static Quaternion PlayerSpawnRotation()
    {
        return PlayerPrefsX.GetQuaternion("PlayerSpawnRotation");
    }

    public static void DifficultySelected(int difficulty) {
        PlayerPrefs.SetInt("DifficultySelected", difficulty);
    }

    /// <summary>
    /// Returns 0 when no difficulty has been saved.
    /// </summary>
    public static int  DifficultySelected() {
        return PlayerPrefs.GetInt("DifficultySelected");
    }
}

/*
 * Writes the saved cube pickup count into the Text as "x N" each time the object is enabled; the
 * key reads as 0 when it is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CubesAmountText : MonoBehaviour
{
    Text text;

    void OnEnable() {
        if (!text) {
            text = GetComponent<Text>();
        }

        text.text = "x " + PlayerPrefs.GetInt("CubesPickup").ToString();
    }
}

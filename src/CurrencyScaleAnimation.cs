/*
 * Plays the "CubesAmount" clip on Awake when the object has an Animation component.
 */
using UnityEngine;

public class CurrencyScaleAnimation : MonoBehaviour 
{
    void Awake() {
        Animation animation = GetComponent<Animation>();
        if(animation) {
            animation.Play("CubesAmount");
        }
    }
}

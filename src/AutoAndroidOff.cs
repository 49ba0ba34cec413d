/*
 * A component whose OnEnable hook runs but does nothing.
 */
using UnityEngine.Advertisements;
using UnityEngine;

public class AutoAndroidOff : MonoBehaviour
{
        void OnEnable()
        {
        }
}

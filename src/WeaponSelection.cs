using System.Collections;
using UnityEngine;

public class WeaponSelection : MonoBehaviour
{
    private WeaponWorldSpacePage Wp;
    
    public int index;

    [SerializeField] private float secondsToWait = 0.5f;

    private void Start()
    {
        Wp = FindObjectOfType<WeaponWorldSpacePage>();
    }


    public void OnClick()
    {
        Debug.LogFormat("Current {0}, this weapon {1}", Wp.SelectedWeaponIndex, index);
        // A higher index scrolls left and a lower one scrolls right. An equal index does nothing.
        if (index > Wp.SelectedWeaponIndex)
        {
            // Stopping first keeps repeated clicks from running two scrolls in the same direction.
            StopCoroutine("Left");
            StartCoroutine("Left");
        }
        else if (index < Wp.SelectedWeaponIndex)
        {
            StopCoroutine("Right");
            StartCoroutine("Right");
        }
    }

    private IEnumerator Left()
    {
        // The do-while always scrolls at least once, then waits secondsToWait before each recheck.
        do
        {
            Wp.ScrollLeft();
            yield return new WaitForSeconds(secondsToWait);
        } while (index > Wp.SelectedWeaponIndex);
    }

    private IEnumerator Right()
    {
        do
        {
            Wp.ScrollRight();
            yield return new WaitForSeconds(secondsToWait);
        } while (index < Wp.SelectedWeaponIndex);
    }
}

/*
 * Scrolls the WeaponWorldSpacePage toward this entry when clicked, one step every secondsToWait,
 * by a coroutine that repeats until the page's selected index reaches index.
 */
using System.Collections;
using UnityEngine;

public class WeaponSelection : MonoBehaviour
{
    private WeaponWorldSpacePage page;
    
    public int index;

    [SerializeField] private float secondsToWait = 0.5f;

    private void Start()
    {
        page = FindObjectOfType<WeaponWorldSpacePage>();
    }


    public void OnClick()
    {
        Debug.LogFormat("Current {0}, this weapon {1}", page.SelectedWeaponIndex, index);
        // A higher index scrolls left, a lower one right, and an equal one does nothing; stopping
        // before starting keeps one coroutine per direction.
        if (index > page.SelectedWeaponIndex)
        {
            StopCoroutine("Left");
            StartCoroutine("Left");
        }
        else if (index < page.SelectedWeaponIndex)
        {
            StopCoroutine("Right");
            StartCoroutine("Right");
        }
    }

    private IEnumerator Left()
    {
        // The do-while always scrolls once before checking the selected index.
        do
        {
            page.ScrollLeft();
            yield return new WaitForSeconds(secondsToWait);
        } while (index > page.SelectedWeaponIndex);
    }

    private IEnumerator Right()
    {
        do
        {
            page.ScrollRight();
            yield return new WaitForSeconds(secondsToWait);
        } while (index < page.SelectedWeaponIndex);
    }
}

using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading overlay of UIManager: its object is shown while a scene loads and hidden once the
/// scene is active.
/// </summary>
public class Loader : MonoBehaviour
{
    public void LoadAsync(string sceneName, UnityAction onLoaded = null)
    {
        gameObject.SetActive(true);
        StartCoroutine(Load(sceneName, onLoaded));
    }

    IEnumerator Load(string sceneName, UnityAction onLoaded)
    {
        yield return SceneManager.LoadSceneAsync(sceneName);
        if (onLoaded != null)
        {
            onLoaded();
        }
        gameObject.SetActive(false);
    }
}

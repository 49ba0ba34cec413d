/*
 * Toggles a night vision look by swapping two UI buttons and setting the ambient light, a
 * directional light and a mask overlay. OnEnable resets to the off state and clears located. The
 * first Update after each enable then fetches the light and mask from a nightVisionLocateStuff,
 * which must exist in the scene.
 */
using UnityEngine;

public class enableNightVision : MonoBehaviour
{
    public bool nightVision;

    nightVisionLocateStuff locateReferences;

    public bool located = false;

    public GameObject buttonOn;
    public GameObject buttonOff;
    public GameObject directionalLight;
    public GameObject Mask;

	// Use this for initialization
	void OnEnable ()
    {
        buttonOn.SetActive(true);
        buttonOff.SetActive(false);

        nightVision = false;
        located = false;

    }
	
	// Update is called once per frame
	void Update ()
    {
        if(!located)
        {
            locateReferences = FindObjectOfType<nightVisionLocateStuff>();
            directionalLight = locateReferences.directionalLight;
            Mask = locateReferences.Mask;
            located = true;
        }
	}

    public void EnableNightVision()
    {

        // Needs Update to have run since enable; before that, directionalLight and Mask hold their
        // inspector values.
        RenderSettings.ambientLight = new Color32(0, 255, 46, 255);
        directionalLight.SetActive(true);
        directionalLight.GetComponent<Light>().color = new Color32(43, 169, 96, 255);
        buttonOn.SetActive(false);
        buttonOff.SetActive(true);
        Mask.SetActive(true);

        nightVision = true;
    }

    public void DisableNightVision()
    {
        RenderSettings.ambientLight = new Color32(15, 12, 15, 15);
        directionalLight.SetActive(false);
        buttonOn.SetActive(true);
        buttonOff.SetActive(false);
        Mask.SetActive(false);

        nightVision = false;
    }
}

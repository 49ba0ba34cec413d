/*
 * Finds the on-screen joystick parts by name across all loaded Transforms. When hideJoystick is
 * set and the scene name contains Sniper it hides them; otherwise it shows them. Update re-hides
 * them if they become active again. OnDisable shows them, restores raycasts on the joystick area
 * and writes fixed time-to-beat values on the TimeManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideJoystick : MonoBehaviour
{
    [ReadOnly] [SerializeField] GameObject[] joystick = new GameObject[2];
    [ReadOnly] [SerializeField] Image joystickArea;
    [SerializeField] bool hideJoystick;
    TimeManager timeManager;

	// Use this for initialization
	void Start ()
    {
        joystick[0] = GetObject("joystick_top_a");
        joystick[1] = GetObject("joystick_bottom");
        GameObject area = GetObject("joystick_area");
        // Any part that is not found stays null, and every later use checks for it.
        joystickArea = area ? area.GetComponent<Image>() : null;
       
        // The joystick is hidden only when the flag is set and the scene name contains "Sniper".
        // Otherwise it is forced visible. A part missing from the scene is skipped.
        if (hideJoystick && SceneManagement.Name.Contains("Sniper"))
        {
            for(int i = 0; i < joystick.Length; i++)
            {
                if (joystick[i])
                {
                    joystick[i].SetActive(false);
                }
            }          

        }
        else
        {
            for (int i = 0; i < joystick.Length; i++)
            {
                if (joystick[i])
                {
                    joystick[i].SetActive(true);
                }
            }

        }

        if (joystickArea)
        {
            // Start turns off raycast hits on the area image, and OnDisable turns them back on.
            joystickArea.raycastTarget = false;
        }
        timeManager = FindObjectOfType<TimeManager>();
    }
	
	// Update is called once per frame
	void Update ()
    {
	    if(hideJoystick && SceneManagement.Name.Contains("Sniper") )
        {
            // Only joystick[0] is checked as the trigger for re-hiding every part.
            if (joystick[0] && joystick[0].activeSelf)
            {
                for (int i = 0; i < joystick.Length; i++)
                {
                    if (joystick[i])
                    {
                        joystick[i].SetActive(false);
                    }
                }
            }
                
        }
	}


    GameObject GetObject(string name)
    {
        // FindObjectsOfTypeAll also returns inactive objects, so parts that start hidden are still
        // found. The first exact name match wins.
        Transform[] objs = Resources.FindObjectsOfTypeAll<Transform>();


        Debug.LogFormat("Number of objects: {0}", objs.Length);
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i].name == name)
            {
                Debug.LogFormat("{0} found", name);
                return objs[i].gameObject; 
            }
        }
        Debug.LogFormat("{0} not found", name);
        return null; 
    }

    private void OnDisable()
    {
        for (int i = 0; i < joystick.Length; i++)
        {
            if (joystick[i]) 
            {
                joystick[i].SetActive(true);
            }

        }
        if (joystickArea)
        {
            joystickArea.raycastTarget = true;
        }


        // Writes fixed values into the first entry of both TimeManager time-to-beat arrays
        // whenever this component is disabled.
        timeManager.m_MinutesToBeat[0] = 4;
        timeManager.m_SecondsToBeat[0] = 40;
    }
}

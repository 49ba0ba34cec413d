/*
 * Shows an on-screen GUIText hint, then a controls list toggled by the help input. On start it
 * sizes and places the text from the screen dimensions and shows the hint only when the
 * MobileDevice preference is zero. Each frame it reads movement and help input from the player
 * object. Strong movement schedules a roughly one-second fade of the hint once delayToShow has
 * passed, and the controls list replaces the hint after the fade. A help press before the fade
 * starts shows the list at once, and later presses toggle it.
 */
using UnityEngine;

public class HelpText : MonoBehaviour
{
   
    [HideInInspector] public GameObject playerObj;
    public Color textColor;
    /// <summary>
    /// All three values are fractions of the screen size: offsets of width and height, and font
    /// size of height. On a 1080-pixel-high screen the font size is RoundToInt(31.32) = 31.
    /// </summary>
    public float horizontalOffset = 0.0425f;
    public float verticalOffset = 0.075f;
    public float fontScale = 0.029f;
    /// <summary>
    /// Set by a help press during the hint phase. It skips the fade and goes straight to the
    /// controls list.
    /// </summary>
    bool helpActive;
    /// <summary>
    /// Lets the controls text be installed only once.
    /// </summary>
    bool firstTimeOn = true;
    float startTime;
    /// <summary>
    /// Set when the hint fade ends. Together with helpActive it selects the controls-list branch.
    /// </summary>
    bool firstTimePressed;
    bool helpPressed;
    /// <summary>
    /// The moment the fade starts. It is also compared with Time.time to tell whether a help press
    /// came before the fade.
    /// </summary>
    float timePressed;


   

    /// <summary>
    /// Edge detector, so holding the help input toggles the list only once per press.
    /// </summary>
    bool helpFirstPress = true;
    bool helpFirstUpdate = true;
    /// <summary>
    /// Minimum seconds the hint stays fully visible after Start.
    /// </summary>
    float delayToShow = 5.0f;
   


    void Start()
    {
        int mobile = PlayerPrefs.GetInt("MobileDevice");
        playerObj = Camera.main.transform.GetComponent<CameraKick>().playerObj;
        gameObject.GetComponent<GUIText>().pixelOffset = new Vector2(Screen.width * horizontalOffset, Screen.height * verticalOffset);
        gameObject.GetComponent<GUIText>().fontSize = Mathf.RoundToInt(Screen.height * fontScale);
     
        if(mobile == 0)
        {
            gameObject.GetComponent<GUIText>().text = "Press F1 for controls";
        }
        else
        {
            gameObject.GetComponent<GUIText>().text = string.Empty;
        }
           
        gameObject.GetComponent<GUIText>().material.color = textColor;
        gameObject.GetComponent<GUIText>().enabled = true;
        startTime = Time.time;
    }


    void Update()
    {
        FPSRigidBodyWalker walkerScript = playerObj.GetComponent<FPSRigidBodyWalker>();
        InputControl inputScript = playerObj.GetComponent<InputControl>();
        float XInput = walkerScript.inputX;
        float YInput = walkerScript.inputY;
        Color textCol = gameObject.GetComponent<GUIText>().material.color;

        if (helpFirstUpdate)
        {
            if (Mathf.Abs(XInput) > 0.75f || Mathf.Abs(YInput) > 0.75f)
            {
                helpFirstUpdate = false;

                // The fade starts at the later of now and startTime + delayToShow. Movement 2 s
                // after a start at 0 gives timePressed 5, so the hint fades from 5 s to about 6 s.
                if(startTime + delayToShow < Time.time)
                {
                    timePressed = Time.time;
                }
                else
                {
                    timePressed = startTime + delayToShow;
                }
                
            }
        }


        if (inputScript.helpPress)
        {
            // A help press is accepted only before any movement or while the scheduled fade is
            // still in the future. After that, the toggle below handles presses.
            if (helpFirstUpdate || timePressed > Time.time)
            {
                helpFirstUpdate = false;
                helpActive = true;
                timePressed = Time.time;
            }
        }


        if (!firstTimePressed && !helpActive)
        {
            if (helpFirstUpdate == false && startTime + delayToShow < Time.time)
            {

                if (timePressed + 1 > Time.time)
                {
                    // Alpha drops by frame time, so it reaches about zero over the one-second
                    // window.
                    textCol.a -= Time.deltaTime;
                    gameObject.GetComponent<GUIText>().material.color = textCol;
                }
                else
                {
                    firstTimePressed = true;
                }
            }
        }
        else
        {
            if (firstTimeOn)
            {
                gameObject.GetComponent<GUIText>().text = "Mouse 1 : fire weapon" +
                "\nMouse 2 : raise sights" +
                "\nW : forward" +
                "\nS : backward" +
                "\nA : strafe left" +
                "\nD : strafe right" +
                "\nLeft Shift : sprint" +
                "\nLeft Ctrl : crouch" +
                "\nC : prone" +
                "\nQ : lean left" +
                "\nE : lean right" +
                "\nSpace : jump" +
                "\nF : Pickup item" +
                "\nR : reload" +
                "\nB : fire mode" +
                "\nH : holster weapon" +
                "\nG : drop weapon" +
                "\nZ : pick up physics object" +
                "\nX : throw held physics object" +
                "\nT : enter bullet time" +
                "\nTab : pause game" +
                "\nM : restart level" +
                "\nEsc : exit game";

                // The list starts hidden. Alpha is restored because the fade left it near zero.
                gameObject.GetComponent<GUIText>().enabled = false;

                textCol.a = 1f;
                gameObject.GetComponent<GUIText>().material.color = textCol;
                firstTimeOn = false;
            }
            if (inputScript.helpPress)
            {

                // On the frame of the press that set helpActive, this runs right after setup and
                // shows the list at once.
                if (helpFirstPress)
                {
                    if (!helpPressed)
                    {
                        gameObject.GetComponent<GUIText>().enabled = true;
                        helpPressed = true;

                    }
                    else
                    {
                        gameObject.GetComponent<GUIText>().enabled = false;
                        helpPressed = false;
                    }

                    helpFirstPress = false;
                }
            }
            else
            {
                helpFirstPress = true;
            }
        }
    }
}

/*
 * Runs a rating popup. On enable it hides the gameplay controls, returns to the star panel, and
 * then either closes at once or paints the saved stars. Picking a star saves the rating, shows a
 * face and message, and starts a seven-second real-time countdown. When the countdown ends, or
 * when ConfirmEmail is called, star indexes 0 to 2 open a feedback email and 3 or 4 open the store
 * page. Both paths then close the popup and load the Menu scene. Listeners added through
 * AddOnEnable or AddOnDisable fire once and are then cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Rating popup. Stars are stored in PlayerPrefs as Star0 to Star4, and the "DontAsk" flag
/// suppresses the popup unless it is opened from settings or OverrideDontAsk was called before it opens.
/// </summary>
public class RateUsManager : MonoBehaviour , IPopup{

    [SerializeField]
    private bool fromSettings;
    [SerializeField]
    private GameObject panelA;
	[SerializeField]
    private GameObject panleB;
    [SerializeField]
    private GameObject settingsGameObject;
    [SerializeField]
    private Text message;
    [SerializeField]
    private Image m_Face;
    [SerializeField]
    Sprite m_GreyStar;
    [SerializeField]
    Sprite m_GoldStar;
    [SerializeField]
    Sprite[] m_Faces;
    [SerializeField]
    GameObject[] m_Stars;
    [SerializeField]
    [TextArea(3,4)]
    string[] messageText;
    LaunchController launchController;
    /// <summary>
    /// Zero-based, so 0 is one star and 4 is five; ConfirmEmail and the countdown read it to choose
    /// email or store.
    /// </summary>
    int m_StarIndex;
    bool dontAsk;
    /// <summary>
    /// One-shot flag: OverrideDontAsk sets it, and the next OnEnable uses it and clears it.
    /// </summary>
    bool dontAskOverridden;

    /// <summary>
    /// Created on the first Add call, so null means nothing has been registered yet.
    /// </summary>
    private UnityEvent onEnableEvents;
    private UnityEvent onDisableEvents;
    private UIGamePlay _uiGamePlay;

    void Awake () {
        // Resolved once here; if it is null, EnableUIInGamePlay does nothing.
        _uiGamePlay = Locator.Get<UIGamePlay>();
    }
    
    void OnEnable()
    {
        // OnDisable removes this registration, so it lasts only while the popup is active.
        BackButton.AddPopup(this);
        if (launchController == null)
		{
            launchController = Locator.Get<LaunchController>();
			
        }
        // If the popup was last closed on the result panel, this resets it to the star-picking
        // panel.
        if (panleB.activeSelf)
        {
            panleB.SetActive(false);
            panelA.SetActive(true);
        }
        InvokeOnEnable();
        EnableUIInGamePlay(false);
        // Example: DontAsk saved as 1 and no override gives true; with the override it gives false
        // for this one opening.
        dontAsk = PlayerPrefs.GetInt("DontAsk") == 1 && !dontAskOverridden ? true : false;
        dontAskOverridden = false;
        // Once a rating has been given, only the settings path or an override shows the popup
        // again; any other path closes it at once.
        if (dontAsk && fromSettings == false)
        {
			Close();
		}
        else
        {
            SetStarGFX();
        }
	}
    void OnDisable()
    {
        BackButton.RemovePopup(this);
        InvokeOnDisable();
        EnableUIInGamePlay(true);
    }
    public void RemovePopup()
    {
        Close();
    }

    public void AddOnEnable(UnityAction call)
    {
        if (onEnableEvents == null)
        {
            onEnableEvents = new UnityEvent();
        }
        onEnableEvents.AddListener(call);
    }

    public void InvokeOnEnable()
    {
        if (onEnableEvents == null)
        {
            return;
        }
        onEnableEvents.Invoke();
        // Listeners are cleared after firing, so each registered call runs at most once.
        onEnableEvents.RemoveAllListeners();
    }

    public void AddOnDisable(UnityAction call)
    {
        if (onDisableEvents == null)
        {
            onDisableEvents = new UnityEvent();
        }
        onDisableEvents.AddListener(call);
    }

    public void InvokeOnDisable()
    {
        if (onDisableEvents == null)
        {
            return;
        }
        onDisableEvents.Invoke();
        onDisableEvents.RemoveAllListeners();
    }
	
	
    public void DontAskAgain()
    {
        PlayerPrefs.SetInt("DontAsk", 1);
        Close();
    }
	
    public void Close()
    {
        // Deactivating runs OnDisable first, which unregisters from BackButton, fires disable
        // listeners and restores gameplay UI, before the Menu scene is requested.
        gameObject.SetActive(false);
        UIManager.LoadScene("Menu");
    }

    public void SetStars(int starIndex)
    {
        // Example: starIndex 2 stores 1 in Star0 to Star2 and 0 in Star3 and Star4, giving three
        // gold stars.
        for (int i = 0; i < 5; i++)
        {
            if (i <= starIndex)
            {
                PlayerPrefs.SetInt("Star" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("Star" + i, 0);
            }
        }
        // Any rating also sets DontAsk, so later openings not from settings close at once.
        PlayerPrefs.SetInt("DontAsk", 1);

		//Load Star Graphics
		SetStarGFX();
		m_StarIndex = starIndex;

		//GFX - Faces - Question Variables
		switch (m_StarIndex)
		{
		// Cases 0, 1, 3 and 4 append the last messageText entry after a blank line, so messageText
		// needs at least four entries and m_Faces at least three.
		case 0:
			m_Face.sprite = m_Faces[2];
            message.text = string.Concat(messageText[0], "\n\n");
            message.text += messageText[messageText.Length - 1];
            break;
		case 1:
			m_Face.sprite = m_Faces[0];
            message.text = string.Concat(messageText[1], "\n\n");
            message.text += messageText[messageText.Length - 1];
            break;
		case 2:
			m_Face.sprite = m_Faces[0];
                message.text = messageText[1];
			break;
		case 3:
			message.text = string.Concat(messageText[2],"\n\n");
			message.text += messageText[messageText.Length - 1];
			m_Face.sprite = m_Faces[1];
			break;
		case 4:
			message.text = string.Concat(messageText[3], "\n\n");
			message.text += messageText[messageText.Length - 1];
			m_Face.sprite = m_Faces[1];
			break;
		}
				
		//Switch Panels
		panelA.SetActive(false);
		panleB.SetActive(true);
		// The countdown moves the user on after seven seconds even if ConfirmEmail is never
		// pressed.
		StartCoroutine ("StartEmailAutomation");
	}

    public void ConfirmEmail()
    {
        if (m_StarIndex < 3)
        {
            SendEmail();
        }
        else
        {
            //Otherwise, go to the store
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        }

        Close();
    }

	IEnumerator StartEmailAutomation()
    {
        // Give a little time before automatic email is sent.
        yield return StartCoroutine(WaitForRealSeconds(7f));
        
        if (m_StarIndex < 3)
        {
            SendEmail();
        }
        else
        {
            //Otherwise, go to the store
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        }

        Close();
    }

    /// <summary>
    /// Measures unscaled real time, so the wait still ends when Time.timeScale is zero.
    /// </summary>
    IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }

    void SendEmail()
	{

		// The subject and body are escaped, but the address is inserted as it is.
		string email = StudioSettings.Instance.Email;
		string subject = MyEscapeURL("Customer Feedback");
		string body = MyEscapeURL("Tell us what you think about our game, send suggestions and ideas! And feel free to report bugs!\nBundleID "+Application.identifier+" " + Application.version + ", BVC "+ReadLoadBVC.BVC);
	Application.OpenURL ("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}

	void SetStarGFX()
	{
		// m_Stars must hold at least five objects, each with an Image; keys never set read as 0
		// and show grey.
		for(int i = 0; i < 5; i++)
		{
			if(PlayerPrefs.GetInt("Star" + i) == 1)
			{
				m_Stars[i].GetComponent<Image>().sprite = m_GoldStar;
			}else{
				m_Stars[i].GetComponent<Image>().sprite = m_GreyStar;
			}
		}
	}
	

    public void Prompted()
    {
        fromSettings = true;
    }

    public void OverrideDontAsk()
    {
        dontAskOverridden = true;
    }
    /// <summary>
    /// Crosshairs and tapIcon may be missing, but joystick has no null check, so it must be
    /// assigned.
    /// </summary>
    void EnableUIInGamePlay(bool isEnable)
    {
        if (_uiGamePlay ==  null)
        {
            return;
        }
        if (_uiGamePlay.crosshairs != null)
        {
            _uiGamePlay.crosshairs.enabled = isEnable;
        }
        if (_uiGamePlay.tapIcon != null)
        {
            _uiGamePlay.tapIcon.enabled = isEnable;
        }
        _uiGamePlay.joystick.enabled = isEnable;
        _uiGamePlay.ActiveAllPopups(isEnable);
    }
}

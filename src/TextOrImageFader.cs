using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextOrImageFader : MonoBehaviour 
{
	// Fade speed for text.
	public float FadeSpeed;
	
	// Texts to change fade for.
	public Text[] m_Texts;

	// Images to change fade for.
	public Image[] m_Images;

	// Set fade in/out.
	[HideInInspector]
	public bool bFadingOut;

	// Function called when text or image is required to start fading out.
	public void FadeOut()
	{
		bFadingOut = true;
		StartCoroutine(FadeOutCoroutine());
	}

	// Coroutine process that decreases the alpha level of a text or image.
	IEnumerator FadeOutCoroutine()
	{
		// Always starts fully opaque, whatever alpha the items had before.
		float fFade = 1f;
		while (true)
		{
			// Alpha falls by FadeSpeed per second and is clamped at zero, so the last pass writes
			// exactly 0.
			fFade = Mathf.Max(0f, fFade - Time.deltaTime * FadeSpeed);
			
			for (int i = 0; i < m_Images.Length; i++)
			{
				m_Images[i].color = new Color(m_Images[i].color.r, m_Images[i].color.g, m_Images[i].color.b, fFade);
			}
			
			for (int i = 0; i < m_Texts.Length; i++)
			{
				m_Texts[i].color = new Color(m_Texts[i].color.r, m_Texts[i].color.g, m_Texts[i].color.b, fFade);
			}
			
			if (fFade <= 0f)
			{
				// The object is hidden only after everything has reached zero alpha.
				gameObject.SetActive(false);
				break;
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}
		}
	}

}

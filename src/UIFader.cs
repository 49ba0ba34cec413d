/*
 * Full-screen fader that persists across scenes; any later instance destroys itself. FadeIn turns
 * on the raycaster to block clicks and brightens the image from clear to fadeInColor. FadeOut
 * starts at fadeOutColor, fades to clear, then unblocks input. Each runs its stored callback when
 * done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIFader : MonoBehaviour
{
	static UIFader instance;

	[SerializeField] float speed;
	[SerializeField] Color fadeInColor, fadeOutColor;
	[SerializeField] Image image;
	[SerializeField, ReadOnly] GraphicRaycaster graphicRaycaster;

	UnityAction OnFadeIn, OnFadeOut;
	Coroutine fadeIn, fadeOut;

	void Awake()
	{
		if (instance)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		graphicRaycaster = GetComponent<GraphicRaycaster>();

		DontDestroyOnLoad(gameObject);

		graphicRaycaster.enabled = false;

		Locator.Add(this, true);
	}

	public void Fade(UnityAction action)
	{
		// Both overloads chain a fade in and a fade out. This one runs the caller's action only
		// after the fade out ends, while the other runs its first action while the screen is
		// covered.
		FadeIn(() => FadeOut(action));
	}

	public void Fade(UnityAction fadeInAction, UnityAction fadeOutAction)
	{
		UnityAction fadeInThenOut = () =>
		{
			fadeInAction();
			FadeOut(fadeOutAction);
		};

		FadeIn(fadeInThenOut);
	}

	public void FadeIn(UnityAction action)
	{
		// A fade still running is not restarted; the coroutine handle is cleared when the fade ends.
		if (fadeIn != null)
		{
			return;
		}

		graphicRaycaster.enabled = true;
		OnFadeIn = action;

		fadeIn = StartCoroutine(IE_FadeIn());
	}

	public void FadeOut(UnityAction action)
	{
		if (fadeOut != null)
		{
			return;
		}

		OnFadeOut = action;
		fadeOut = StartCoroutine(IE_FadeOut());
	}

	IEnumerator IE_FadeIn()
	{
		image.color = Color.clear;

		while (image.color != fadeInColor)
		{
			UpdateColor(fadeInColor);
			yield return null;
		}

		fadeIn = null;
		if (OnFadeIn != null)
		{
			OnFadeIn();
		}
	}

	IEnumerator IE_FadeOut()
	{
		image.color = fadeOutColor;

		while (image.color != Color.clear)
		{
			UpdateColor(Color.clear);
			yield return null;
		}

		graphicRaycaster.enabled = false;
		fadeOut = null;

		if (OnFadeOut != null)
		{
			OnFadeOut();
		}
	}

	void UpdateColor(Color c)
	{
		float r = image.color.r;
		float g = image.color.g;
		float b = image.color.b;
		float a = image.color.a;

		// Each channel moves at most deltaTime times speed per frame and lands exactly on the
		// target, which ends the fade loops. With speed 2 at 60 fps, a step is about 0.033, so
		// going from 0 to 1 takes about 30 frames.
		r = Mathf.MoveTowards(r, c.r, Time.deltaTime * speed);
		g = Mathf.MoveTowards(g, c.g, Time.deltaTime * speed);
		b = Mathf.MoveTowards(b, c.b, Time.deltaTime * speed);
		a = Mathf.MoveTowards(a, c.a, Time.deltaTime * speed);

		image.color = new Color(r, g, b, a);
	}
}

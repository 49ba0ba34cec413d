/*
 * Ended hands control to the tutorial manager's FinishedTutorial, then hides this object.
 */
using UnityEngine;

public class UIEndTutorialAnimation : MonoBehaviour
{
	public void Ended()
	{
		TutorialManager tutorialManager = Locator.Get<TutorialManager>();

		tutorialManager.FinishedTutorial();

		gameObject.SetActive(false);
	}
}

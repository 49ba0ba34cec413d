/// <summary>
/// The other part of ComicController: the slide show started by OnEnable.
/// </summary>
public partial class ComicController
{
	/// <summary>
	/// Shows the comic images one after another with their panels, m_TimeBetweenSlides apart, then
	/// leaves for the level.
	/// </summary>
	private System.Collections.IEnumerator StartComics()
	{
		for (int i = 0; i < m_ComicImages.Length; i++)
		{
			m_ComicImages[i].SetActive(true);
			foreach (UnityEngine.Transform child in m_ComicImages[i].transform)
			{
				child.gameObject.SetActive(true);
			}
			yield return new UnityEngine.WaitForSeconds(m_TimeBetweenSlides);
		}
		changeLevel();
	}
}
